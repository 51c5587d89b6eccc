using System;
using System.Runtime.InteropServices;

namespace PortalTests
{
	/// <summary>
	/// The tests' view of the stand-ins in stubs/: their folder, and how many native references are held.
	/// </summary>
	static class Stubs
	{
		[DllImport ("peru.dll")]
		public static extern int PERU_GetReferenceCount ();

		public static string Path (string name)
		{
			return System.IO.Path.GetFullPath (System.IO.Path.Combine (AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs", name));
		}
	}
}
