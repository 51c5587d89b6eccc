/*
 * Static entry point to the native library: it initialises portal.dll once, reports how many
 * portals exist, creates portals by index, name or URI, sets the language, and reads the last
 * error. Every creation path goes through createExplicitPortal, which asks the native side what
 * kind of portal the handle is and wraps it in the matching subclass, so callers get FreeDB,
 * Facebook or Picasa objects typed as Portal. Error details are read separately after a call,
 * through LastErrorCode, LastErrorMessage and LastErrorType.
 */
using System;
using System.Runtime.InteropServices;

namespace Portal
{
public class PortalManager
{
	#region C# Calls...

	private const string DllName = "portal.dll";

	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern int			PORTAL_Init();
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern int			PORTAL_GetPortalCount();	
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern IntPtr		PORTAL_CreatePortalByName([MarshalAs(UnmanagedType.LPWStr)]string sName);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern IntPtr		PORTAL_CreatePortal(int nIndex);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern IntPtr		PORTAL_CreatePortalByURI([MarshalAs(UnmanagedType.LPWStr)]String sUri);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern int			PORTAL_SetLanguagePath([MarshalAs(UnmanagedType.LPWStr)]string sUri);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern int			PORTAL_SetLanguage([MarshalAs(UnmanagedType.LPWStr)]string sLanguageID);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern int			PORTAL_GetLastErrorCode();
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern IntPtr		PORTAL_GetLastErrorMessage();
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern IntPtr		PORTAL_GetLastErrorType();
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern int PORTAL_FreeDB_isFreeDBPortal(IntPtr instance);	
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern int PORTAL_Facebook_isFacebookPortal(IntPtr instance);	
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling=true)]
	private static extern int PORTAL_Picasa_isPicasaPortal(IntPtr instance);

	#endregion
	
	/// <summary>
	/// The runtime runs this once, before the first access to any static member, so PORTAL_Init
	/// comes before every other export this class calls; its return value is ignored.
	/// </summary>
	static PortalManager()
	{
		// Static C# constructor for portalManager
		// Calls once
		PORTAL_Init();
	}

	~PortalManager()
	{
	}

	/// <summary>
	/// The probes run in the order FreeDB, Facebook, Picasa, and the first that returns PORTAL_TRUE
	/// picks the wrapper; a handle that none of them claims becomes a plain Portal. Every wrapper
	/// chosen here goes through the Portal constructor, so this also registers the native callback.
	/// </summary>
	private static Portal createExplicitPortal(IntPtr instance)
	{
		if(PORTAL_FreeDB_isFreeDBPortal(instance) == Types.PORTAL_TRUE)
			return new FreeDB.FreeDB(instance);
		if(PORTAL_Facebook_isFacebookPortal(instance) == Types.PORTAL_TRUE)
			return new Facebook.Facebook(instance);
		if(PORTAL_Picasa_isPicasaPortal(instance) == Types.PORTAL_TRUE)
			return new Picasa.Picasa(instance);
		else
			return new Portal(instance);
	}

	/// <summary>
	/// Each read asks the native side again rather than caching the count.
	/// </summary>
	public static int Count
	{
		get { return PORTAL_GetPortalCount();}
	}

	/// <summary>
	/// index is passed through without a check; Count gives the number of portals the native side
	/// reports.
	/// </summary>
	public static Portal CreatePortal(int index)
	{
		return createExplicitPortal(PORTAL_CreatePortal(index));
	}
	public static Portal CreatePortalByURI(string uri)
	{
		return createExplicitPortal(PORTAL_CreatePortalByURI(uri));
	}
	public static Portal CreatePortalByName(string name)
	{
		return createExplicitPortal(PORTAL_CreatePortalByName(name));
	}	
	/// <summary>
	/// Both language setters report success only when the native result is exactly PORTAL_TRUE.
	/// </summary>
	public static bool SetLanguagePath(string uri)
	{
		return PORTAL_SetLanguagePath(uri) == Types.PORTAL_TRUE;
	}
	public static bool SetLanguage(string languageId)
	{
		return PORTAL_SetLanguage(languageId) == Types.PORTAL_TRUE;
	}
	/// <summary>
	/// The enum cast does not validate, so a native code outside ERROR_TYPE comes back as an
	/// unnamed enum value.
	/// </summary>
	public static Types.ERROR_TYPE LastErrorCode
	{
		get { return (Types.ERROR_TYPE) PORTAL_GetLastErrorCode();}
	}

	public static string LastErrorMessage
	{
		get { return Utils.getStringFromIntPtr(PORTAL_GetLastErrorMessage());}
	}

	/// <summary>
	/// Unlike LastErrorCode, the type comes back as native text and is not mapped to ERROR_TYPE.
	/// </summary>
	public static string LastErrorType
	{
		get { return Utils.getStringFromIntPtr(PORTAL_GetLastErrorType());}
	}
}
}
