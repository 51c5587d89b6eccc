/*
 * Wraps a Facebook portal handle and exposes its native post, album and photo operations as
 * managed calls. Each method passes the inherited Instance handle to a portal.dll export and wraps
 * the returned pointer in a new managed object, so repeated calls give separate wrappers. The
 * single-argument album overloads forward to the two-argument ones with the profile id "me".
 */
using System;
using System.Runtime.InteropServices;

namespace Portal.Facebook
{
	public class Facebook : Portal
	{
		#region C# Calls...

		private const string DllName = "portal.dll";

		/// <summary>
		/// The string parameters in these imports are marshalled as UTF-16 pointers, so the native
		/// side receives wide strings.
		/// </summary>
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall,
		   ExactSpelling = true)]
		protected static extern IntPtr	PORTAL_Facebook_getPosts(IntPtr instance);
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall,
		   ExactSpelling = true)]
		protected static extern IntPtr	PORTAL_Facebook_CreateAlbum(IntPtr instance,
			[MarshalAs(UnmanagedType.LPWStr)] string message, [MarshalAs(UnmanagedType.LPWStr)] string profileId);
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall,
		   ExactSpelling = true)]
		protected static extern IntPtr PORTAL_Facebook_GetAlbumList(IntPtr instance, [MarshalAs(UnmanagedType.LPWStr)] string profileId);
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall,
		   ExactSpelling = true)]
		protected static extern IntPtr PORTAL_Facebook_UploadPhoto(IntPtr instance,
			[MarshalAs(UnmanagedType.LPWStr)] string uri, [MarshalAs(UnmanagedType.LPWStr)] string message,
			[MarshalAs(UnmanagedType.LPWStr)] string albumId);

		#endregion

		public Facebook(IntPtr instance)
			: base(instance)
		{ }

		/// <summary>
		/// Posts are read by index from the returned result object, and further pages are requested
		/// through it.
		/// </summary>
		public GetPostsResult GetPosts()
		{
			return new GetPostsResult(PORTAL_Facebook_getPosts(Instance));
		}

		public Album CreateAlbum(string message)
		{
			// With no profile id given, the literal "me" is sent to the native side.
			return CreateAlbum(message, "me");
		}
		public Album CreateAlbum(string message, string profileId)
		{
			return new Album(PORTAL_Facebook_CreateAlbum(this.Instance, message, profileId));
		}
		public AlbumList GetAlbumList()
		{
			return GetAlbumList("me");
		}
		public AlbumList GetAlbumList(string profileId)
		{
			return new AlbumList(PORTAL_Facebook_GetAlbumList(this.Instance, profileId));
		}
		/// <summary>
		/// All three strings reach the native side unchanged, and the returned Photo wraps whatever
		/// handle it gives back.
		/// </summary>
		public Photo UploadPhoto(string uri,
			string message,
			string albumId)
		{
			return new Photo(
				PORTAL_Facebook_UploadPhoto(this.Instance, uri, message, albumId));
		}
	}
}
