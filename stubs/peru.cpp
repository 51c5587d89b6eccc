// Stand-in for the maker's native peru.dll, built as libperu.so: releases the objects of peru.h.
// PERU_GetReferenceCount tells how many references are held, so that tests see each released once.
#include "peru.h"

static int references = 0;

extern "C" void PERU_CountReferences(int delta) { references += delta; }
extern "C" int PERU_GetReferenceCount() { return references; }
extern "C" void PERU_ReleaseObject(PeruObject* o) { peruRelease(o); }
