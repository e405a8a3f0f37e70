/*
 * Stores a level and an offset as a styled element, with plain accessors that do no range
 * checking.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class LevelOffsetPair : StyledElement
{
	private int level;

	private int offset;

	internal int GetLevel()
	{
		return level;
	}

	internal void SetLevel(int value)
	{
		level = value;
	}

	internal int GetOffset()
	{
		return offset;
	}

	internal void SetOffset(int value)
	{
		offset = value;
	}

	[SpecialName]
	internal override byte GetKind()
	{
		// The element kind is the character code of the underscore, 95.
		return Convert.ToByte('_');
	}
}
