/*
 * Holds a column's name, provider and value list, plus a flags byte where bit value 2 marks locked
 * and 8 marks hidden; each setter changes only its own bit.
 */
using System.Collections.Generic;

internal sealed class ColumnInfo6
{
	internal byte flags;

	internal string name;

	internal ProviderBase provider;

	internal List<string> values;

	internal bool IsLocked()
	{
		return (flags & 2) != 0;
	}

	internal void SetLocked(bool b)
	{
		if (b)
		{
			flags |= 2;
		}
		else
		{
			flags = (byte)(flags & 0xFD);
		}
	}

	internal bool IsHidden()
	{
		return (flags & 8) != 0;
	}

	internal void SetHidden(bool b)
	{
		if (b)
		{
			flags |= 8;
		}
		else
		{
			flags = (byte)(flags & 0xF7);
		}
	}
}
