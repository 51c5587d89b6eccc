/*
 * Collects the constants, callback delegate, event-argument type and enums shared by the interop
 * wrappers. PORTAL_TRUE and PORTAL_FALSE are the integers that native results are compared
 * against. PortalCallbackEventArgs carries native callback data to handlers and brings their
 * Result back to Portal.
 */
using System;
using System.Runtime.InteropServices;

namespace Portal
{
	public class Types
	{
		public Types()
		{
		}

		public static int PORTAL_FALSE = 0;
		public static int PORTAL_TRUE = 1;

		/// <summary>
		/// StdCall matches the calling convention of the DllImport declarations, so native code can
		/// invoke the delegate directly.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		public delegate int PORTAL_CallbackFunc(IntPtr pUserData, IntPtr pData);

		public class PortalCallbackEventArgs : EventArgs
		{
			public PortalCallbackEventArgs(CallbackData _data)
			{
				this.Data = _data;
				// Result starts true, so handlers that ignore it leave the default outcome in
				// Portal's callback.
				this.Result = true;
			}

			public bool Result
			{
				get;
				set;
			}

			public CallbackData Data
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Members take implicit values from 0 upward, so PORTAL_NOERROR is 0 and REQUEST_FAILED is
		/// 8. PortalManager.LastErrorCode casts native codes straight into this enum.
		/// </summary>
		public enum ERROR_TYPE: int
		{
			PORTAL_NOERROR,
			INTERNAL,
			CREATING_PORTAL,
			LOGIN_FAILED,
			OAUTH_DEVELOPERKEY_MISSING,
			OAUTH_CALLBACK_URL_MISSING,
			OAUTH_REQUEST_FAILED,
			OAUTH_AUTHORIZE_FAILED,
			REQUEST_FAILED
		}

		// Since it is necessary to have
		// another description in Interop for 
		// C# wrapper library, all enum values 
		// are described explicitly
		public enum Param: int
		{
			ParamLoginUsername						= 0,
			ParamLoginPassword						= 1,
			ParamOAuthClientID						= 100,
			ParamOAuthClientSecret					= 101,
			ParamOAuthParamCallbackURL				= 102,
			ParamOAuthParamScope					= 103,
			ParamFeatureFileSystemConnect			= 10000
		}
	};
}
