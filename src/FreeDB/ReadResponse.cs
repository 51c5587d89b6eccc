/*
 * Wraps a native FreeDB read response that holds artist and title strings for each track, plus a
 * year. TrackCount gives the number of tracks, getArtist and getTitle take a track index, and Year
 * applies to the whole response.
 */
using System;
using System.Runtime.InteropServices;
using Peru;

namespace Portal.FreeDB
{
	public class ReadResponse: BaseObject
	{
		const string DllName = "portal.dll";
		
		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		static extern int PORTAL_FreeDB_ReadResponse_getTrackCount (
		                                                            IntPtr instance
		                                                           );

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr PORTAL_FreeDB_ReadResponse_getArtist (
		                                                            IntPtr instance,
		                                                           int index);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr PORTAL_FreeDB_ReadResponse_getTitle (
		                                                           IntPtr instance,
		                                                          int index);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr PORTAL_FreeDB_ReadResponse_getYear (
		                                                          IntPtr instance
		                                                         );

		public ReadResponse(IntPtr instance) : base (instance) 
		{
			
		}

		public int TrackCount
		{
			get
			{
				return PORTAL_FreeDB_ReadResponse_getTrackCount (Instance);
			}
		}

		public string getArtist (int index)
		{
			// The artist is fetched for each track index rather than once for the whole disc. The
			// index reaches the library with no range check here.
			return Utils.getStringFromIntPtr (PORTAL_FreeDB_ReadResponse_getArtist (Instance, index));
		}

		public string getTitle (int index)
		{
			// Uses the same index convention as getArtist.
			return Utils.getStringFromIntPtr (PORTAL_FreeDB_ReadResponse_getTitle (Instance, index));
		}

		public string Year
		{
			get
			{
				// The year comes back as a string exactly as the library returns it, and it takes
				// no index.
				return Utils.getStringFromIntPtr (PORTAL_FreeDB_ReadResponse_getYear (Instance));
			}
		}
	}
}
