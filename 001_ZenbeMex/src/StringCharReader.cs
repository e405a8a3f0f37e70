/*
 * Walks a string one character at a time behind the IFieldContext interface. Every other member
 * returns a fixed null, false, empty or 1024 value.
 */
using ZenbeMex;

internal sealed class StringCharReader : IFieldContext
{
	private readonly string text;

	/// <summary>
	/// Starts at -1, so the first IsNested moves to index 0; passing initialize=true makes that
	/// first move in the constructor.
	/// </summary>
	private int position;

	internal StringCharReader(string text, bool initialize)
	{
		this.text = text;
		this.position = -1;
		if (initialize)
		{
			this.IsNested();
		}
	}

	/// <summary>
	/// Advances one character and reports whether the new position is still inside the text; on an
	/// empty string the first call returns false.
	/// </summary>
	public bool IsNested()
	{
		this.position = this.position + 1;
		return !this.IsLocked;
	}

	public NodeCursor Scope()
	{
		return NodeCursor.Empty;
	}

	public WalkToken Kind
	{
		get
		{
			return WalkToken.None;
		}
	}

	public bool HasResult
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Valid only after an advance that left IsLocked false; before that, or past the end, the
	/// index lies outside the string.
	/// </summary>
	public char Separator
	{
		get
		{
			return this.text[this.position];
		}
	}

	public Node Node
	{
		get
		{
			return null;
		}
	}

	public bool IsLocked
	{
		get
		{
			return this.position >= this.text.Length;
		}
	}

	public int StartIndex
	{
		get
		{
			return 1024;
		}
	}

	public int EndIndex
	{
		get
		{
			return 1024;
		}
	}

	public int Depth
	{
		get
		{
			return 1024;
		}
	}

	public bool IsDirty
	{
		get
		{
			return false;
		}
	}

	public string Code
	{
		get
		{
			return null;
		}
	}
}
