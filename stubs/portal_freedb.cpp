// Stand-in for the maker's native portal.dll, FreeDB part. The freedb server is replaced by a folder in
// the freedb database layout, DIR/genre/discid (xmcd text files), where DIR is $PORTAL_FREEDB_PATH.
#include "portal.h"
#include <algorithm>
#include <cstdio>
#include <cstdlib>
#include <dirent.h>
#include <vector>

struct Track
{
	long long start, length, pregap;
};

struct Query : PeruObject
{
	std::vector<Track> tracks;
};

struct QueryResult : PeruObject
{
	std::string genre, id, artist, album, year;
};

struct QueryResponse : PeruObject
{
	Refs<QueryResult> results;
};

struct ReadResponse : PeruObject
{
	std::vector<std::string> artists, titles;
	std::string year;
};

static std::string freedbPath()
{
	const char* path = getenv("PORTAL_FREEDB_PATH");
	return path ? path : "";
}

// The CDDB disc id of a track layout, in CD frames of 1/75 s.
static std::string discId(const std::vector<Track>& tracks)
{
	long long n = 0;
	for (auto& track : tracks)
		for (long long seconds = (track.start + track.pregap) / 75; seconds > 0; seconds /= 10)
			n += seconds % 10;
	const Track& first = tracks.front();
	const Track& last = tracks.back();
	long long t = (last.start + last.length + last.pregap) / 75 - (first.start + first.pregap) / 75;
	char id[32];
	snprintf(id, sizeof id, "%08llx", ((n % 255) << 24) | (t << 8) | (long long) tracks.size());
	return id;
}

// "Artist / Title": false, and artist untouched, where the text names no artist.
static bool splitTitle(const std::string& text, std::string& artist, std::string& title)
{
	size_t at = text.find(" / ");
	title = at == std::string::npos ? text : text.substr(at + 3);
	if (at != std::string::npos)
		artist = text.substr(0, at);
	return at != std::string::npos;
}

EXPORT Query* PORTAL_FreeDB_createQuery(Portal* p) { return p ? new Query : nullptr; }

EXPORT int PORTAL_FreeDB_Query_addTrack(Query* q, long long start, long long length, long long pregap)
{
	if (!q)
		return PORTAL_FALSE;
	q->tracks.push_back({ start, length, pregap });
	return PORTAL_TRUE;
}

// Every DIR/*/discid file is a match.
EXPORT QueryResponse* PORTAL_FreeDB_query(Portal* p, Query* q)
{
	if (!p || !q)
		return nullptr;
	std::string root = freedbPath();
	DIR* dir = q->tracks.empty() ? nullptr : opendir(root.c_str());
	if (!dir)
	{
		fail(REQUEST_FAILED);
		return nullptr;
	}
	std::vector<std::string> genres;
	while (dirent* entry = readdir(dir))
		if (entry->d_name[0] != '.')
			genres.push_back(entry->d_name);
	closedir(dir);
	std::sort(genres.begin(), genres.end());
	auto response = new QueryResponse;
	std::string id = discId(q->tracks), text;
	for (auto& genre : genres)
		if (readFile(root + "/" + genre + "/" + id, text))
		{
			auto keys = parseKeys(text);
			auto result = new QueryResult;
			result->genre = genre;
			result->id = id;
			result->year = keys["DYEAR"];
			if (!splitTitle(keys["DTITLE"], result->artist, result->album))
				result->artist = result->album;
			response->results.push_back(result);
		}
	ok();
	return response;
}

GET_VALUE(PORTAL_FreeDB_QueryResponse_getResultCount, QueryResponse, int, results.size())

EXPORT QueryResult* PORTAL_FreeDB_QueryResponse_getResult(QueryResponse* r, int index)
{
	return r ? r->results.take(index) : nullptr;
}

GET_STRING(PORTAL_FreeDB_QueryResult_getGenre, QueryResult, genre)
GET_STRING(PORTAL_FreeDB_QueryResult_getID, QueryResult, id)
GET_STRING(PORTAL_FreeDB_QueryResult_getArtist, QueryResult, artist)
GET_STRING(PORTAL_FreeDB_QueryResult_getAlbumName, QueryResult, album)
GET_STRING(PORTAL_FreeDB_QueryResult_getYear, QueryResult, year)

// Reads DIR/genre/id with download progress; the portal keeps each read until ClearCache.
EXPORT ReadResponse* PORTAL_FreeDB_read(Portal* p, const char16_t* id, const char16_t* genre)
{
	if (!p)
		return nullptr;
	std::string key = in(genre) + "/" + in(id), text;
	if (p->cache.count(key))
	{
		ok();
		return (ReadResponse*) peruRetain(p->cache[key]);
	}
	Operation op(p);
	if (!readFile(freedbPath() + "/" + key, text, &op, CALLBACK_DOWNLOAD))
	{
		fail(REQUEST_FAILED);
		return nullptr;
	}
	auto keys = parseKeys(text);
	auto response = new ReadResponse;
	std::string discArtist, album;
	if (!splitTitle(keys["DTITLE"], discArtist, album))
		discArtist = album;
	response->year = keys["DYEAR"];
	for (int i = 0; keys.count("TTITLE" + std::to_string(i)); i++)
	{
		std::string artist = discArtist, title;
		splitTitle(keys["TTITLE" + std::to_string(i)], artist, title);
		response->artists.push_back(artist);
		response->titles.push_back(title);
	}
	p->cache[key] = peruRetain(response);
	ok();
	return response;
}

GET_VALUE(PORTAL_FreeDB_ReadResponse_getTrackCount, ReadResponse, int, titles.size())
GET_STRING(PORTAL_FreeDB_ReadResponse_getYear, ReadResponse, year)

EXPORT char16_t* PORTAL_FreeDB_ReadResponse_getArtist(ReadResponse* r, int index)
{
	return r && index >= 0 && index < (int) r->artists.size() ? out(r->artists[index]) : nullptr;
}

EXPORT char16_t* PORTAL_FreeDB_ReadResponse_getTitle(ReadResponse* r, int index)
{
	return r && index >= 0 && index < (int) r->titles.size() ? out(r->titles[index]) : nullptr;
}
