// Stand-in for the maker's native peru.dll, built as libperu.so: releases the objects of peru.h.
// PERU_GetObjectCount tells how many objects are alive, so that tests can see each is released once.
#include "peru.h"

static int liveObjects = 0;

extern "C" void PERU_CountObject(int delta) { liveObjects += delta; }
extern "C" int PERU_GetObjectCount() { return liveObjects; }
extern "C" void PERU_ReleaseObject(PeruObject* o) { peruRelease(o); }
