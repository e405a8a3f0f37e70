/*
 * Builds a read-only placeholder description from a semicolon-separated string holding
 * orientation, size, type and index in that order. Each part is parsed on its own, and a part that
 * fails to parse leaves its field at the default value.
 */
using System;
using System.Diagnostics;
using Aspose.Slides;

internal sealed class PlaceholderInfo : IPlaceholder
{
	internal PlaceholderInfo(string value)
	{
		// The string needs at least four parts, because fewer throws IndexOutOfRangeException, and
		// extra parts are ignored; e.g. "0;1;2;5" gives orientation 0, size 1, type 2 and index 5.
		string[] array = value.Split(new char[]
		{
			';'
		});
		sbyte orientationValue;
		// Text that is not a number or lies outside -128..127 fails the parse; the cast does not
		// check that a parsed number is a defined enum member.
		if (sbyte.TryParse(array[0], out orientationValue))
		{
			this.SetOrientation((Orientation)orientationValue);
		}
		sbyte sizeValue;
		if (sbyte.TryParse(array[1], out sizeValue))
		{
			this.SetSize((PlaceholderSize)sizeValue);
		}
		sbyte typeValue;
		if (sbyte.TryParse(array[2], out typeValue))
		{
			this.SetType((PlaceholderType)typeValue);
		}
		uint indexValue;
		// Negative index text fails the uint parse and leaves the index at 0.
		if (uint.TryParse(array[3], out indexValue))
		{
			this.SetIndex(indexValue);
		}
	}

	public Orientation Orientation
	{
		get
		{
			return this.orientation;
		}
	}

	private void SetOrientation(Orientation value)
	{
		this.orientation = value;
	}

	public PlaceholderSize Size
	{
		get
		{
			return this.size;
		}
	}

	private void SetSize(PlaceholderSize value)
	{
		this.size = value;
	}

	public PlaceholderType Type
	{
		get
		{
			return this.type;
		}
	}

	private void SetType(PlaceholderType value)
	{
		this.type = value;
	}

	public uint Index
	{
		get
		{
			return this.index;
		}
	}

	private void SetIndex(uint value)
	{
		this.index = value;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Orientation orientation;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PlaceholderSize size;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PlaceholderType type;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private uint index;
}
