/*
 * Wraps a native paged post result. A caller reads GetPostCount, fetches each Post by index from 0
 * to count minus one, and may call FetchNextPage to ask the native side for more. Each call goes
 * straight to portal.dll with the held handle, so the count is re-read from native state every
 * time.
 */
using System;

namespace Portal.Facebook
{
public class GetPostsResult: Peru.BaseObject
{
	#region C# Calls...

	private const string DllName = "portal.dll";		
	[System.Runtime.InteropServices.DllImport(DllName, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern int	PORTAL_Facebook_GetPostsResult_fetchNextPage(IntPtr instance);
	[System.Runtime.InteropServices.DllImport(DllName, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern int	PORTAL_Facebook_GetPostsResult_getPostCount(IntPtr instance);
	[System.Runtime.InteropServices.DllImport(DllName, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern IntPtr	PORTAL_Facebook_GetPostsResult_getPost(IntPtr instance, int index);

	#endregion	

	public GetPostsResult(IntPtr _Instance)
		:base(_Instance)
	{
	}

	/// <summary>
	/// The int returned by the export is not passed on, so the caller learns nothing from this call
	/// about whether another page came back.
	/// </summary>
	public void FetchNextPage()
	{	
		PORTAL_Facebook_GetPostsResult_fetchNextPage(this.Instance);
	}

	public int GetPostCount()
	{
		return PORTAL_Facebook_GetPostsResult_getPostCount(this.Instance);
	}

	/// <summary>
	/// Each call builds a new Post around the handle returned for this index; the index is passed
	/// through without a range check.
	/// </summary>
	public Post GetPost(int index)
	{
		return new Post(PORTAL_Facebook_GetPostsResult_getPost(this.Instance, index));
	}
}
}
