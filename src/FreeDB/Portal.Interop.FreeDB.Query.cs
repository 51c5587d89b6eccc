/*
 * Wraps a native FreeDB query handle to which tracks are added one at a time before it is
 * submitted through FreeDB.Query.
 */
using System;
using System.Runtime.InteropServices;

namespace Portal.FreeDB
{
public class Query: Peru.BaseObject
{	
	#region C# Calls...

	private const string DllName = "portal.dll";	
	/// <summary>
	/// EntryPoint binds the PascalCase managed name to the lower-camel export, which ExactSpelling
	/// requires to match exactly.
	/// </summary>
	[DllImport(DllName, EntryPoint = "PORTAL_FreeDB_Query_addTrack", CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	protected static extern int	PORTAL_FreeDB_Query_AddTrack(IntPtr instance, long StartBlock, long LengthBlocks, long Pregap);	
	
	#endregion

	public Query(IntPtr instance) : base(instance)
	{		
	}

	public void AddTrack(long StartBlock, long LengthBlocks, long Pregap)
	{
		PORTAL_FreeDB_Query_AddTrack(this.instance, StartBlock, LengthBlocks, Pregap);		
	}
};
}
