using System;
using System.Runtime.InteropServices;

namespace PortalTests
{
	/// <summary>
	/// The tests' view of the stand-ins in stubs/: their folder, and how many native objects are alive.
	/// </summary>
	static class Stubs
	{
		[DllImport ("peru.dll")]
		public static extern int PERU_GetObjectCount ();

		public static string Path (string name)
		{
			return System.IO.Path.GetFullPath (System.IO.Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs", name));
		}
	}
}
