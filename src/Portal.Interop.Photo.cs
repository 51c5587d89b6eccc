/*
 * Exposes a native photo's id, name, timestamps and thumbnail as properties. Strings come back as
 * native pointers that Utils.getStringFromIntPtr copies and frees. Times come back as 64-bit
 * values that Peru.Utils.getDateTimeFromPeruTime converts. Nothing is cached, so every property
 * read is a fresh call into portal.dll.
 */
using System;
using System.Runtime.InteropServices; // for element attributes

namespace Portal
{
public class Photo: Peru.BaseObject
{
	#region C# Calls...

	private const string DllName = "portal.dll";
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern IntPtr	PORTAL_PhotoGetId(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern IntPtr	PORTAL_PhotoGetName(IntPtr instance);
	/// <summary>
	/// The raw long is in the form Peru.Utils.getDateTimeFromPeruTime expects and is never used as
	/// a DateTime directly.
	/// </summary>
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern long	PORTAL_PhotoGetModifiedTime(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern long	PORTAL_PhotoGetCreatedTime(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern IntPtr	PORTAL_PhotoGetThumbnail(IntPtr instance);
	
	#endregion

	public Photo(IntPtr _instance)
		:base(_instance)
	{			
	}

	/// <summary>
	/// Each read allocates a native string that is freed as soon as it has been copied.
	/// </summary>
	public string Id
	{
		get
		{
			return Utils.getStringFromIntPtr(PORTAL_PhotoGetId(this.Instance));
		}
	}

	public string Name
	{
		get
		{
			return Utils.getStringFromIntPtr(PORTAL_PhotoGetName(this.Instance));			
		}
	}	

	public DateTime ModifiedTime
	{
		get
		{
			return Peru.Utils.getDateTimeFromPeruTime(PORTAL_PhotoGetModifiedTime(this.Instance));
		}
	}

	public DateTime CreatedTime
	{
		get
		{
			return Peru.Utils.getDateTimeFromPeruTime(PORTAL_PhotoGetCreatedTime(this.Instance));
		}
	}	

	/// <summary>
	/// A new thumbnail wrapper on every read; it owns its handle.
	/// </summary>
	public Thumbnail Thumbnail
	{
		get
		{
			return new Thumbnail(PORTAL_PhotoGetThumbnail(this.Instance));
		}
	}
}
}
