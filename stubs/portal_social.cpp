// Stand-in for the maker's native portal.dll, Facebook and Picasa part, with a plain stand-in of both
// services: one in-memory account a kind, kept for the life of the process and shared by its portals.
#include "portal.h"
#include <algorithm>
#include <ctime>

struct Thumbnail : PeruObject
{
	std::string uri, mime = "application/octet-stream";
	int width = 0, height = 0;
};

struct Photo : PeruObject
{
	std::string id, name;
	long long created, modified;
	Thumbnail* thumbnail = new Thumbnail;
	~Photo() { peruRelease(thumbnail); }
};

struct Album : PeruObject
{
	std::string id, name, profile, description;
	long long created, modified;
	Refs<Photo> photos;
};

struct Post : PeruObject
{
	std::string id, message, type, name, picture, link, caption, description, icon;
	long long created, updated;
};

struct List : PeruObject
{
	Refs<PeruObject> items;
};

struct PostsResult : PeruObject
{
	Refs<Post> posts;	// the whole feed when asked for, newest first
	int shown;
	explicit PostsResult(const Refs<Post>& feed) : posts(feed), shown(std::min<int>(3, feed.size())) {}
};

struct Account
{
	Refs<Album> albums;
	Refs<Post> posts;	// newest first
};

static Account accounts[KIND_COUNT];
static int lastId = 0;

static bool signedIn(Portal* p)
{
	if (p && !p->loggedIn)
		fail(LOGIN_FAILED);
	return p && p->loggedIn;
}

// Width, height and MIME type from a PNG, GIF or JPEG image's own header.
static void readImageHeader(const std::string& d, Thumbnail& t)
{
	auto byte = [&](size_t i) { return i < d.size() ? (unsigned char) d[i] : 0u; };
	auto be16 = [&](size_t i) { return (int) (byte(i) << 8 | byte(i + 1)); };
	if (d.compare(0, 8, "\x89PNG\r\n\x1a\n") == 0)
	{
		t.mime = "image/png";
		t.width = be16(16) << 16 | be16(18);
		t.height = be16(20) << 16 | be16(22);
	}
	else if (d.compare(0, 4, "GIF8") == 0)
	{
		t.mime = "image/gif";
		t.width = byte(6) | byte(7) << 8;
		t.height = byte(8) | byte(9) << 8;
	}
	else if (byte(0) == 0xFF && byte(1) == 0xD8)
	{
		t.mime = "image/jpeg";
		for (size_t i = 2; i + 9 < d.size() && byte(i) == 0xFF; i += 2 + be16(i + 2))
		{
			unsigned marker = byte(i + 1);	// a start of frame: C0 to CF but C4, C8 and CC
			if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
			{
				t.height = be16(i + 5);
				t.width = be16(i + 7);
				break;
			}
		}
	}
}

static Album* createAlbum(Portal* p, const std::string& name, const std::string& profile, const std::string& description)
{
	if (!signedIn(p))
		return nullptr;
	auto album = new Album;
	album->id = std::to_string(++lastId);
	album->name = name;
	album->profile = profile;
	album->description = description;
	album->created = album->modified = time(nullptr);
	accounts[p->kind].albums.push_back((Album*) peruRetain(album));
	ok();
	return album;
}

static List* albumList(Portal* p, const std::string& profile)
{
	if (!signedIn(p))
		return nullptr;
	auto list = new List;
	for (Album* album : accounts[p->kind].albums)
		if (album->profile == profile)
			list->items.push_back(peruRetain(album));
	ok();
	return list;
}

// The uri is a local path or a file:// URI; on Facebook the upload is posted to the feed too.
static Photo* upload(Portal* p, const std::string& uri, const std::string& name, const std::string& albumId)
{
	if (!signedIn(p))
		return nullptr;
	Account& account = accounts[p->kind];
	auto album = std::find_if(account.albums.begin(), account.albums.end(), [&](Album* a) { return a->id == albumId; });
	std::string path = uri.rfind("file://", 0) == 0 ? uri.substr(7) : uri, data;
	Operation op(p);
	if (album == account.albums.end() || !readFile(path, data, &op, CALLBACK_UPLOAD))
	{
		fail(REQUEST_FAILED);
		return nullptr;
	}
	auto photo = new Photo;
	photo->id = std::to_string(++lastId);
	photo->name = name;
	photo->created = photo->modified = (*album)->modified = time(nullptr);
	photo->thumbnail->uri = uri;
	readImageHeader(data, *photo->thumbnail);
	(*album)->photos.push_back((Photo*) peruRetain(photo));
	if (p->kind == KIND_FACEBOOK)
	{
		auto post = new Post;
		post->id = photo->id;
		post->message = post->description = name;
		post->created = post->updated = photo->created;
		post->type = "photo";
		post->name = (*album)->name;
		post->picture = uri;
		post->link = p->uri() + "/" + photo->id;
		post->caption = path.substr(path.rfind('/') + 1);
		post->icon = p->uri() + "/icons/" + post->type + ".gif";
		account.posts.insert(account.posts.begin(), post);
	}
	ok();
	return photo;
}

