// Stand-in for the maker's native Peru library: the object header that libperu and libportal share.
// Every object is reference counted; a handle handed to the caller is one reference it owns.
#pragma once

extern "C" void PERU_CountReferences(int delta);

struct PeruObject
{
	int refs = 1;
	PeruObject() { PERU_CountReferences(1); }
	PeruObject(const PeruObject&) = delete;
	virtual ~PeruObject() { PERU_CountReferences(-refs); }
};

inline PeruObject* peruRetain(PeruObject* o)
{
	if (o)
	{
		o->refs++;
		PERU_CountReferences(1);
	}
	return o;
}

inline void peruRelease(PeruObject* o)
{
	if (!o)
		return;
	PERU_CountReferences(-1);
	if (--o->refs == 0)
		delete o;
}
