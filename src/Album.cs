/*
 * Wraps a native album handle from portal.dll and exposes its id, name and two timestamps as
 * read-only properties. Every getter calls into the library each time it is read, so nothing is
 * cached on the managed side.
 */
using System;
using System.Runtime.InteropServices;
using Peru;

namespace Portal
{
	public class Album: BaseObject
	{
		const string DllName = "portal.dll";
		
		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_AlbumGetId (
		                                                  IntPtr instance);
		
		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_AlbumGetName (
		                                                    IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern long PORTAL_AlbumGetModifiedTime (
		                                                    IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern long PORTAL_AlbumGetCreatedTime (
		                                                    IntPtr instance);
		
		/// <summary>
		/// Borrows the list item's native pointer and clears OwnsInstance on this album, so the
		/// album is flagged as not owning the handle it shares with the item.
		/// </summary>
		public Album(ListItem item) : base (item.Instance)
		{
			OwnsInstance = false;
		}
		
		public Album(IntPtr _instance) : base (_instance)
		{
		}
		
		public string Id
		{
			get
			{
				return Utils.getStringFromIntPtr (PORTAL_AlbumGetId (Instance));
			}
		}
		
		public string Name
		{
			get
			{
				return Utils.getStringFromIntPtr (PORTAL_AlbumGetName (Instance));
			}
		}

		public DateTime ModifiedTime
		{
			get 
			{
				// The native call returns a raw long time value, which
				// Peru.Utils.getDateTimeFromPeruTime turns into a DateTime; CreatedTime below uses
				// the same conversion.
				return Peru.Utils.getDateTimeFromPeruTime (PORTAL_AlbumGetModifiedTime (Instance));
			}
		}

		public DateTime CreatedTime
		{
			get 
			{
				return Peru.Utils.getDateTimeFromPeruTime (PORTAL_AlbumGetCreatedTime (Instance));
			}
		}
		
	}
}
