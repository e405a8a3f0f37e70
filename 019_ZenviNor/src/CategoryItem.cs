/// <summary>
/// Wraps a CodedValue and classifies it once, at construction: fjst sets IsPrimary, fjvw sets
/// IsSecondary, and any other value stores GetTypeName() as the label.
/// </summary>
internal sealed class CategoryItem : TypedWrapper
{
	private bool _isPrimary;

	private bool _isSecondary;

	private string _label;

	private CategoryItem(CodedValue value)
		: base(value)
	{
		if (StyleCatalog.Primitives2.fjst == value)
		{
			_isPrimary = true;
		}
		else if (StyleCatalog.Primitives2.fjvw == value)
		{
			_isSecondary = true;
		}
		else
		{
			// The label stays null for the two flagged values.
			_label = GetTypeName();
		}
	}

	internal static CategoryItem Create(CodedValue value)
	{
		return new CategoryItem(value);
	}

	public bool IsPrimary()
	{
		return _isPrimary;
	}

	public bool IsSecondary()
	{
		return _isSecondary;
	}

	public string GetLabel()
	{
		return _label;
	}
}
