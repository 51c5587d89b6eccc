// Stand-in for the maker's native portal.dll, built as libportal.so: the core (catalogue, errors,
// language, settings, login, callbacks, strings). The services are in portal_*.cpp.
#include "portal.h"
#include <codecvt>
#include <cstdlib>
#include <cstring>
#include <fstream>
#include <locale>
#include <sstream>
#include <sys/stat.h>

#pragma GCC diagnostic ignored "-Wdeprecated-declarations"
static std::wstring_convert<std::codecvt_utf8_utf16<char16_t>, char16_t> utf;

std::string in(const char16_t* s)
{
	return s ? utf.to_bytes(s) : std::string();
}

char16_t* out(const std::string& s)
{
	std::u16string u = utf.from_bytes(s);
	size_t size = (u.size() + 1) * sizeof(char16_t);
	return (char16_t*) memcpy(malloc(size), u.c_str(), size);
}

bool readFile(const std::string& path, std::string& data, Operation* op, int type)
{
	std::ifstream file(path, std::ios::binary | std::ios::ate);
	if (!file)
		return false;
	long long total = file.tellg();
	file.seekg(0);
	data.clear();
	char chunk[4096];
	while (file.read(chunk, sizeof chunk) || file.gcount() > 0)
	{
		data.append(chunk, file.gcount());
		if (op && op->stopped(type, path, total, data.size()))
			return false;
	}
	return true;
}

std::map<std::string, std::string> parseKeys(const std::string& text)
{
	std::map<std::string, std::string> keys;
	std::istringstream lines(text);
	for (std::string line; std::getline(lines, line);)
	{
		if (!line.empty() && line.back() == '\r')
			line.pop_back();
		size_t eq = line.find('=');
		if (!line.empty() && line[0] != '#' && eq != std::string::npos)
			keys[line.substr(0, eq)] += line.substr(eq + 1);
	}
	return keys;
}

EXPORT void PORTAL_ReleaseString(char16_t* s) { free(s); }

// Errors and language

static const char* const errorNames[] = { "PORTAL_NOERROR", "INTERNAL", "CREATING_PORTAL", "LOGIN_FAILED",
	"OAUTH_DEVELOPERKEY_MISSING", "OAUTH_CALLBACK_URL_MISSING", "OAUTH_REQUEST_FAILED",
	"OAUTH_AUTHORIZE_FAILED", "REQUEST_FAILED" };
static const char* const englishMessages[] = { "No error", "Internal error", "The portal could not be created",
	"Login failed", "The OAuth developer key is missing", "The OAuth callback URL is missing",
	"The OAuth request failed", "The OAuth authorization failed", "The request failed" };
static std::map<std::string, std::string> languageMessages;
static std::string languagePath;
static int lastError = PORTAL_NOERROR;

int fail(int code)
{
	lastError = code;
	return PORTAL_FALSE;
}

int ok()
{
	lastError = PORTAL_NOERROR;
	return PORTAL_TRUE;
}

EXPORT int PORTAL_GetLastErrorCode() { return lastError; }
EXPORT char16_t* PORTAL_GetLastErrorType() { return out(errorNames[lastError]); }

EXPORT char16_t* PORTAL_GetLastErrorMessage()
{
	auto translated = languageMessages.find(errorNames[lastError]);
	return out(translated != languageMessages.end() ? translated->second : englishMessages[lastError]);
}

EXPORT int PORTAL_SetLanguagePath(const char16_t* path)
{
	struct stat st;
	if (stat(in(path).c_str(), &st) != 0 || !S_ISDIR(st.st_mode))
		return PORTAL_FALSE;
	languagePath = in(path);
	return PORTAL_TRUE;
}

// Loads dir/id.lng, whose CODE_NAME=message lines replace the English messages.
EXPORT int PORTAL_SetLanguage(const char16_t* id)
{
	std::string text;
	if (languagePath.empty() || !readFile(languagePath + "/" + in(id) + ".lng", text))
		return PORTAL_FALSE;
	languageMessages = parseKeys(text);
	return PORTAL_TRUE;
}

// Catalogue

EXPORT int PORTAL_Init() { return ok(); }
EXPORT int PORTAL_GetPortalCount() { return KIND_COUNT; }

EXPORT Portal* PORTAL_CreatePortal(int index)
{
	if (index < 0 || index >= KIND_COUNT)
	{
		fail(CREATING_PORTAL);
		return nullptr;
	}
	ok();
	return new Portal(index);
}

