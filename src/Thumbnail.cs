/*
 * Exposes a native thumbnail's URI, width, height and MIME type through getter methods that each
 * call portal.dll directly. Nothing is cached, so repeated calls repeat the native lookup.
 */
using System;
using System.Runtime.InteropServices;
using Peru;

namespace Portal
{
	public class Thumbnail: BaseObject
	{
		const string DllName = "portal.dll";
		
		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_ThumbnailGetURI (
		                                                  IntPtr instance);
		
		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern int PORTAL_ThumbnailGetWidth (
		                                                    IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern int PORTAL_ThumbnailGetHeight (
		                                                    IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_ThumbnailGetMimeType (
		                                                    IntPtr instance);
		
		/// <summary>
		/// Unlike CallbackData, this constructor leaves OwnsInstance as the base constructor set
		/// it.
		/// </summary>
		public Thumbnail(IntPtr _Instance) : base (_Instance)
		{

		}
		
		public string GetURI ()
		{
			return Utils.getStringFromIntPtr (PORTAL_ThumbnailGetURI (Instance));
		}
	
		public int GetWidth ()
		{
			// The width and height come back as plain ints straight from the library, with no
			// managed validation.
			return PORTAL_ThumbnailGetWidth (Instance);
		}

		public int GetHeight ()
		{
			return PORTAL_ThumbnailGetHeight (Instance);
		}
		
		public string GetMimeType ()
		{
			return Utils.getStringFromIntPtr (PORTAL_ThumbnailGetMimeType (Instance));
		}
	}
}
