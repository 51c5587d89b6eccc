// Stand-in for the maker's native portal.dll, built as libportal.so from stubs/portal*.cpp:
// what its parts (core, FreeDB, Facebook and Picasa) share. No part of the library itself.
#pragma once
#include "peru.h"
#include <chrono>
#include <map>
#include <string>
#include <vector>

#define EXPORT extern "C"
// Getters for the many exports that read one field; a null handle gives 0 or null.
#define GET_STRING(name, T, expr) EXPORT char16_t* name(T* o) { return o ? out(o->expr) : nullptr; }
#define GET_VALUE(name, T, type, expr) EXPORT type name(T* o) { return o ? (type) o->expr : 0; }

enum { PORTAL_FALSE, PORTAL_TRUE };
enum { PORTAL_NOERROR, INTERNAL, CREATING_PORTAL, LOGIN_FAILED, OAUTH_DEVELOPERKEY_MISSING,
	OAUTH_CALLBACK_URL_MISSING, OAUTH_REQUEST_FAILED, OAUTH_AUTHORIZE_FAILED, REQUEST_FAILED };
enum { ParamLoginUsername = 0, ParamLoginPassword = 1, ParamOAuthClientID = 100, ParamOAuthClientSecret = 101,
	ParamOAuthParamCallbackURL = 102, ParamOAuthParamScope = 103, ParamFeatureFileSystemConnect = 10000 };
enum { KIND_FREEDB, KIND_FACEBOOK, KIND_PICASA, KIND_COUNT };
enum { CALLBACK_STATUS, CALLBACK_DOWNLOAD, CALLBACK_UPLOAD };

inline const char* const portalNames[KIND_COUNT] = { "FreeDB", "Facebook", "Picasa" };
inline const char* const portalURIs[KIND_COUNT] = { "http://freedb.freedb.org/~cddb/cddb.cgi",
	"https://graph.facebook.com", "https://picasaweb.google.com/data/feed/api" };

typedef int (*PortalCallback)(void* userData, void* data);

std::string in(const char16_t* s);		// UTF-16 from the caller to UTF-8
char16_t* out(const std::string& s);	// a fresh UTF-16 copy that PORTAL_ReleaseString frees
int fail(int code);						// sets the last error; PORTAL_FALSE
int ok();								// resets the last error; PORTAL_TRUE
struct Operation;
// Reads a whole file in chunks; with an operation, reports progress of the given type after each one.
// False when the file can't be read or the callback stops the operation.
bool readFile(const std::string& path, std::string& data, Operation* op = nullptr, int type = CALLBACK_STATUS);
// KEY=value lines, as in xmcd entries and language files: # starts a comment, and a key that repeats
// continues its value.
std::map<std::string, std::string> parseKeys(const std::string& text);

// A vector that holds one reference to each of its objects; take(i) gives the caller one more.
template <class T> struct Refs : std::vector<T*>
{
	Refs() = default;
	Refs(const Refs& other) : std::vector<T*>(other) { for (T* o : *this) peruRetain(o); }
	Refs& operator=(const Refs&) = delete;
	~Refs() { for (T* o : *this) peruRelease(o); }
	T* take(int i) const { return i >= 0 && i < (int) this->size() ? (T*) peruRetain((*this)[i]) : nullptr; }
};

struct Portal : PeruObject
{
	int kind;
	std::map<int, std::string> params;
	PortalCallback callback = nullptr;
	void* userData = nullptr;
	bool loggedIn = false;
	std::map<std::string, PeruObject*> cache;	// FreeDB reads by "genre/id"

	explicit Portal(int k) : kind(k) {}
	~Portal() { clearCache(); }
	std::string name() const { return portalNames[kind]; }
	std::string uri() const { return portalURIs[kind]; }
	std::string param(int id) { return params.count(id) ? params[id] : std::string(); }
	void clearCache()
	{
		for (auto& entry : cache)
			peruRelease(entry.second);
		cache.clear();
	}
};

struct CallbackData : PeruObject
{
	int type;
	std::string message;
	long long total, current, speed;
};

// One running operation: reports to the portal's callback, with the speed since its start.
struct Operation
{
	Portal* portal;
	std::chrono::steady_clock::time_point start = std::chrono::steady_clock::now();

	explicit Operation(Portal* p) : portal(p) {}
	// True when the callback asks to stop.
	bool stopped(int type, const std::string& message, long long total = 0, long long current = 0)
	{
		if (!portal->callback)
			return false;
		long long us = std::chrono::duration_cast<std::chrono::microseconds>(
			std::chrono::steady_clock::now() - start).count();
		CallbackData data;
		data.type = type;
		data.message = message;
		data.total = total;
		data.current = current;
		data.speed = current * 1000000 / (us > 0 ? us : 1);
		return portal->callback(portal->userData, &data) == PORTAL_TRUE;
	}
};
