/// <summary>
/// Mutable options of kind 2 holding a title, pinned and hidden flags, an entry array, and a start
/// and an end index. Each value is exposed as a getter and setter overload pair. Entries start as
/// an empty array rather than null, and both indexes start at -1. The setters accept any value
/// without checks, including null entries.
/// </summary>
internal sealed class ResultOptions : OptionsBase
{
	private string title;
	private bool isPinned;
	private bool isHidden;
	private ResultEntry[] entries = new ResultEntry[0];
	private int startIndex = -1;
	private int endIndex = -1;
	public ResultOptions()
	{
	}

	public string Title()
	{
		return this.title;
	}

	public void Title(string value)
	{
		this.title = value;
	}

	public bool IsPinned()
	{
		return this.isPinned;
	}

	public void IsPinned(bool value)
	{
		this.isPinned = value;
	}

	public bool IsHidden()
	{
		return this.isHidden;
	}

	public void IsHidden(bool value)
	{
		this.isHidden = value;
	}

	public ResultEntry[] Entries()
	{
		return this.entries;
	}

	public void Entries(ResultEntry[] value)
	{
		this.entries = value;
	}

	public int StartIndex()
	{
		return this.startIndex;
	}

	public void StartIndex(int value)
	{
		this.startIndex = value;
	}

	public int EndIndex()
	{
		return this.endIndex;
	}

	public void EndIndex(int value)
	{
		this.endIndex = value;
	}

	public override byte Kind
	{
		get
		{
			return 2;
		}
	}
}