EXPORT Portal* PORTAL_CreatePortalByName(const char16_t* name)
{
	for (int kind = 0; kind < KIND_COUNT; kind++)
		if (strcasecmp(in(name).c_str(), portalNames[kind]) == 0)
			return PORTAL_CreatePortal(kind);
	return PORTAL_CreatePortal(-1);
}

EXPORT Portal* PORTAL_CreatePortalByURI(const char16_t* uri)
{
	for (int kind = 0; kind < KIND_COUNT; kind++)
		if (in(uri).rfind(portalURIs[kind], 0) == 0)
			return PORTAL_CreatePortal(kind);
	return PORTAL_CreatePortal(-1);
}

GET_VALUE(PORTAL_FreeDB_isFreeDBPortal, Portal, int, kind == KIND_FREEDB)
GET_VALUE(PORTAL_Facebook_isFacebookPortal, Portal, int, kind == KIND_FACEBOOK)
GET_VALUE(PORTAL_Picasa_isPicasaPortal, Portal, int, kind == KIND_PICASA)
GET_STRING(PORTAL_PortalGetName, Portal, name())
GET_STRING(PORTAL_PortalGetURI, Portal, uri())

// Settings, cache, callback, login

EXPORT int PORTAL_PortalSetParam(Portal* p, int id, const char16_t* value)
{
	switch (id)
	{
	case ParamLoginUsername: case ParamLoginPassword: case ParamOAuthClientID: case ParamOAuthClientSecret:
	case ParamOAuthParamCallbackURL: case ParamOAuthParamScope: case ParamFeatureFileSystemConnect:
		if (!p)
			return PORTAL_FALSE;
		p->params[id] = in(value);
		return PORTAL_TRUE;
	}
	return PORTAL_FALSE;
}

EXPORT char16_t* PORTAL_PortalGetParam(Portal* p, int id, const char16_t* defaultValue)
{
	if (p && p->params.count(id))
		return out(p->params[id]);
	return defaultValue ? out(in(defaultValue)) : nullptr;
}

EXPORT int PORTAL_PortalClearCache(Portal* p)
{
	if (!p)
		return PORTAL_FALSE;
	p->clearCache();
	return PORTAL_TRUE;
}

// A file system over a portal: an object of its own that holds one reference to the portal.
struct FileSystem : PeruObject
{
	Portal* portal;
	explicit FileSystem(Portal* p) : portal((Portal*) peruRetain(p)) {}
	~FileSystem() { peruRelease(portal); }
};

EXPORT FileSystem* PORTAL_PortalCreateFileSystem(Portal* p) { return p ? new FileSystem(p) : nullptr; }

EXPORT int PORTAL_PortalSetCallback(Portal* p, PortalCallback callback, void* userData)
{
	if (!p)
		return PORTAL_FALSE;
	p->callback = callback;
	p->userData = callback ? userData : nullptr;
	return PORTAL_TRUE;
}

// A plain stand-in of the sign-in: it accepts what is complete. FreeDB needs none.
EXPORT int PORTAL_PortalLogin(Portal* p, void* parentWindow)
{
	if (!p)
		return PORTAL_FALSE;
	if (p->kind == KIND_FACEBOOK && p->param(ParamOAuthClientID).empty())
		return fail(OAUTH_DEVELOPERKEY_MISSING);
	if (p->kind == KIND_FACEBOOK && p->param(ParamOAuthParamCallbackURL).empty())
		return fail(OAUTH_CALLBACK_URL_MISSING);
	if (p->kind == KIND_PICASA && (p->param(ParamLoginUsername).empty() || p->param(ParamLoginPassword).empty()))
		return fail(LOGIN_FAILED);
	if (p->kind != KIND_FREEDB && Operation(p).stopped(CALLBACK_STATUS, "Logging in to " + p->name()))
		return fail(LOGIN_FAILED);
	p->loggedIn = true;
	return ok();
}

GET_VALUE(PORTAL_CallbackDataGetType, CallbackData, int, type)
GET_STRING(PORTAL_CallbackDataGetMessage, CallbackData, message)
GET_VALUE(PORTAL_CallbackDataGetTotalBytes, CallbackData, long long, total)
GET_VALUE(PORTAL_CallbackDataGetCurrentBytes, CallbackData, long long, current)
GET_VALUE(PORTAL_CallbackDataGetCurrentSpeed, CallbackData, long long, speed)
