/*
 * Base wrapper for any portal handle, giving name, URI, parameters, login, cache clearing and
 * file-system creation, plus a Callback event raised from native code. The constructor registers a
 * static delegate with the native portal and passes an unmanaged IUnknown pointer to this object
 * as user data. When native code calls back, PORTAL_CallbackStatic turns that pointer back into
 * the Portal and dispatches to its event. Dispose undoes this by unregistering the callback and
 * releasing the pointer, which until then keeps the object reachable.
 */
using System;
using System.Runtime.InteropServices;

namespace Portal
{
public class Portal: Peru.BaseObject
{
	#region C# Calls...

	private const string DllName = "portal.dll";

	/// <summary>
	/// IUnknown pointer for this object, taken in the constructor and given to native code as
	/// callback user data; it holds a reference until Dispose releases it.
	/// </summary>
	private IntPtr thisComPointer;	

	
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern IntPtr	PORTAL_PortalGetName(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern int		PORTAL_PortalClearCache(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern int		PORTAL_PortalSetParam(IntPtr instance, int nName, [MarshalAs(UnmanagedType.LPWStr)]string sValue);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern IntPtr	PORTAL_PortalGetParam(IntPtr instance, int nName, [MarshalAs(UnmanagedType.LPWStr)]string sValue);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern int		PORTAL_PortalLogin(IntPtr instance, IntPtr pParentWindow);	
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern IntPtr	PORTAL_PortalCreateFileSystem(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern IntPtr	PORTAL_PortalGetURI(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern int		PORTAL_PortalSetCallback(IntPtr instance, Types.PORTAL_CallbackFunc callback, IntPtr pUserData);

	#endregion

	// Events
	public event EventHandler<Types.PortalCallbackEventArgs> Callback;

	// Static non-virtual function used for callback proxy
	public static int PORTAL_CallbackStatic(IntPtr pUserData, IntPtr pData)
	{
		// pUserData must be the pointer the constructor passed to PORTAL_PortalSetCallback, or the
		// cast back to Portal fails.
		Portal portal = (Portal) Marshal.GetObjectForIUnknown(pUserData);
		return portal.PORTAL_Callback(pData);
	}

	// Method-callback proxy
	protected static Types.PORTAL_CallbackFunc m_PORTAL_Callback = (userData, pData) => PORTAL_CallbackStatic(userData, pData);

	/// <summary>
	/// The callback is registered during construction, so native code can call back as soon as the
	/// constructor returns. The delegate lives in a static field, which keeps it rooted for as long
	/// as native code may invoke it.
	/// </summary>
	public Portal(IntPtr _Instance) : base(_Instance)	
	{	
		// Get unmanaged pointer to this object
		thisComPointer = Marshal.GetIUnknownForObject(this);
		// Set proxy-callback
		PORTAL_PortalSetCallback( _Instance, m_PORTAL_Callback, thisComPointer);	
	}

	/// <summary>
	/// Unregisters the callback before releasing the pointer, so native code cannot call back with
	/// a released user-data pointer. base.Dispose runs last because the steps above still use
	/// Instance.
	/// </summary>
	public override void Dispose()
	{		
		// Clear callback
		PORTAL_PortalSetCallback(this.Instance, null, IntPtr.Zero);
		// Сброс ссылок для сборщика мусора
		Marshal.Release(thisComPointer);
		base.Dispose();	
	}

	// Method that is called from unmanaged code
	private int PORTAL_Callback(IntPtr pData)
	{
		// With no subscribers the native side gets PORTAL_FALSE.
		if (Callback != null)
		{			
			// Handlers see Result preset to true. If it is still true after the handlers run, this
			// returns PORTAL_FALSE, and if a handler set it to false, this returns PORTAL_TRUE.
			Types.PortalCallbackEventArgs eventArgs = new Types.PortalCallbackEventArgs( new
				CallbackData(pData)
				);
			Callback (this, eventArgs);
			if(eventArgs.Result)
				return Types.PORTAL_FALSE;
			else
				return Types.PORTAL_TRUE;
				
		}	
		else
			return Types.PORTAL_FALSE;
	}

	// ... or C# methods based on 
	// Platform Invoke services.
	public string Name
	{
		get { return Utils.getStringFromIntPtr(PORTAL_PortalGetName(instance));}
	}

	public Uri URI
	{
		// The Uri constructor throws if the native string is null or not an absolute URI.
		get {return new Uri(Utils.getStringFromIntPtr(PORTAL_PortalGetURI(instance)));}
	}

	public void ClearCache()
	{	
		PORTAL_PortalClearCache(instance);
	}	

	/// <summary>
	/// The enum is cast to its int value, so Types.Param numbers must match the native parameter
	/// ids; only a return of PORTAL_TRUE counts as success.
	/// </summary>
	public bool SetParam(Types.Param name, string value)
	{		
		return PORTAL_PortalSetParam(this.Instance, (int) name, value) == Types.PORTAL_TRUE;
	}

	/// <summary>
	/// defaultValue goes to the native side together with the parameter id, and the string it
	/// returns is copied and then freed.
	/// </summary>
	public string GetParam(Types.Param name, string defaultValue)
	{
		return Utils.getStringFromIntPtr(PORTAL_PortalGetParam(this.Instance, (int) name, defaultValue));
	}

	/// <summary>
	/// parentWindow is passed through unchanged; only PORTAL_TRUE counts as a successful login.
	/// </summary>
	public bool Login(IntPtr parentWindow)
	{
		return PORTAL_PortalLogin(this.Instance, parentWindow)==Types.PORTAL_TRUE;
	}	

	public Peru.FileSystem CreateFileSystem()
	{
		return new Peru.FileSystem(PORTAL_PortalCreateFileSystem(this.Instance));		
	}
};
}
