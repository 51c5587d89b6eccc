/*
 * Copies native UTF-16 strings into managed strings and hands their buffers back to portal.dll for
 * release.
 */
using System;
using System.Runtime.InteropServices;



namespace Portal
{
	public static class Utils
	{
		private const string DllName = "portal.dll";
		[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
		private static extern void PORTAL_ReleaseString(IntPtr pObject);

		public static string getStringFromIntPtr(IntPtr p)
		{
			// The copy must come before the release, because the buffer is no longer valid
			// afterwards; callers must not use p again.
			string result = Marshal.PtrToStringUni(p);
			PORTAL_ReleaseString(p);
			return result;
		}
	}
}
