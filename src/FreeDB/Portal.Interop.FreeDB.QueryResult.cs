/*
 * Exposes the fields of one FreeDB match as read-only strings. Each getter calls its own
 * portal.dll export and copies the returned wide string through Utils.getStringFromIntPtr, which
 * then releases the native buffer. Values are not cached, so every read is a fresh native call. ID
 * and Genre together are what FreeDB.Read uses to fetch the full record.
 */
using System;
using System.Runtime.InteropServices;

namespace Portal.FreeDB
{
public class QueryResult: Peru.BaseObject
{
	#region C# Calls...

	private const string DllName = "portal.dll";
	/// <summary>
	/// Each pointer these exports return is handed to Utils.getStringFromIntPtr once, which frees
	/// it after copying, so it cannot be read again.
	/// </summary>
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern IntPtr PORTAL_FreeDB_QueryResult_getGenre(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern IntPtr PORTAL_FreeDB_QueryResult_getID(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern IntPtr PORTAL_FreeDB_QueryResult_getArtist(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern IntPtr PORTAL_FreeDB_QueryResult_getAlbumName(IntPtr instance);
	[DllImport(DllName, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
	private static extern IntPtr PORTAL_FreeDB_QueryResult_getYear(IntPtr instance);	

	#endregion

	public QueryResult(IntPtr instance)
		: base(instance)
	{		
	}

	public string Genre
	{
		get
		{			
			return Utils.getStringFromIntPtr( PORTAL_FreeDB_QueryResult_getGenre(this.Instance));
		}
	}

	public string ID
	{
		get
		{
			return Utils.getStringFromIntPtr( PORTAL_FreeDB_QueryResult_getID(this.Instance));
		}
	}

	public string Artist
	{
		get
		{
			return Utils.getStringFromIntPtr( PORTAL_FreeDB_QueryResult_getArtist(this.Instance));
		}
	}

	public string AlbumName
	{
		get
		{
			return Utils.getStringFromIntPtr( PORTAL_FreeDB_QueryResult_getAlbumName(this.Instance));
		}
	}

	/// <summary>
	/// The year stays as the text the native side returns and is not parsed into a number.
	/// </summary>
	public string Year
	{
		get
		{
			return Utils.getStringFromIntPtr( PORTAL_FreeDB_QueryResult_getYear(this.Instance));
		}
	}	
}
}
