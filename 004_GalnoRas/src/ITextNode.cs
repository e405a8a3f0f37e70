/// <summary>
/// Comparison node that carries text, a style, a parent and a virtual parent, and an index, and can
/// clone itself.
/// </summary>
internal interface ITextNode : IComparisonNode2
{
	string Text
	{
		get;
		set;
	}

	IComparisonNode2 Parent
	{
		get;
		set;
	}

	IStyledText Style
	{
		get;
		set;
	}

	IComparisonNode2 Clone();

	IComparisonNode2 VirtualParent
	{
		get;
		set;
	}

	int Index
	{
		get;
		set;
	}
}
