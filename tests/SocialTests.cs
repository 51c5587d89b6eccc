/*
 * Exercises the Facebook and Picasa portals: the login requirement, albums kept per profile, photo
 * upload with thumbnail data and progress, the paged post feed, and the release of albums taken
 * from a list. Each test instance makes its own temporary folder and deletes it in Dispose. Image
 * writes files there that start with a chosen header and are zero-filled up to a given size; the
 * thumbnail sizes and MIME types asserted below come from those headers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Portal;
using Xunit;
using FacebookPortal = Portal.Facebook.Facebook;
using PicasaPortal = Portal.Picasa.Picasa;

namespace PortalTests
{
	public class SocialTests: IDisposable
	{
		// 320 x 240 PNG and 640 x 480 JPEG headers; the rest of each file is padding.
		static readonly byte[] PngHeader = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13,
			0x49, 0x48, 0x44, 0x52, 0, 0, 0x01, 0x40, 0, 0, 0, 0xF0, 8, 2, 0, 0, 0 };
		static readonly byte[] JpegHeader = { 0xFF, 0xD8, 0xFF, 0xE0, 0, 16, 0x4A, 0x46, 0x49, 0x46, 0, 1, 1, 0, 0, 1, 0, 1, 0, 0,
			0xFF, 0xC0, 0, 17, 8, 0x01, 0xE0, 0x02, 0x80, 3 };

		/// <summary>
		/// xUnit makes a new instance per test, so each test gets its own folder.
		/// </summary>
		readonly string folder = Path.Combine (Path.GetTempPath (), "portal-photos-" + Guid.NewGuid ());

		public SocialTests ()
		{
			Directory.CreateDirectory (folder);
		}

		public void Dispose ()
		{
			Directory.Delete (folder, true);
		}

		/// <summary>
		/// The header must fit in size bytes; Array.CopyTo throws ArgumentException when the target
		/// is shorter.
		/// </summary>
		string Image (string name, byte[] header, int size)
		{
			string path = Path.Combine (folder, name);
			var bytes = new byte[size];
			header.CopyTo (bytes, 0);
			File.WriteAllBytes (path, bytes);
			return path;
		}

		static FacebookPortal LoggedInFacebook ()
		{
			// Both parameters are needed for login, so asserting here makes a failed login show up
			// as such before any later step.
			var facebook = (FacebookPortal) PortalManager.CreatePortalByName ("Facebook");
			facebook.SetParam (Types.Param.ParamOAuthClientID, "client");
			facebook.SetParam (Types.Param.ParamOAuthParamCallbackURL, "http://localhost/done");
			Assert.True (facebook.Login (IntPtr.Zero));
			return facebook;
		}

		static List<string> AlbumIds (AlbumList list)
		{
			var ids = new List<string> ();
			// The list and every album taken from it are disposed here; only the ids leave.
			using (list)
				foreach (Portal.Album album in list)
					using (album)
						ids.Add (album.Id);
			return ids;
		}

		[Fact]
		public void FacebookNeedsLogin ()
		{
			// Without login, CreateAlbum fails with LOGIN_FAILED but still returns an object for
			// the using block.
			using (var facebook = (FacebookPortal) PortalManager.CreatePortalByName ("Facebook"))
			using (var album = facebook.CreateAlbum ("Holidays"))
				Assert.Equal (Types.ERROR_TYPE.LOGIN_FAILED, PortalManager.LastErrorCode);
		}

		[Fact]
		public void FacebookAlbumsBelongToTheirProfile ()
		{
			// A fresh profile name means that profile's list can hold only the album created
			// below.
			string friend = "friend-" + Guid.NewGuid ();
			using (var facebook = LoggedInFacebook ())
			using (var mine = facebook.CreateAlbum ("Holidays"))
			using (var theirs = facebook.CreateAlbum ("Birthday", friend))
			{
				Assert.Equal (new[] { theirs.Id }, AlbumIds (facebook.GetAlbumList (friend)));
				// With no profile the list is the user's own: it has "Holidays" but not the
				// friend's album. The index found in these ids is reused on a new list, which
				// relies on the order being the same on both calls.
				var ids = AlbumIds (facebook.GetAlbumList ());
				Assert.Contains (mine.Id, ids);
				Assert.DoesNotContain (theirs.Id, ids);
				using (var list = facebook.GetAlbumList ())
				using (var album = list.GetAlbum (ids.IndexOf (mine.Id)))
					Assert.Equal ("Holidays", album.Name);
			}
		}

		[Fact]
		public void FacebookUploadGivesPhotoWithThumbnailAndProgress ()
		{
			// The JPEG is 10000 bytes, large enough to be reported in several progress steps; the
			// PNG is only 100.
			string png = Image ("beach.png", PngHeader, 100), jpeg = Image ("sunset.jpg", JpegHeader, 10000);
			var progress = new List<string> ();
			using (var facebook = LoggedInFacebook ())
			using (var album = facebook.CreateAlbum ("Summer"))
			{
				facebook.Callback += (sender, e) => progress.Add (e.Data.Type + " " + e.Data.CurrentBytes + "/" + e.Data.TotalBytes);
				// The file is given as a plain path, and the thumbnail URI is that path exactly as
				// passed.
				using (var photo = facebook.UploadPhoto (jpeg, "Sunset", album.Id))
				using (var thumbnail = photo.Thumbnail)
				{
					Assert.Equal ("Sunset", photo.Name);
					Assert.Equal (new object[] { jpeg, 640, 480, "image/jpeg" },
						new object[] { thumbnail.GetURI (), thumbnail.GetWidth (), thumbnail.GetHeight (), thumbnail.GetMimeType () });
				}
				// Progress goes up in 4096-byte steps, and the last step is the file size: 10000
				// bytes gives 4096, 8192, then 10000.
				Assert.Equal (new[] { "ProgressUpload 4096/10000", "ProgressUpload 8192/10000", "ProgressUpload 10000/10000" }, progress);
				using (var photo = facebook.UploadPhoto ("file://" + png, "Beach", album.Id))
				using (var thumbnail = photo.Thumbnail)
				{
					Assert.Equal ("Beach", photo.Name);
					Assert.Equal (new object[] { 320, 240, "image/png" },
						new object[] { thumbnail.GetWidth (), thumbnail.GetHeight (), thumbnail.GetMimeType () });
					// The photo is created no earlier than its album, and the upload sets the
					// album's modified time to the photo's.
					Assert.True (photo.CreatedTime >= album.CreatedTime);
					Assert.Equal (photo.ModifiedTime, album.ModifiedTime);
				}
			}
		}

		[Fact]
		public void FacebookUploadFailsWhenStoppedOrWithoutAlbumOrFile ()
		{
			string png = Image ("beach.png", PngHeader, 100);
			using (var facebook = LoggedInFacebook ())
			using (var album = facebook.CreateAlbum ("Summer"))
			{
				// An unknown album id, a missing file and a handler returning false all end in
				// REQUEST_FAILED.
				using (var photo = facebook.UploadPhoto (png, "Beach", "no-such-album"))
					Assert.Equal (Types.ERROR_TYPE.REQUEST_FAILED, PortalManager.LastErrorCode);
				using (var photo = facebook.UploadPhoto (png + ".missing", "Beach", album.Id))
					Assert.Equal (Types.ERROR_TYPE.REQUEST_FAILED, PortalManager.LastErrorCode);
				facebook.Callback += (sender, e) => e.Result = false;
				using (var photo = facebook.UploadPhoto (png, "Beach", album.Id))
					Assert.Equal (Types.ERROR_TYPE.REQUEST_FAILED, PortalManager.LastErrorCode);
			}
		}

		[Fact]
		public void PostsComeNewestFirstThreeAPage ()
		{
			string png = Image ("beach.png", PngHeader, 100);
			using (var facebook = LoggedInFacebook ())
			using (var album = facebook.CreateAlbum ("Feed"))
			{
				// Each upload makes a post carrying its message, so "one", "two", "three" and
				// "four" are posted in that order.
				foreach (string message in new[] { "one", "two", "three" })
					facebook.UploadPhoto (png, message, album.Id).Dispose ();
				using (var photo = facebook.UploadPhoto (png, "four", album.Id))
				using (var posts = facebook.GetPosts ())
				{
					// A page holds three posts, newest first: index 0 is "four" and index 2 is
					// "two".
					Assert.Equal (3, posts.GetPostCount ());
					using (var post = posts.GetPost (0))
					{
						// The post mirrors the photo: its id and both times, type "photo", the
						// album's name as Name, the uploaded path as picture, a link from the base
						// address plus the photo id, the file name as caption and the message as
						// description.
						Assert.Equal (new object[] { photo.Id, "four", photo.CreatedTime, photo.CreatedTime, "photo", "Feed", png,
							"https://graph.facebook.com/" + photo.Id, "beach.png", "four", "https://graph.facebook.com/icons/photo.gif" },
							new object[] { post.Id, post.Message, post.CreationTime, post.UpdateTime, post.TypePost, post.Name, post.PictureURI,
							post.LinkURI, post.Caption, post.Description, post.IconURI });
						Assert.True (Portal.Facebook.Post.IsFacebookPost (post));
					}
					using (var post = posts.GetPost (2))
						Assert.Equal ("two", post.Message);
					// The next page is added after the loaded posts, so "one" lands at index 3;
					// one more page of up to three posts gives a count from 4 to 3 + 3 = 6.
					posts.FetchNextPage ();
					Assert.InRange (posts.GetPostCount (), 4, 6);
					using (var post = posts.GetPost (3))
						Assert.Equal ("one", post.Message);
				}
			}
		}

		[Fact]
		public void PicasaAlbumTakesUploadedPhoto ()
		{
			string jpeg = Image ("sunset.jpg", JpegHeader, 100);
			using (var picasa = (PicasaPortal) PortalManager.CreatePortalByName ("Picasa"))
			{
				picasa.SetParam (Types.Param.ParamLoginUsername, "user");
				picasa.SetParam (Types.Param.ParamLoginPassword, "secret");
				Assert.True (picasa.Login (IntPtr.Zero));
				using (var album = picasa.CreateAlbum ("Trips", "Where we went"))
				using (var photo = picasa.UploadPhoto (jpeg, "Sunset", "Evening sky", album.Id))
				{
					Assert.Equal ("Sunset", photo.Name);
					// The new album shows up in the user's album list.
					Assert.Contains (album.Id, AlbumIds (picasa.GetAlbumList ()));
					Assert.Equal ("Trips", album.Name);
				}
			}
		}

		[Fact]
		public void AlbumsFromAListAreReleasedOnce ()
		{
			using (var facebook = LoggedInFacebook ())
			{
				// The album created first makes sure GetAlbum(0) has something to return; the
				// count is sampled after it is disposed, so only references taken below are
				// measured.
				facebook.CreateAlbum ("Kept").Dispose ();
				int live = Stubs.PERU_GetReferenceCount ();
				using (var list = facebook.GetAlbumList ())
				{
					// The first album is taken four ways: from GetAlbum and disposed at once, as a
					// base Album built on the raw item from GetItemAt, as a Facebook Album
					// wrapping GetAlbum's result, and from GetAlbum again.
					list.GetAlbum (0).Dispose ();
					using (var item = list.GetItemAt (0))
					using (var borrowed = new Portal.Album (item))
						Assert.NotNull (borrowed.Name);
					using (var album = new Portal.Facebook.Album (list.GetAlbum (0)))
						Assert.NotNull (album.Name);
					using (var album = list.GetAlbum (0))
						Assert.NotNull (album.Name);
				}
				// A count equal to the sample shows the references taken and released above
				// balance out.
				Assert.Equal (live, Stubs.PERU_GetReferenceCount ());
			}
		}
	}
}
