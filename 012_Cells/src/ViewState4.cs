/// <summary>
/// Plain settings holder for a label, enabled and visible flags, an item array, an index and a
/// count. GetKind always reports 2. Index and count start at -1 rather than 0 until they are set,
/// and SetItems keeps the array reference it is given.
/// </summary>
internal sealed class ViewState4 : SettingsBase
{
	private string label;

	private bool isEnabled;

	private bool isVisible;

	private ParseState4[] items;

	private int index = -1;

	private int count = -1;

	public ViewState4()
	{
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}

	public bool GetIsVisible()
	{
		return isVisible;
	}

	public void SetIsVisible(bool value)
	{
		isVisible = value;
	}

	public ParseState4[] GetItems()
	{
		return items;
	}

	public void SetItems(ParseState4[] value)
	{
		items = value;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	public override byte GetKind()
	{
		return 2;
	}
}
