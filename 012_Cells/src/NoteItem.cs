/*
 * Holds one named property value together with its collection, owner, raw flag word and read-only
 * state. The runtime type of the value decides its kind, and that kind drives both text forms. The
 * raw flags pack a summary bit (bit 24) with an id in the remaining bits.
 */
using System;
using System.Data;

internal sealed class NoteItem
{
	[Tracked]
	private ItemCollection16 items;

	private ChunkKind owner;

	private int rawFlags;

	private string name;

	private object value;

	private bool readOnly;

	internal NoteItem(ItemCollection16 items, ChunkKind owner, int rawFlags, string name, object value, bool readOnly)
	{
		this.items = items;
		this.owner = owner;
		this.rawFlags = rawFlags;
		this.name = name;
		this.value = value;
		this.readOnly = readOnly;
	}

	public string GetName()
	{
		return name;
	}

	public object GetValue()
	{
		return value;
	}

	public void SetValue(object newValue)
	{
		// Rejects null so that a stored value always has a runtime type for GetItemType to
		// classify.
		if (newValue == null)
		{
			throw new System.ArgumentNullException(StringPool.Lookup(-188056884));
		}
		value = newValue;
	}

	public bool HasValue()
	{
		return FindValue() != null;
	}

	public string FindValue()
	{
		for (int index = 0; index < items.Count; index++)
		{
			NoteItem item = items.GetItem(index);
			// Only summary items count, and their id (flags without bit 24) must equal this item's
			// full raw flags. The first match wins.
			if (item.IsSummary())
			{
				if (item.GetItemId() == GetRawFlags())
				{
					return (string)item.GetValue();
				}
			}
		}
		return null;
	}

	public ItemKind5 GetItemType()
	{
		if (value is string)
		{
			return ItemKind5.String;
		}
		if (value is bool)
		{
			return ItemKind5.Boolean;
		}
		if (value is System.DateTime)
		{
			return ItemKind5.DateTime;
		}
		if (value is int || value is uint)
		{
			return ItemKind5.Number;
		}
		if (value is double)
		{
			return ItemKind5.Double;
		}
		if (value is byte[])
		{
			return ItemKind5.Blob;
		}
		return ItemKind5.String;
	}

	public bool IsReadOnly()
	{
		return readOnly;
	}

	internal int GetRawFlags()
	{
		return rawFlags;
	}

	internal int GetItemId()
	{
		// Clears bit 24, so raw flags 0x01000005 give id 5, and IsSummary returns true for them.
		return rawFlags & -16777217;
	}

	internal bool IsSummary()
	{
		return (rawFlags & 16777216) != 0;
	}

	internal ChunkKind GetOwner()
	{
		return owner;
	}

	public override string ToString()
	{
		switch (GetItemType())
		{
		default:
			return value.ToString();
		case ItemKind5.String:
			return (string)value;
		case ItemKind5.Number:
			return value.ToString();
		case ItemKind5.Double:
			return StringConverter.DoubleToInvariantText((double)value);
		case ItemKind5.Boolean:
			if (!(bool)value)
			{
				return StringPool.Lookup(-187809244);
			}
			return StringPool.Lookup(-187799618);
		case ItemKind5.DateTime:
			return ((System.DateTime)value).ToShortDateString();
		case ItemKind5.Blob:
			return value.ToString();
		}
	}

	/// <summary>
	/// Differs from ToString only in the pooled texts for booleans and in printing dates with their
	/// time rather than the short date form.
	/// </summary>
	internal string ToDisplayString()
	{
		switch (GetItemType())
		{
		default:
			return value.ToString();
		case ItemKind5.String:
			return (string)value;
		case ItemKind5.Number:
			return value.ToString();
		case ItemKind5.Double:
			return StringConverter.DoubleToInvariantText((double)value);
		case ItemKind5.Boolean:
			if (!(bool)value)
			{
				return StringPool.Lookup(-187751928);
			}
			return StringPool.Lookup(-187751908);
		case ItemKind5.DateTime:
			return ((System.DateTime)value).ToString();
		case ItemKind5.Blob:
			return value.ToString();
		}
	}

	public int GetInt32()
	{
		if (GetValue() is uint)
		{
			return (int)(uint)GetValue();
		}
		return (int)GetValue();
	}

	/// <summary>
	/// A uint is widened without sign, so 0xFFFFFFFF gives 4294967295 here but -1 from GetInt32.
	/// </summary>
	internal long GetInt64()
	{
		if (GetValue() is uint)
		{
			return (long)(ulong)(uint)GetValue();
		}
		return (int)GetValue();
	}

	public double GetDouble()
	{
		return (double)GetValue();
	}

	/// <summary>
	/// UTC values are converted to local time and other kinds pass through unchanged. A non-date
	/// value yields the current local time.
	/// </summary>
	public System.DateTime GetDateTime()
	{
		if (GetValue() is System.DateTime)
		{
			System.DateTime date = (System.DateTime)GetValue();
			if (date.Kind == System.DateTimeKind.Utc)
			{
				return date.ToLocalTime();
			}
			return date;
		}
		return System.DateTime.Now;
	}

	/// <summary>
	/// Returns a stored date unchanged, whatever its Kind. Without a date it yields the current UTC
	/// time.
	/// </summary>
	internal System.DateTime GetUtcDateTime()
	{
		if (GetValue() is System.DateTime)
		{
			return (System.DateTime)GetValue();
		}
		return System.DateTime.UtcNow;
	}

	internal void SetValue(System.DateTime date)
	{
		SetValue((object)date);
	}

	public bool GetBoolean()
	{
		return (bool)GetValue();
	}
}
