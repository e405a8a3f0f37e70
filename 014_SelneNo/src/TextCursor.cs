/*
 * Walks a character buffer one position at a time while tracking line and column. It supports
 * relative lookahead and lookbehind, and a stack of saved positions (marks) for backtracking.
 * Reset advances one character, GetNext saves a mark, and RewindToMark returns to a mark and pops
 * it and every later mark. GetIndex reads characters relative to the current position without
 * moving.
 */
using System;

internal class TextCursor : IGridIndex, IIndexProvider
{
	protected internal char[] buffer;

	protected int length;

	protected internal int position;

	protected internal int column;

	protected internal int markDepth;

	protected internal System.Collections.IList marks;

	protected int lastMarker;

	protected string name;

	protected internal int line = 1;

	protected TextCursor()
	{
	}

	public TextCursor(string text)
	{
		buffer = text.ToCharArray();
		length = text.Length;
	}

	public TextCursor(char[] data, int count)
	{
		buffer = data;
		length = count;
	}

	public virtual int GetStart()
	{
		return line;
	}

	public virtual void SetStart(int value)
	{
		line = value;
	}

	public virtual int GetEnd()
	{
		return column;
	}

	public virtual void SetEnd(int value)
	{
		column = value;
	}

	public virtual void Reset2()
	{
		position = 0;
		line = 1;
		column = 0;
		markDepth = 0;
	}

	/// <summary>
	/// Advances one character. The column increases first, then a newline moves to the next line
	/// with the column reset to 0. At the end of the buffer it does nothing.
	/// </summary>
	public virtual void Reset()
	{
		if (position >= length)
		{
			return;
		}
		column++;
		if (buffer[position] == '\n')
		{
			line++;
			column = 0;
		}
		position++;
	}

	/// <summary>
	/// Offsets are one-based: 1 is the current character and −1 the one before it. At position 3,
	/// GetIndex(1) returns buffer[3], GetIndex(2) buffer[4], and GetIndex(−1) buffer[2]. Offset 0
	/// returns 0, and any index outside the buffer returns −1.
	/// </summary>
	public virtual int GetIndex(int offset)
	{
		if (offset == 0)
		{
			return 0;
		}
		if (offset < 0)
		{
			offset++;
			if (position + offset - 1 < 0)
			{
				return -1;
			}
		}
		if (position + offset - 1 >= length)
		{
			return -1;
		}
		return buffer[position + offset - 1];
	}

	public virtual int GetCount(int offset)
	{
		return GetIndex(offset);
	}

	public virtual int GetPrevious()
	{
		return position;
	}

	public virtual int GetOffset()
	{
		return length;
	}

	/// <summary>
	/// Slot 0 of the mark list holds null, so markers start at 1. CursorMark objects at depths
	/// already reached are reused instead of reallocated.
	/// </summary>
	public virtual int GetNext()
	{
		if (marks == null)
		{
			marks = new System.Collections.ArrayList();
			marks.Add(null);
		}
		markDepth++;
		CursorMark mark = null;
		if (markDepth >= marks.Count)
		{
			mark = new CursorMark();
			marks.Add(mark);
		}
		else
		{
			mark = (CursorMark)marks[markDepth];
		}
		mark.Position = position;
		mark.Line = line;
		mark.Column = column;
		lastMarker = markDepth;
		return markDepth;
	}

	public virtual void RewindToMark(int marker)
	{
		CursorMark mark = (CursorMark)marks[marker];
		SetOffset(mark.Position);
		line = mark.Line;
		column = mark.Column;
		Move(marker);
	}

	public virtual void RewindToMark()
	{
		RewindToMark(lastMarker);
	}

	/// <summary>
	/// Sets the depth to one below the given marker, which drops that mark and all marks pushed
	/// after it.
	/// </summary>
	public virtual void Move(int marker)
	{
		markDepth = marker;
		markDepth--;
	}

	/// <summary>
	/// Moving backward only resets the position, leaving line and column unchanged; RewindToMark
	/// restores them afterward. Moving forward steps through Reset so line and column stay correct.
	/// </summary>
	public virtual void SetOffset(int index)
	{
		if (index <= position)
		{
			position = index;
			return;
		}
		while (position < index)
		{
			Reset();
		}
	}

	public virtual string GetRange(int start, int stop)
	{
		// The stop index is inclusive: start 2 and stop 4 return 3 characters.
		return new string(buffer, start, stop - start + 1);
	}

	public virtual string GetLabel()
	{
		return name;
	}

	public virtual void Name(string text)
	{
		name = text;
	}
}
