/*
 * Wraps a native FreeDB query response as an indexed collection. Count reads the number of
 * results, and getResult wraps the result at a given position.
 */
using System;
using System.Runtime.InteropServices;
using Peru;


namespace Portal.FreeDB
{
	public class QueryResponse: BaseObject
	{		
		const string DllName = "portal.dll";
		
		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		static extern int PORTAL_FreeDB_QueryResponse_getResultCount (
		                                       IntPtr instance
		                                       );

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		static extern IntPtr PORTAL_FreeDB_QueryResponse_getResult (
		                                             IntPtr instance,
		                                             int index);

		
		public QueryResponse (IntPtr instance): base (instance)
		{
			
		}
		
		public int Count
		{
			get
			{
				return PORTAL_FreeDB_QueryResponse_getResultCount (Instance);
			}
		}
		
		public QueryResult getResult (int index)
		{
			// The index reaches the library with no managed range check, and each call builds a
			// new QueryResult around the returned handle.
			return new QueryResult (PORTAL_FreeDB_QueryResponse_getResult (Instance, index));
		}
	}
}
