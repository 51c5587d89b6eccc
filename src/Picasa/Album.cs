/*
 * Picasa album wrapper that adds nothing to the base album beyond its constructors.
 */
using System;
using Peru;

namespace Portal.Picasa
{
	public class Album : global::Portal.Album
	{
		public Album(global::Portal.Album album) : base (album.Instance)
		{
			album.OwnsInstance = false;
		}
		
		public Album(IntPtr _instance) : base (_instance)
		{
		}
	}
}
