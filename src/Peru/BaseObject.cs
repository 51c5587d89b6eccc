using System;
using System.Runtime.InteropServices;

namespace Peru
{
	/// <summary>
	/// Base of every native wrapper: holds the handle and, where it owns it, releases it once.
	/// </summary>
	public class BaseObject: IDisposable
	{
		const string DllName = "peru.dll";

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		static extern void PERU_ReleaseObject (
		                                       IntPtr instance);

		protected IntPtr instance;

		public BaseObject (IntPtr _instance)
		{
			instance = _instance;
			OwnsInstance = true;
		}

		public IntPtr Instance
		{
			get
			{
				return instance;
			}
		}

		public bool OwnsInstance
		{
			get;
			set;
		}

		public virtual void Dispose ()
		{
			if (OwnsInstance)
				PERU_ReleaseObject (instance);
			instance = IntPtr.Zero;
		}
	}
}
