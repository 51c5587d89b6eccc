/*
 * Wraps a native list whose items are read by index. A subclass presents the same list as albums.
 * AlbumList enumerates by asking the library for the count at each step and building a fresh Album
 * wrapper for each item it reads.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Peru;

namespace Portal
{
	public class List: BaseObject
	{		
		const string DllName = "portal.dll";
		
		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern int PORTAL_ListGetCount (
		                                       IntPtr instance
		                                       );

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_ListGetAt (
		                                             IntPtr instance,
		                                             int index);
		
		public List (IntPtr _instance) : base(_instance) { }
		
		public int Count
		{
			get
			{
				return PORTAL_ListGetCount (Instance);
			}
		}
		
		public ListItem GetItemAt (int i)
		{
			return new ListItem (PORTAL_ListGetAt (Instance, i));
		}
	}
	
	public class AlbumList: List
	{
		public AlbumList (IntPtr _instance) : base (_instance) {}
		
		public IEnumerator GetEnumerator()
        {
            return new AlbumEnumerator(this);
        }
		
		public Album GetAlbum (int i)
		{
			ListItem item = GetItemAt (i);
			if (item == null)
				return null;
			// The new Album shares the item's pointer. OwnsInstance is then cleared on the
			// temporary ListItem, so that wrapper is flagged as not owning the handle.
			Album a = new Album (item.Instance);
			item.OwnsInstance = false;
			return a;
		}
		
		private class AlbumEnumerator: System.Collections.Generic.IEnumerator<Album>
        {
			AlbumList list;
			int position = -1;

        	public AlbumEnumerator (AlbumList list)
        	{
				this.list = list;
        	}

			public Album Current
			{
				// Each read builds a new Album, so two reads of Current give separate wrappers
				// over the same item.
				get { return list.GetAlbum (position); }
			}

			public void Dispose()
			{
			}

			public bool MoveNext()
        	{
                // Position starts at -1, so the first call moves to 0. With a Count of 2, the
                // calls return true, true, then false at position 2.
                position++;
                return (position < list.Count);
        	}

        	public void Reset()
        	{
                position = -1;
        	}

			object System.Collections.IEnumerator.Current
			{
				get { return list.GetAlbum (position); }
			}
        }
	}
}
