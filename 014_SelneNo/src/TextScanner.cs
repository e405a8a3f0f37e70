/*
 * Reads a character buffer with an offset, a line and a column, supports lookahead, and saves and
 * restores positions through numbered marks. Reset advances one character and keeps the line and
 * column counts. Current stores the position as a mark, and SetLimit returns to that mark and
 * drops it along with any later marks.
 */
using System;
using System.Collections;

internal class TextScanner : CharReader, ICounterState
{
	protected internal char[] CharBuffer;
	protected int BufferLength;
	protected internal int Offset;
	protected internal int Column;
	protected internal int MarkCount;
	protected internal IList Marks;
	protected int LastMark;
	protected string Tag;
	protected internal int Line = 1;

    protected TextScanner()
	{
	}

	public TextScanner(string _input)
	{
		CharBuffer = _input.ToCharArray();
		BufferLength = _input.Length;
	}

	public TextScanner(char[] _input, int aLen)
	{
		CharBuffer = _input;
		BufferLength = aLen;
	}

    public virtual int get_Line() => Line;

    public virtual void set_Line(int _input)
	{
		Line = _input;
	}

    public virtual int get_Column() => Column;

	public virtual void set_Column(int _input)
	{
		Column = _input;
	}

	public virtual void Reset2()
	{
		Offset = 0;
		Line = 1;
		Column = 0;
		MarkCount = 0;
	}

	public virtual void Reset()
	{
		if (Offset < BufferLength)
		{
			Column++;
			if (CharBuffer[Offset] == '\n')
			{
				Line++;
				Column = 0;
			}
			Offset++;
		}
	}

	/// <summary>
	/// A positive argument k reads Offset + k - 1, so 1 is the current character. A negative
	/// argument is first incremented, so -1 reads Offset - 1. An out-of-range index or 0 gives -1
	/// or 0 instead of a character.
	/// </summary>
	public virtual int Adjust(int _input)
	{
		if (_input == 0)
		{
			return 0;
		}
		if (_input < 0)
		{
			_input++;
			if (Offset + _input - 1 < 0)
			{
				return -1;
			}
		}
		if (Offset + _input - 1 >= BufferLength)
		{
			return -1;
		}
		return CharBuffer[Offset + _input - 1];
	}

    public virtual int PeekAt(int _input) => Adjust(_input);

    public virtual int Total() => Offset;

    public virtual int Position() => BufferLength;

    public virtual int Current()
	{
		if (Marks == null)
		{
			Marks = new ArrayList();
			// Slot 0 stays null, so mark numbers start at 1 and match list indexes.
			Marks.Add(null);
		}
		MarkCount++;
		Point3 mark = null;
		if (MarkCount >= Marks.Count)
		{
			// Point3 objects of released marks are reused instead of allocated again.
			mark = new Point3();
			Marks.Add(mark);
		}
		else
		{
			mark = (Point3)Marks[MarkCount];
		}
		mark.X = Offset;
		mark.Y = Line;
		mark.Z = Column;
		LastMark = MarkCount;
		return MarkCount;
	}

	public virtual void SetLimit(int _inRelease)
	{
		Point3 mark = (Point3)Marks[_inRelease];
		Rewind(mark.X);
		Line = mark.Y;
		Column = mark.Z;
		ReleaseMark(_inRelease);
	}

    public virtual void ClearLimit() => SetLimit(LastMark);

    public virtual void ReleaseMark(int _inRelease)
	{
		// Setting the count to one below the released number also drops all later marks.
		MarkCount = _inRelease;
		MarkCount--;
	}

	public virtual void Rewind(int aTo)
	{
		// Moving forward goes through Reset to keep line and column right; moving back only sets
		// Offset, and the caller restores line and column.
		while (Offset < aTo)
		{
			Reset();
		}
		if (Offset > aTo)
		{
			Offset = aTo;
		}
	}

	public virtual string ExtractRange(int _input0, int _input1)
	{
		// The end index is inclusive, so the range 2 to 4 gives three characters.
		return new string(CharBuffer, _input0, _input1 - _input0 + 1);
	}

	public virtual string get_Tag()
	{
		return Tag;
	}

	public virtual void set_Tag(string _input)
	{
		Tag = _input;
	}
}
