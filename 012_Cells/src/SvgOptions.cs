/// <summary>
/// Holds an index, a title and three flags (enabled, highlighted and locked) behind plain getters
/// and setters that do no checking.
/// </summary>
internal sealed class SvgOptions
{
	internal SvgOptions()
	{
	}

	internal int GetIndex()
	{
		return this.index;
	}

	internal void SetIndex(int value)
	{
		this.index = value;
	}

	internal bool GetIsEnabled()
	{
		return this.isEnabled;
	}

	internal void SetIsEnabled(bool value)
	{
		this.isEnabled = value;
	}

	internal bool GetIsHighlighted()
	{
		return this.isHighlighted;
	}

	internal void SetIsHighlighted(bool value)
	{
		this.isHighlighted = value;
	}

	internal string GetTitle()
	{
		return this.title;
	}

	internal void SetTitle(string value)
	{
		this.title = value;
	}

	internal bool GetIsLocked()
	{
		return this.isLocked;
	}

	internal void SetIsLocked(bool value)
	{
		this.isLocked = value;
	}

	/// <summary>
	/// The index stays at -1 until SetIndex is called.
	/// </summary>
	private int index = -1;

	private bool isEnabled;

	private bool isHighlighted;

	private string title;

	private bool isLocked;
}
