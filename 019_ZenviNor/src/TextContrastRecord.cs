/*
 * EMF+ text-contrast record that keeps its contrast in the low 12 bits of the record flags and
 * reports no payload size.
 */
using System;

internal sealed class TextContrastRecord : RecordBase5
{
	internal TextContrastRecord()
	{
		SetTag(EmfPlusRecordType.EmfPlusSetTextContrast);
	}

	internal short GetContrast()
	{
		return (short)(Flags() & 0xFFF);
	}

	internal void SetContrast(short value)
	{
		// Values above 2200 throw ArgumentOutOfRangeException before the flags are touched.
		if (value > 2200)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922808672));
		}
		// The low 12 bits are cleared first so the new value replaces the old one instead of being
		// ORed into it.
		SetFlags((short)(Flags() & -4096));
		SetFlags((short)(Flags() | value));
	}

	internal override int GetSize()
	{
		return 0;
	}

	public override string ToString()
	{
		string value = ResourceStrings2.GetString(-922808651);
		return string.Format(value, (object)base.ToString(), (object)GetContrast());
	}
}
