using System;

namespace Peru
{
	/// <summary>
	/// File system over a portal: a native object of its own, released at Dispose.
	/// </summary>
	public class FileSystem: BaseObject
	{
		public FileSystem (IntPtr _instance) : base (_instance)
		{
		}
	}
}
