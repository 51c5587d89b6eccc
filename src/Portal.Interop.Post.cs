/*
 * Exposes a native post's id, message, creation time and update time. Each getter makes a fresh
 * portal.dll call: strings are copied and released through Utils.getStringFromIntPtr, and 64-bit
 * native times are converted with Peru.Utils.getDateTimeFromPeruTime. Instances come from
 * GetPostsResult.GetPost.
 */
using System;
using System.Runtime.InteropServices; // for element attributes

namespace Portal
{
public class Post: Peru.BaseObject
{
	#region C# Calls...

	private const string DllName = "portal.dll";
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern IntPtr	PORTAL_Post_GetId(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern IntPtr	PORTAL_Post_GetMessage(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern long	PORTAL_Post_GetCreationTime(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern long	PORTAL_Post_GetUpdateTime(IntPtr instance);

	#endregion

	public Post(IntPtr _Instance)
		:base(_Instance)
	{ }

	/// <summary>
	/// Id and Message each allocate a native string that is freed right after it is copied.
	/// </summary>
	public string Id
	{
		get {return Utils.getStringFromIntPtr(PORTAL_Post_GetId(this.Instance));}
	}

	public string Message
	{
		get {return Utils.getStringFromIntPtr(PORTAL_Post_GetMessage(this.Instance)); }
	}

	/// <summary>
	/// Both times arrive as native longs and pass through the Peru converter on every read.
	/// </summary>
	public DateTime CreationTime
	{
		get { return Peru.Utils.getDateTimeFromPeruTime(PORTAL_Post_GetCreationTime(this.instance));}
	}
	public DateTime UpdateTime
	{
		get { return Peru.Utils.getDateTimeFromPeruTime(PORTAL_Post_GetUpdateTime(this.Instance)); }
	}
}
}
