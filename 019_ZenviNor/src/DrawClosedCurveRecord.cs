/*
 * Models an EmfPlusDrawClosedCurve record with a scale, a level and an array of child records,
 * plus two flag bits and a byte reached through inherited helpers. Equality and hashing use scale,
 * level and items, and ComputeSize gives eight plus each item's GetKind value.
 */
using System;
using System.Text;

internal sealed class DrawClosedCurveRecord : ObjectBase2
{
	private float scale;

	private int level;

	private RecordBase2[] items;

	internal DrawClosedCurveRecord()
	{
		// Sets the record type at construction, so inherited code sees the right kind from the
		// start.
		ajyi(EmfPlusRecordType.EmfPlusDrawClosedCurve);
	}

	internal byte ReadByte()
	{
		return ajys();
	}

	internal void WriteByte(byte value)
	{
		ajyu(value);
	}

	internal bool IsVisible()
	{
		// Bit 14 is shared with SetVisible through ajyr and ajyt. Bit 11 plays the same role for
		// IsLocked and SetLocked.
		return ajyr(14);
	}

	internal void SetVisible(bool value)
	{
		ajyt(14, value);
	}

	public bool IsLocked()
	{
		return ajyr(11);
	}

	public void SetLocked(bool value)
	{
		ajyt(11, value);
	}

	public float GetScale()
	{
		return scale;
	}

	public void SetScale(float value)
	{
		scale = value;
	}

	public int GetLevel()
	{
		return level;
	}

	public void SetLevel(int value)
	{
		level = value;
	}

	public RecordBase2[] GetItems()
	{
		return items;
	}

	public void SetItems(RecordBase2[] value)
	{
		items = value;
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append('[');
		if (items != null)
		{
			RecordBase2[] array = items;
			foreach (RecordBase2 item in array)
			{
				stringBuilder.Append(item);
				// The separator follows every item, including the last. A null items array prints
				// as "[]".
				stringBuilder.Append(ResourceStrings2.GetString(-923333588));
			}
		}
		stringBuilder.Append(']');
		return string.Format(ResourceStrings2.GetString(-923732042), base.ToString(), scale, level, stringBuilder);
	}

	protected bool IsEqualTo(DrawClosedCurveRecord other)
	{
		// float.Equals treats two NaN scales as equal, which == would not, and this keeps Equals
		// consistent with GetHashCode.
		if (scale.Equals(other.scale) && level == other.level)
		{
			return TextLayout2.ArraysEqual(items, other.items);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((DrawClosedCurveRecord)obj);
	}

	public override int GetHashCode()
	{
		return (scale.GetHashCode() * 397 ^ level) * 397 ^ ArrayHelper.GetArrayHashCode(items);
	}

	internal override int ComputeSize()
	{
		// Starts at 8 and adds each item's GetKind, so two items returning 12 and 20 give 40. A
		// null items array leaves the size at 8.
		int size = 8;
		if (items != null)
		{
			RecordBase2[] array = GetItems();
			foreach (RecordBase2 item in array)
			{
				size += item.GetKind();
			}
		}
		return size;
	}
}
