/*
 * Drives a FreeDB lookup: CreateQuery gives a Query, the caller adds tracks to it, Query submits
 * it and wraps the native response, and Read fetches a full record by ID and genre. Each step
 * wraps a new native handle in a new managed object.
 */
using System;
using System.Runtime.InteropServices; // for element attributes

namespace Portal.FreeDB
{
public class FreeDB: Portal
{
	#region C# Calls...

	private const string DllName = "portal.dll";
	/// <summary>
	/// EntryPoint maps the PascalCase managed name to the lower-camel native export.
	/// </summary>
	[DllImport(DllName, EntryPoint = "PORTAL_FreeDB_createQuery", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern IntPtr PORTAL_FreeDB_CreateQuery(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern IntPtr PORTAL_FreeDB_query(IntPtr instance, IntPtr query );
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern IntPtr PORTAL_FreeDB_read(
		IntPtr instance,
		[MarshalAs(UnmanagedType.LPWStr)] string sID, 
		[MarshalAs(UnmanagedType.LPWStr)] string sGenre);

	#endregion

	public FreeDB(IntPtr _Instance)
		: base(_Instance)
	{ 	
	}

	public Query CreateQuery()
	{		
		return new Query(PORTAL_FreeDB_CreateQuery(instance));
	}

	/// <summary>
	/// The query's own handle is passed alongside this portal's handle.
	/// </summary>
	public QueryResponse Query(Query query)
	{
		return new QueryResponse(PORTAL_FreeDB_query(Instance, query.Instance));		
	}	

	/// <summary>
	/// Reads ID before Genre, each through its own native call and string release, then forwards to
	/// the string overload.
	/// </summary>
	public ReadResponse Read(QueryResult result)
	{
		return Read(result.ID, result.Genre);
	}
	

	public ReadResponse Read(string ID, string Genre)
	{
		return new ReadResponse(
			PORTAL_FreeDB_read(Instance, ID, Genre));
	}
	
}
}
