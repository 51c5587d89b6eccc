using System;

namespace Peru
{
	/// <summary>
	/// File system over a portal; it borrows the portal's handle and never releases it.
	/// </summary>
	public class FileSystem: BaseObject
	{
		public FileSystem (IntPtr _instance) : base (_instance)
		{
			OwnsInstance = false;
		}
	}
}
