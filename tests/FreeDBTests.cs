/*
 * Checks the FreeDB portal against a folder of disc entries chosen through PORTAL_FREEDB_PATH.
 * Discs are found by a track layout, which can match several entries, or read by id and genre.
 * Reads are cached until ClearCache, and report download progress through Callback, whose Result
 * can cancel them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Portal;
using Portal.FreeDB;
using Xunit;

namespace PortalTests
{
	public class FreeDBTests
	{
		/// <summary>
		/// Each track starts where the previous one ends: here 0, then 0 + 13500 = 13500, then
		/// 13500 + 20250 = 33750, giving three tracks; JazzLayout gives two, at 0 and 15000.
		/// </summary>
		static readonly long[] SharedLayout = { 0, 13500, 150, 13500, 20250, 150, 33750, 11250, 150 };
		static readonly long[] JazzLayout = { 0, 15000, 150, 15000, 15000, 150 };

		public FreeDBTests ()
		{
			// The variable is process-wide and ReadsAreCachedUntilClearCache points it at a
			// temporary folder, so setting it in the constructor restores the shared folder before
			// every test.
			Environment.SetEnvironmentVariable ("PORTAL_FREEDB_PATH", Stubs.Path ("freedb"));
		}

		static FreeDB Create ()
		{
			// Name lookup returns the base portal type; the cast gives access to the query and
			// read members.
			return (FreeDB) PortalManager.CreatePortalByName ("FreeDB");
		}

		// The layout holds (start, length, pregap) for each track.
		static QueryResponse Lookup (FreeDB freedb, long[] layout)
		{
			// The query is disposed as soon as Query returns, and the tests go on using the
			// response afterwards.
			using (var query = freedb.CreateQuery ())
			{
				for (int i = 0; i < layout.Length; i += 3)
					query.AddTrack (layout[i], layout[i + 1], layout[i + 2]);
				return freedb.Query (query);
			}
		}

		static string[] Fields (QueryResult result)
		{
			// The result is disposed here, so callers only receive plain strings.
			using (result)
				return new[] { result.Genre, result.ID, result.Artist, result.AlbumName, result.Year };
		}

		static string[] Tracks (ReadResponse read)
		{
			// Indexes run from 0 to TrackCount - 1; each entry is the track's artist, " / ", then
			// its title.
			return Enumerable.Range (0, read.TrackCount).Select (i => read.getArtist (i) + " / " + read.getTitle (i)).ToArray ();
		}

		[Fact]
		public void LayoutFindsEachDiscWithItsId ()
		{
			using (var freedb = Create ())
			{
				using (var response = Lookup (freedb, SharedLayout))
				{
					// Two entries share id 18025803 in different genres, so one layout returns
					// both, and only the genre tells them apart.
					Assert.Equal (2, response.Count);
					Assert.Equal (new[] { "misc", "18025803", "Various", "Night Market Sampler", "2003" }, Fields (response.getResult (0)));
					Assert.Equal (new[] { "rock", "18025803", "The Paper Lanterns", "Harbour Lights", "1998" }, Fields (response.getResult (1)));
				}
				using (var response = Lookup (freedb, JazzLayout))
				{
					Assert.Equal (1, response.Count);
					Assert.Equal (new[] { "jazz", "06019002", "Elsa Varga Trio", "Blue Hours", "2011" }, Fields (response.getResult (0)));
				}
			}
		}

		[Fact]
		public void ReadGivesTracksWithTheirOwnOrTheDiscsArtist ()
		{
			using (var freedb = Create ())
			using (var response = Lookup (freedb, SharedLayout))
			using (var result = response.getResult (0))
			using (var read = freedb.Read (result))
			using (var byId = freedb.Read ("18025803", "misc"))
			{
				// The second track has no artist of its own and takes the disc artist "Various".
				Assert.Equal (new[] {
					"Mira Osei / Lantern Street",
					"Various / Interlude",
					"Static Orchard / A Title That Runs Past the End of One Line" }, Tracks (read));
				Assert.Equal ("2003", read.Year);
				// Reading from a query result and reading by id and genre give the same tracks and
				// year.
				Assert.Equal (Tracks (read), Tracks (byId));
				Assert.Equal (read.Year, byId.Year);
			}
		}

		[Fact]
		public void EmptyQueryAndUnknownDiscFail ()
		{
			using (var freedb = Create ())
			{
				// A query with no tracks, and an id with no entry in the given genre, both fail
				// with REQUEST_FAILED, yet still return objects to dispose.
				using (var query = freedb.CreateQuery ())
				using (var response = freedb.Query (query))
					Assert.Equal (Types.ERROR_TYPE.REQUEST_FAILED, PortalManager.LastErrorCode);
				using (var read = freedb.Read ("ffffffff", "rock"))
					Assert.Equal (Types.ERROR_TYPE.REQUEST_FAILED, PortalManager.LastErrorCode);
			}
		}

		[Fact]
		public void ReadsAreCachedUntilClearCache ()
		{
			// A private copy of one entry under a fresh temporary folder lets the test edit it
			// without changing the shared folder.
			string root = Path.Combine (Path.GetTempPath (), "portal-freedb-" + Guid.NewGuid ());
			string entry = Path.Combine (root, "jazz", "06019002");
			Directory.CreateDirectory (Path.GetDirectoryName (entry));
			File.Copy (Stubs.Path ("freedb/jazz/06019002"), entry);
			Environment.SetEnvironmentVariable ("PORTAL_FREEDB_PATH", root);
			try
			{
				using (var freedb = Create ())
				{
					using (var read = freedb.Read ("06019002", "jazz"))
						Assert.Equal ("Blue Hours", read.getTitle (1));
					// The edited title is not seen by the next read, which comes from the cache;
					// only after ClearCache is the file read again.
					File.WriteAllText (entry, File.ReadAllText (entry).Replace ("TTITLE1=Blue Hours", "TTITLE1=Green Hours"));
					using (var read = freedb.Read ("06019002", "jazz"))
						Assert.Equal ("Blue Hours", read.getTitle (1));
					freedb.ClearCache ();
					using (var read = freedb.Read ("06019002", "jazz"))
						Assert.Equal ("Green Hours", read.getTitle (1));
				}
			}
			finally
			{
				// The variable still points here afterwards; the next test's constructor resets
				// it.
				Directory.Delete (root, true);
			}
		}

		[Fact]
		public void ReadReportsDownloadProgressAndStopsWhenAHandlerSaysSo ()
		{
			// Progress is expected in bytes of the entry file, so its size is the expected total.
			long size = new FileInfo (Stubs.Path ("freedb/jazz/06019002")).Length;
			var events = new List<string> ();
			bool carryOn = true;
			using (var freedb = Create ())
			{
				freedb.Callback += (sender, e) => {
					events.Add (e.Data.Type + " " + e.Data.CurrentBytes + "/" + e.Data.TotalBytes);
					e.Result = carryOn;
				};
				using (var read = freedb.Read ("06019002", "jazz"))
					Assert.Equal (2, read.TrackCount);
				// The whole file is reported in a single event whose current and total bytes both
				// equal its size.
				Assert.Equal (new[] { "ProgressDownload " + size + "/" + size }, events);
				// Clearing the cache forces a fresh download, so the handler runs again and its
				// false result cancels the read with REQUEST_FAILED.
				freedb.ClearCache ();
				carryOn = false;
				using (var read = freedb.Read ("06019002", "jazz"))
					Assert.Equal (Types.ERROR_TYPE.REQUEST_FAILED, PortalManager.LastErrorCode);
			}
		}
	}
}
