/*
 * Runs each feature of the Portal library once against a photo path given on the command line and
 * prints the results to the console. Each named portal comes from Open, which hooks a callback
 * that prints status and progress events. Every library result passes through Ok, which counts a
 * zero native instance or false as a failure and prints the manager's last error. Nested using
 * blocks dispose objects in reverse order of creation.
 */
using System;
using System.IO;
using Portal;

namespace Example
{
	/// <summary>
	/// Runs each feature of the library once and prints what it gets: Example.exe PHOTO
	/// </summary>
	class Program
	{
		static int Main (string[] args)
		{
			// Exactly one argument is required; anything else prints the usage line and exits with
			// 2, while later failures are only printed and still end with 0.
			if (args.Length != 1)
			{
				Console.Error.WriteLine ("usage: Example.exe PHOTO");
				return 2;
			}
			// Resolved once against the current directory and reused for both uploads.
			string photo = Path.GetFullPath (args[0]);

			// Creates and disposes each portal in turn just to print its name and URI.
			for (int i = 0; i < PortalManager.Count; i++)
				using (var portal = PortalManager.CreatePortal (i))
					Console.WriteLine ("Portal: {0} {1}", portal.Name, portal.URI);

			using (var freedb = (Portal.FreeDB.FreeDB) Open ("FreeDB"))
			using (var query = freedb.CreateQuery ())
			{
				// Each call's first argument equals the previous call's first plus second, for
				// example 13500 + 20250 = 33750.
				query.AddTrack (0, 13500, 150);
				query.AddTrack (13500, 20250, 150);
				query.AddTrack (33750, 11250, 150);
				using (var response = freedb.Query (query))
					if (Ok (response) && response.Count > 0)
					{
						for (int i = 0; i < response.Count; i++)
							using (var result = response.getResult (i))
								Console.WriteLine ("FreeDB match: {0}/{1} {2} / {3} ({4})", result.Genre, result.ID, result.Artist, result.AlbumName, result.Year);
						// The Count > 0 check guarantees that index 0 exists; only this first
						// match is read in full.
						using (var result = response.getResult (0))
						using (var read = freedb.Read (result))
							if (Ok (read))
								for (int i = 0; i < read.TrackCount; i++)
									Console.WriteLine ("  track {0}: {1} / {2}", i + 1, read.getArtist (i), read.getTitle (i));
					}
			}

			using (var facebook = (Portal.Facebook.Facebook) Open ("Facebook"))
			{
				facebook.SetParam (Types.Param.ParamOAuthClientID, "example-client");
				facebook.SetParam (Types.Param.ParamOAuthParamCallbackURL, "http://localhost/callback");
				if (Ok (facebook.Login (IntPtr.Zero)))
					using (var album = facebook.CreateAlbum ("Example album"))
					using (var uploaded = facebook.UploadPhoto (photo, "Sent by the example", album.Id))
					{
						if (Ok (uploaded))
							using (var thumbnail = uploaded.Thumbnail)
								Console.WriteLine ("Facebook photo: {0} \"{1}\", {2}x{3} {4}", uploaded.Id, uploaded.Name, thumbnail.GetWidth (), thumbnail.GetHeight (), thumbnail.GetMimeType ());
						PrintAlbums ("Facebook", facebook.GetAlbumList ());
						using (var posts = facebook.GetPosts ())
							for (int i = 0; Ok (posts) && i < posts.GetPostCount (); i++)
								using (var post = posts.GetPost (i))
									Console.WriteLine ("Facebook post: {0} \"{1}\" {2} {3}", post.TypePost, post.Message, post.LinkURI, post.CreationTime);
					}
			}

			using (var picasa = (Portal.Picasa.Picasa) Open ("Picasa"))
			{
				picasa.SetParam (Types.Param.ParamLoginUsername, "example-user");
				picasa.SetParam (Types.Param.ParamLoginPassword, "example-password");
				if (Ok (picasa.Login (IntPtr.Zero)))
					using (var album = picasa.CreateAlbum ("Example album", "Made by the example"))
					using (var uploaded = picasa.UploadPhoto (photo, "Example photo", "Sent by the example", album.Id))
					{
						if (Ok (uploaded))
							Console.WriteLine ("Picasa photo: {0} \"{1}\"", uploaded.Id, uploaded.Name);
						PrintAlbums ("Picasa", picasa.GetAlbumList ());
					}
			}
			return 0;
		}

		// A portal that prints each status and progress event it receives.
		static Portal.Portal Open (string name)
		{
			var portal = PortalManager.CreatePortalByName (name);
			portal.Callback += (sender, e) => {
				// StatusText events print their message; every other type prints byte counts and
				// speed.
				if (e.Data.Type == CallbackData.CallbackType.StatusText)
					Console.WriteLine ("  {0} status: {1}", name, e.Data.Message);
				else
					Console.WriteLine ("  {0} {1}: {2}/{3} bytes, {4} bytes/s", name, e.Data.Type, e.Data.CurrentBytes, e.Data.TotalBytes, e.Data.CurrentSpeed);
			};
			return portal;
		}

		static void PrintAlbums (string portal, AlbumList list)
		{
			// The list is disposed after enumeration, and each album is disposed right after it is
			// printed.
			using (list)
				foreach (Portal.Album album in list)
					using (album)
						Console.WriteLine ("{0} album: {1} \"{2}\" modified {3}", portal, album.Id, album.Name, album.ModifiedTime);
		}

		static bool Ok (Peru.BaseObject result)
		{
			// A zero native instance counts as a failure.
			return Ok (result.Instance != IntPtr.Zero);
		}

		// Prints the last error where a call failed.
		static bool Ok (bool done)
		{
			if (!done)
				Console.WriteLine ("  failed: {0}", PortalManager.LastErrorMessage);
			return done;
		}
	}
}
