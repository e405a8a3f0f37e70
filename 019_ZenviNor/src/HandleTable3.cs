/*
 * Maps integer handles to IConfigurable objects in a Hashtable, in one of two modes fixed at
 * construction. With floorZero, adds made while the table holds at most 19 entries get a counter
 * handle with the sign bit set, and that handle is written back into the object. Later adds key by
 * the object's own level.
 */
using System;
using System.Collections;

internal sealed class HandleTable3
{
	private readonly bool floorZero;

	private readonly Hashtable entries = new Hashtable();

	private int nextHandle;

	internal IConfigurable this[int key] => (IConfigurable)entries[key];

	internal HandleTable3(bool floorZero)
	{
		this.floorZero = floorZero;
	}

	internal void Add(IConfigurable value)
	{
		int handle;
		if (floorZero)
		{
			if (entries.Count <= 19)
			{
				handle = nextHandle++;
				// For example, counter 0 gives 0x80000000 and counter 1 gives 0x80000001.
				handle |= int.MinValue;
				value.SetLevel(handle);
			}
			else
			{
				handle = value.GetLevel();
			}
		}
		else if (value == null)
		{
			handle = nextHandle++;
		}
		else
		{
			handle = FindFreeSlot();
		}
		entries[handle] = value;
	}

	internal void Remove(int value)
	{
		if (!floorZero)
		{
			entries[value] = null;
		}
		else if ((value & 0x80000000u) != 2147483648u)
		{
			entries.Remove(value);
		}
	}

	private int FindFreeSlot()
	{
		int index;
		for (index = 0; index < entries.Count; index++)
		{
			if (!entries.ContainsKey(index))
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-922785633));
			}
			if (entries[index] == null)
			{
				return index;
			}
		}
		throw new InvalidOperationException(ResourceStrings2.GetString(-922785667));
	}
}
