/*
 * Adds Facebook fields to a post wrapper: picture, link and icon URIs, caption, name, description
 * and a type string, each fetched from portal.dll on every access. IsFacebookPost tests a handle.
 * The copy constructor rewraps a generic post without checking it.
 */
using System;
using System.Runtime.InteropServices;
using Peru;

namespace Portal.Facebook
{
	public class Post: global::Portal.Post
	{
		const string DllName = "portal.dll";
		
		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern int PORTAL_Facebook_FacebookPost_IsFacebookPost (
		                                                                         IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_Facebook_FacebookPost_GetPictureURI (
		                                                                           IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_Facebook_FacebookPost_GetLinkURI (
		                                                                        IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_Facebook_FacebookPost_GetCaption (
		                                                                        IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_Facebook_FacebookPost_GetName (
		                                                                     IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_Facebook_FacebookPost_GetDescription (
		                                                                            IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_Facebook_FacebookPost_GetIconURI (
		                                                                        IntPtr instance);

		[DllImport (DllName, CallingConvention = CallingConvention.StdCall)]
		protected static extern IntPtr PORTAL_Facebook_FacebookPost_GetType (
		                                                              IntPtr instance);
		
		/// <summary>
		/// Builds a second wrapper on the same native pointer and clears OwnsInstance on the
		/// passed-in post. The new wrapper keeps whatever flag the base constructor set.
		/// </summary>
		public Post(global::Portal.Post post) : base (post.Instance)
		{
			post.OwnsInstance = false;
		}
		
		public Post(IntPtr _Instance) : base (_Instance)
		{
		}

		/// <summary>
		/// The parameter is this Facebook Post type, not the base Post. A native result equal to
		/// Types.PORTAL_TRUE gives true, and any other value gives false.
		/// </summary>
		public static bool IsFacebookPost (Post post)
		{
			return PORTAL_Facebook_FacebookPost_IsFacebookPost (post.Instance) == Types.PORTAL_TRUE;
		}

		public string Name
		{
			get
			{
				return Utils.getStringFromIntPtr (PORTAL_Facebook_FacebookPost_GetName (Instance));
			}
		}
		
		/// <summary>
		/// The URI properties return whatever string the library reports, with no parsing into
		/// System.Uri here.
		/// </summary>
		public string PictureURI
		{
			get
			{
				return Utils.getStringFromIntPtr (PORTAL_Facebook_FacebookPost_GetPictureURI (Instance));
			}
		}

		public string LinkURI
		{
			get
			{
				return Utils.getStringFromIntPtr (PORTAL_Facebook_FacebookPost_GetLinkURI (Instance));
			}
		}
		
		public string Caption
		{
			get
			{
				return Utils.getStringFromIntPtr (PORTAL_Facebook_FacebookPost_GetCaption (Instance));
			}
		}


		public string Description
		{
			get
			{
				return Utils.getStringFromIntPtr (PORTAL_Facebook_FacebookPost_GetDescription (Instance));
			}
		}

		public string IconURI
		{
			get
			{
				return Utils.getStringFromIntPtr (PORTAL_Facebook_FacebookPost_GetIconURI (Instance));
			}
		}

		public string TypePost
		{
			get
			{
				// Reads the native GetType export, which returns the post type as a string; the
				// property name keeps it apart from object.GetType().
				return Utils.getStringFromIntPtr (PORTAL_Facebook_FacebookPost_GetType (Instance));
			}
		}
		}
}