static std::string profileOf(const char16_t* profileId)
{
	return profileId ? in(profileId) : "me";
}

// Facebook

EXPORT Album* PORTAL_Facebook_CreateAlbum(Portal* p, const char16_t* message, const char16_t* profileId)
{
	return createAlbum(p, in(message), profileOf(profileId), "");
}

EXPORT List* PORTAL_Facebook_GetAlbumList(Portal* p, const char16_t* profileId)
{
	return albumList(p, profileOf(profileId));
}

EXPORT Photo* PORTAL_Facebook_UploadPhoto(Portal* p, const char16_t* uri, const char16_t* message, const char16_t* albumId)
{
	return upload(p, in(uri), in(message), in(albumId));
}

EXPORT PostsResult* PORTAL_Facebook_getPosts(Portal* p)
{
	if (!signedIn(p))
		return nullptr;
	ok();
	return new PostsResult(accounts[p->kind].posts);
}

// Shows the next page of the feed; how many posts it added.
EXPORT int PORTAL_Facebook_GetPostsResult_fetchNextPage(PostsResult* r)
{
	if (!r)
		return 0;
	int added = std::min<int>(3, r->posts.size() - r->shown);
	r->shown += added;
	return added;
}

GET_VALUE(PORTAL_Facebook_GetPostsResult_getPostCount, PostsResult, int, shown)

EXPORT Post* PORTAL_Facebook_GetPostsResult_getPost(PostsResult* r, int index)
{
	return r && index < r->shown ? r->posts.take(index) : nullptr;
}

// Every post of this stand-in comes from the Facebook feed.
EXPORT int PORTAL_Facebook_FacebookPost_IsFacebookPost(Post* post)
{
	return post ? PORTAL_TRUE : PORTAL_FALSE;
}

GET_STRING(PORTAL_Facebook_FacebookPost_GetPictureURI, Post, picture)
GET_STRING(PORTAL_Facebook_FacebookPost_GetLinkURI, Post, link)
GET_STRING(PORTAL_Facebook_FacebookPost_GetCaption, Post, caption)
GET_STRING(PORTAL_Facebook_FacebookPost_GetName, Post, name)
GET_STRING(PORTAL_Facebook_FacebookPost_GetDescription, Post, description)
GET_STRING(PORTAL_Facebook_FacebookPost_GetIconURI, Post, icon)
GET_STRING(PORTAL_Facebook_FacebookPost_GetType, Post, type)

// Picasa

EXPORT Album* PORTAL_Picasa_CreateAlbum(Portal* p, const char16_t* title, const char16_t* description)
{
	return createAlbum(p, in(title), "", in(description));
}

EXPORT List* PORTAL_Picasa_GetAlbumList(Portal* p)
{
	return albumList(p, "");
}

EXPORT Photo* PORTAL_Picasa_UploadPhoto(Portal* p, const char16_t* uri, const char16_t* title,
	const char16_t* description, const char16_t* albumId)
{
	return upload(p, in(uri), in(title), in(albumId));
}

// Lists, albums, photos, thumbnails, posts

GET_VALUE(PORTAL_ListGetCount, List, int, items.size())

EXPORT PeruObject* PORTAL_ListGetAt(List* list, int index)
{
	return list ? list->items.take(index) : nullptr;
}

GET_STRING(PORTAL_AlbumGetId, Album, id)
GET_STRING(PORTAL_AlbumGetName, Album, name)
GET_VALUE(PORTAL_AlbumGetModifiedTime, Album, long long, modified)
GET_VALUE(PORTAL_AlbumGetCreatedTime, Album, long long, created)

GET_STRING(PORTAL_PhotoGetId, Photo, id)
GET_STRING(PORTAL_PhotoGetName, Photo, name)
GET_VALUE(PORTAL_PhotoGetModifiedTime, Photo, long long, modified)
GET_VALUE(PORTAL_PhotoGetCreatedTime, Photo, long long, created)

EXPORT Thumbnail* PORTAL_PhotoGetThumbnail(Photo* photo)
{
	return photo ? (Thumbnail*) peruRetain(photo->thumbnail) : nullptr;
}

GET_STRING(PORTAL_ThumbnailGetURI, Thumbnail, uri)
GET_VALUE(PORTAL_ThumbnailGetWidth, Thumbnail, int, width)
GET_VALUE(PORTAL_ThumbnailGetHeight, Thumbnail, int, height)
GET_STRING(PORTAL_ThumbnailGetMimeType, Thumbnail, mime)

GET_STRING(PORTAL_Post_GetId, Post, id)
GET_STRING(PORTAL_Post_GetMessage, Post, message)
GET_VALUE(PORTAL_Post_GetCreationTime, Post, long long, created)
GET_VALUE(PORTAL_Post_GetUpdateTime, Post, long long, updated)
