/// <summary>
/// Index starts at -1, every flag starts false, and title starts null.
/// </summary>
internal sealed class SvgOptions
{
	internal SvgOptions()
	{
	}

	internal int GetIndex()
	{
		int result = this.index;
		return result;
	}

	internal void SetIndex(int value)
	{
		this.index = value;
	}

	internal bool GetIsEnabled()
	{
		bool result = this.isEnabled;
		return result;
	}

	internal void SetIsEnabled(bool value)
	{
		this.isEnabled = value;
	}

	internal bool GetIsHighlighted()
	{
		bool result = this.isHighlighted;
		return result;
	}

	internal void SetIsHighlighted(bool value)
	{
		this.isHighlighted = value;
	}

	internal string GetTitle()
	{
		string result = this.title;
		return result;
	}

	internal void SetTitle(string value)
	{
		this.title = value;
	}

	internal bool GetIsLocked()
	{
		bool result = this.isLocked;
		return result;
	}

	internal void SetIsLocked(bool value)
	{
		this.isLocked = value;
	}

	private int index = -1;

	private bool isEnabled;

	private bool isHighlighted;

	private string title;

	private bool isLocked;
}
