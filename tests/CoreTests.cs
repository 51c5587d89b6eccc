/*
 * Exercises the portal factory and what every portal shares: creation by index, name or URI, the
 * manager's last-error state and its message language, parameter storage, login preconditions with
 * status callbacks, and the lifetime of a file system object. Each test reads
 * PortalManager.LastErrorCode straight after the call it checks, because that static value is
 * replaced by later calls.
 */
using System;
using System.Collections.Generic;
using Portal;
using Xunit;

namespace PortalTests
{
	public class CoreTests
	{
		[Theory]
		[InlineData (0, "FreeDB", "http://freedb.freedb.org/~cddb/cddb.cgi", typeof (Portal.FreeDB.FreeDB))]
		[InlineData (1, "Facebook", "https://graph.facebook.com", typeof (Portal.Facebook.Facebook))]
		[InlineData (2, "Picasa", "https://picasaweb.google.com/data/feed/api", typeof (Portal.Picasa.Picasa))]
		public void EachKindComesByIndexNameAndUri (int index, string name, string uri, Type kind)
		{
			// Three portal kinds exist, so indexes 0 to 2 cover every one of them, matching the
			// three InlineData rows.
			Assert.Equal (3, PortalManager.Count);
			// The same kind is reached three ways: the name is upper-cased to show lookup ignores
			// case, and "/albums" is appended to show that an address below the portal's base URI
			// still resolves to it.
			using (var byIndex = PortalManager.CreatePortal (index))
			using (var byName = PortalManager.CreatePortalByName (name.ToUpperInvariant ()))
			using (var byUri = PortalManager.CreatePortalByURI (uri + "/albums"))
				foreach (var portal in new[] { byIndex, byName, byUri })
				{
					Assert.IsType (kind, portal);
					Assert.Equal (name, portal.Name);
					// Whichever way the portal was made, URI is its base address without the
					// appended path.
					Assert.Equal (new Uri (uri), portal.URI);
				}
			// After three successful creations no error is left.
			Assert.Equal (Types.ERROR_TYPE.PORTAL_NOERROR, PortalManager.LastErrorCode);
		}

		[Fact]
		public void UnknownPortalFailsAndItsMessageFollowsTheLanguage ()
		{
			// An unknown name still yields a wrapper, with a zero handle, so the using block
			// disposes it like any other.
			using (var portal = PortalManager.CreatePortalByName ("Flickr"))
				Assert.Equal (IntPtr.Zero, portal.Instance);
			Assert.Equal (Types.ERROR_TYPE.CREATING_PORTAL, PortalManager.LastErrorCode);
			// The error type is the enum member's name as text, and the message is English before
			// any language is loaded.
			Assert.Equal ("CREATING_PORTAL", PortalManager.LastErrorType);
			Assert.Equal ("The portal could not be created", PortalManager.LastErrorMessage);

			// A missing folder is refused; the lang folder is accepted.
			Assert.False (PortalManager.SetLanguagePath (Stubs.Path ("no-such-folder")));
			Assert.True (PortalManager.SetLanguagePath (Stubs.Path ("lang")));
			// "xx" has no language file there, so it fails and the message stays English; "de"
			// succeeds and the stored last error is then read back in German.
			Assert.False (PortalManager.SetLanguage ("xx"));
			Assert.Equal ("The portal could not be created", PortalManager.LastErrorMessage);
			Assert.True (PortalManager.SetLanguage ("de"));
			Assert.Equal ("Das Portal konnte nicht erstellt werden", PortalManager.LastErrorMessage);
		}

		[Fact]
		public void ParamsAreStoredForKnownIdsOnly ()
		{
			using (var portal = PortalManager.CreatePortal (1))
			{
				// Nothing is stored yet, so the caller's default comes back.
				Assert.Equal ("none", portal.GetParam (Types.Param.ParamOAuthClientID, "none"));
				Assert.True (portal.SetParam (Types.Param.ParamOAuthClientID, "client"));
				Assert.Equal ("client", portal.GetParam (Types.Param.ParamOAuthClientID, "none"));
				// Id 2 is not a known parameter: setting it fails and nothing is stored, so the
				// default is returned again.
				Assert.False (portal.SetParam ((Types.Param) 2, "value"));
				Assert.Equal ("none", portal.GetParam ((Types.Param) 2, "none"));
			}
		}

		[Fact]
		public void FacebookLoginNeedsClientIdAndCallbackUrlAndSaysItsStatus ()
		{
			using (var facebook = PortalManager.CreatePortalByName ("Facebook"))
			{
				var messages = new List<string> ();
				// Login raises Callback with the portal as sender and status text only; collecting
				// the messages shows how many were sent.
				facebook.Callback += (sender, e) => {
					Assert.Same (facebook, sender);
					Assert.Equal (CallbackData.CallbackType.StatusText, e.Data.Type);
					messages.Add (e.Data.Message);
				};
				// Preconditions are checked in order: no client id gives the missing developer key
				// error, then no callback URL gives its own error; the two failed attempts send no
				// status message, as the final list holds one entry.
				Assert.False (facebook.Login (IntPtr.Zero));
				Assert.Equal (Types.ERROR_TYPE.OAUTH_DEVELOPERKEY_MISSING, PortalManager.LastErrorCode);
				facebook.SetParam (Types.Param.ParamOAuthClientID, "client");
				Assert.False (facebook.Login (IntPtr.Zero));
				Assert.Equal (Types.ERROR_TYPE.OAUTH_CALLBACK_URL_MISSING, PortalManager.LastErrorCode);
				facebook.SetParam (Types.Param.ParamOAuthParamCallbackURL, "http://localhost/done");
				Assert.True (facebook.Login (IntPtr.Zero));
				Assert.Equal (Types.ERROR_TYPE.PORTAL_NOERROR, PortalManager.LastErrorCode);
				Assert.Equal (new[] { "Logging in to Facebook" }, messages);
			}
		}

		[Fact]
		public void PicasaLoginNeedsPasswordAndStopsWhenAHandlerSaysSo ()
		{
			using (var picasa = PortalManager.CreatePortalByName ("Picasa"))
			{
				// A username without a password makes Picasa login fail with LOGIN_FAILED.
				picasa.SetParam (Types.Param.ParamLoginUsername, "user");
				Assert.False (picasa.Login (IntPtr.Zero));
				Assert.Equal (Types.ERROR_TYPE.LOGIN_FAILED, PortalManager.LastErrorCode);
				picasa.SetParam (Types.Param.ParamLoginPassword, "secret");
				// With both credentials set, a handler setting e.Result to false still stops the
				// login, reported with the same LOGIN_FAILED code.
				picasa.Callback += (sender, e) => e.Result = false;
				Assert.False (picasa.Login (IntPtr.Zero));
				Assert.Equal (Types.ERROR_TYPE.LOGIN_FAILED, PortalManager.LastErrorCode);
			}
		}

		[Fact]
		public void FileSystemIsANativeObjectOfItsOwn ()
		{
			using (var portal = PortalManager.CreatePortal (0))
			{
				// The reference count is sampled after the portal exists, so only the file
				// system's own reference is measured.
				int live = Stubs.PERU_GetReferenceCount ();
				using (var fileSystem = portal.CreateFileSystem ())
				{
					Assert.NotEqual (IntPtr.Zero, fileSystem.Instance);
					Assert.NotEqual (portal.Instance, fileSystem.Instance);
				}
				// Disposing the file system brings the count back to the sample and leaves the
				// portal usable.
				Assert.Equal (live, Stubs.PERU_GetReferenceCount ());
				Assert.Equal ("FreeDB", portal.Name);
			}
		}
	}
}
