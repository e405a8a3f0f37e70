/*
 * Holds a header, a version number and an array of points on top of StyleBase2, with value
 * equality. Two groups match when the base IsSameAs check passes, the headers are equal or both
 * null, the versions match and the point arrays match element by element. GetHashCode mixes the
 * same four parts, so equal groups hash alike.
 */
using System;
using System.Text;

internal sealed class GeometryGroup : StyleBase2
{
	private GridBox header;

	private uint version;

	private ShortPoint[] items;

	internal GridBox GetHeader()
	{
		return header;
	}

	internal void SetHeader(GridBox value)
	{
		header = value;
	}

	internal uint GetVersion()
	{
		return version;
	}

	internal void SetVersion(uint value)
	{
		version = value;
	}

	internal ShortPoint[] GetItems()
	{
		return items;
	}

	internal void SetItems(ShortPoint[] value)
	{
		items = value;
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		ShortPoint[] array = GetItems();
		// Items must be set before this runs. Each point is followed by the separator string, so
		// the list ends with a trailing separator.
		for (int i = 0; i < array.Length; i++)
		{
			ShortPoint value = array[i];
			stringBuilder.Append(value.ToString());
			stringBuilder.Append(ResourceStrings2.GetString(-923333588));
		}
		return string.Format(ResourceStrings2.GetString(-923737290), base.ToString(), header, version, stringBuilder.ToString());
	}

	protected bool IsEqualTo(GeometryGroup other)
	{
		if (IsSameAs(other) && object.Equals(header, other.header) && version == other.version)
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
		return IsEqualTo((GeometryGroup)obj);
	}

	public override int GetHashCode()
	{
		int headerHash;
		// A null header hashes as 0, which matches Equals, where two null headers compare equal.
		if (header != null)
		{
			headerHash = header.GetHashCode();
		}
		else
		{
			headerHash = 0;
		}
		// The items array adds a hash of its contents, as Equals compares contents.
		return ((base.GetHashCode() * 397 ^ headerHash) * 397 ^ (int)version) * 397 ^ ArrayHelper.GetArrayHashCode(items);
	}
}
