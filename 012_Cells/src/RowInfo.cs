/// <exclude />
sealed class RowInfo
{
	int index;

	string label;

	ElementOwner owner;

	/// <summary>
	/// Unlike the other fields, isMarked is internal and is read and written directly rather than
	/// through a getter and setter.
	/// </summary>
	internal bool isMarked;

	internal int GetIndex()
	{
		return this.index;
	}

	internal void SetIndex(int value)
	{
		this.index = value;
	}

	internal string GetLabel()
	{
		return this.label;
	}

	internal void SetLabel(string value)
	{
		this.label = value;
	}

	internal ElementOwner GetOwner()
	{
		return this.owner;
	}

	internal void SetOwner(ElementOwner value)
	{
		this.owner = value;
	}
}
