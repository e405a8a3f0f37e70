/*
 * Models an EmfPlusDrawRects record carrying a flags word and an array of drawing layers.
 * ToString, equality, hashing and ComputeSize all derive from those two fields, and the size is
 * summed from each child's own ComputeSize.
 */
using System.Text;

internal sealed class DrawRectsRecord : ObjectBase2
{
	private uint flags;

	private DrawingLayerBase[] children;

	internal DrawRectsRecord()
	{
		ajyi(EmfPlusRecordType.EmfPlusDrawRects);
	}

	internal bool IsActive()
	{
		return ajyr(14);
	}

	internal void SetActive(bool value)
	{
		ajyt(14, value);
	}

	internal byte ReadByte()
	{
		return ajys();
	}

	internal void WriteByte(byte value)
	{
		ajyu(value);
	}

	internal uint GetFlags()
	{
		return flags;
	}

	internal void SetFlags(uint value)
	{
		flags = value;
	}

	public DrawingLayerBase[] GetChildren()
	{
		return children;
	}

	public void SetChildren(DrawingLayerBase[] value)
	{
		children = value;
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		DrawingLayerBase[] array = GetChildren();
		// Children must be set before ToString or ComputeSize is called, because both loop over
		// the array without a null check and throw NullReferenceException when it is null.
		foreach (DrawingLayerBase layer in array)
		{
			stringBuilder.Append(layer.ToString() + ResourceStrings2.GetString(-923333588));
		}
		return string.Format(ResourceStrings2.GetString(-922809663), base.ToString(), flags, stringBuilder.ToString());
	}

	protected bool IsEqualTo(DrawRectsRecord other)
	{
		if (flags == other.flags)
		{
			return TextLayout2.ArraysEqual(children, other.children);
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
		return IsEqualTo((DrawRectsRecord)obj);
	}

	public override int GetHashCode()
	{
		// flags * 397 is computed as a uint and wraps on overflow before the cast to int.
		return (int)(flags * 397) ^ ArrayHelper.GetArrayHashCode(children);
	}

	internal override int ComputeSize()
	{
		// A base of 4 plus each child's size, so children of 16 and 24 give 44.
		int size = 4;
		DrawingLayerBase[] array = GetChildren();
		foreach (DrawingLayerBase layer in array)
		{
			size += layer.ComputeSize();
		}
		return size;
	}
}
