/*
 * Gives a bare managed wrapper over a native list item handle, adding nothing to Peru.BaseObject
 * beyond construction.
 */
using System;

namespace Portal
{
public class ListItem: Peru.BaseObject
{
	public ListItem(IntPtr _instance)
		:base(_instance)
	{}
}
}
