// Stand-in for the maker's native Peru library: the object header that libperu and libportal share.
// Every object is reference counted; a handle handed to the caller is one reference it owns.
#pragma once

extern "C" void PERU_CountObject(int delta);

struct PeruObject
{
	int refs = 1;
	PeruObject() { PERU_CountObject(1); }
	PeruObject(const PeruObject&) = delete;
	virtual ~PeruObject() { PERU_CountObject(-1); }
};

inline PeruObject* peruRetain(PeruObject* o)
{
	if (o)
		o->refs++;
	return o;
}

inline void peruRelease(PeruObject* o)
{
	if (o && --o->refs == 0)
		delete o;
}
