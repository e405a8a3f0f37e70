/*
 * Holds ColorPresetEntry values in slots numbered 1 to 48; element 0 of the array is unused.
 * Reading a slot falls back to the nearest filled slot below it: with only slot 3 set, index 7
 * returns slot 3's entry and index 2 returns null. Indexes outside 1–48 throw ArgumentException.
 */
using System;
namespace ZenbeMex;

internal sealed class SlotArray
{
	private readonly ColorPresetEntry[] slots = new ColorPresetEntry[49];

	[System.Runtime.CompilerServices.IndexerName("Slot")]
	internal ColorPresetEntry this[int index]
	{
		get
		{
			ValidateIndex(index);
			ColorPresetEntry entry = null;
			for (int i = index; i >= 1 && entry == null; i--)
			{
				entry = slots[i];
			}
			return entry;
		}
		set
		{
			ValidateIndex(index);
			slots[index] = value;
		}
	}

	private static void ValidateIndex(int index)
	{
		if (index < 1 || index > 48)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076800609));
		}
	}
}
