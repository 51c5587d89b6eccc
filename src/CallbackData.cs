/*
 * Gives read-only access to a native callback payload: a type code, a text message and byte
 * counters for a transfer. The constructor clears OwnsInstance, so this wrapper never claims the
 * handle, and every property reads live values from portal.dll.
 */
using System;
using System.Runtime.InteropServices;
using Peru;

namespace Portal
{
	public class CallbackData: BaseObject
	{
		const string DllName = "portal.dll";
		
		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern int PORTAL_CallbackDataGetType (
			                                                   IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_CallbackDataGetMessage (
			                                                   IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern long PORTAL_CallbackDataGetTotalBytes (
			                                                   IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern long PORTAL_CallbackDataGetCurrentBytes (
			                                                   IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern long PORTAL_CallbackDataGetCurrentSpeed (
			                                                   IntPtr instance);
		
		/// <summary>
		/// OwnsInstance is cleared for every instance built here, so the native payload is never
		/// flagged as owned by this wrapper.
		/// </summary>
		public CallbackData (IntPtr _instance) : base (_instance) 
		{
			OwnsInstance = false;
		}

		/// <summary>
		/// The values follow declaration order, so the native codes are 0, 1 and 2.
		/// </summary>
		public enum CallbackType
		{
			StatusText = 0,
			ProgressDownload,
			ProgressUpload
		}

		public CallbackType Type
		{
			get
			{
				// The native int is cast without a check, so a code such as 5 becomes a
				// CallbackType value that matches no named member.
				return (CallbackType) PORTAL_CallbackDataGetType (Instance);
			}
		}

		public string Message
		{
			get
			{
				return Utils.getStringFromIntPtr (PORTAL_CallbackDataGetMessage (Instance));
			}
		}

		public long TotalBytes
		{
			get
			{
				return PORTAL_CallbackDataGetTotalBytes (Instance);
			}
		}

		public long CurrentBytes
		{
			get
			{
				return PORTAL_CallbackDataGetCurrentBytes (Instance);
			}
		}

		public long CurrentSpeed
		{
			get
			{
				return PORTAL_CallbackDataGetCurrentSpeed (Instance);	
			}
		}

	}
}
