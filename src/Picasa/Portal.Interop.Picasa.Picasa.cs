/*
 * Wraps a Picasa portal handle with album creation, album listing and photo upload. Each method
 * sends its strings as UTF-16 to a portal.dll export together with the inherited handle and wraps
 * the returned pointer in a new Album, AlbumList or Photo. Here albums take a title and
 * description, unlike the Facebook wrapper's message and profile id, and listing takes no profile.
 */
using System;
using System.Runtime.InteropServices;

namespace Portal.Picasa
{
	public class Picasa : Portal
	{
		#region C# Calls...

		private const string DllName = "portal.dll";

		[DllImport(DllName, CallingConvention = CallingConvention.StdCall,
		   ExactSpelling = true)]
		protected static extern IntPtr PORTAL_Picasa_CreateAlbum(IntPtr instance, [MarshalAs(UnmanagedType.LPWStr)] string sTitle, [MarshalAs(UnmanagedType.LPWStr)] string sDescription);
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall,
		   ExactSpelling = true)]
		protected static extern IntPtr PORTAL_Picasa_GetAlbumList(IntPtr instance);
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall,
	   ExactSpelling = true)]
		protected static extern IntPtr PORTAL_Picasa_UploadPhoto(IntPtr instance,
			[MarshalAs(UnmanagedType.LPWStr)] string uri,
			[MarshalAs(UnmanagedType.LPWStr)] string title,
			[MarshalAs(UnmanagedType.LPWStr)] string description,
			[MarshalAs(UnmanagedType.LPWStr)] string albumId);

		#endregion

		public Picasa(IntPtr instance)
			: base(instance)
		{ }

		public Album CreateAlbum(string title, string description)
		{
			return new Album(PORTAL_Picasa_CreateAlbum(this.Instance, title, description));
		}
		public AlbumList GetAlbumList()
		{
			return new AlbumList(PORTAL_Picasa_GetAlbumList(this.Instance));
		}
		/// <summary>
		/// All four strings go to the native side unchanged, and the returned Photo wraps whatever
		/// handle comes back.
		/// </summary>
		public Photo UploadPhoto(string uri,
			string title,
			string description,
			string albumId)
		{
			return new Photo(
				PORTAL_Picasa_UploadPhoto(this.Instance, uri, title, description, albumId));
		}
	}
}
