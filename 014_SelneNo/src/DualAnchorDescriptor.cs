/// <summary>
/// Holds two SizedStyleKey anchors, parsed once in the private constructor from the first and
/// second entries of an OptionList and reached only through Create; a value that is not an
/// OptionList gives null, so indexing it throws.
/// </summary>
internal sealed class DualAnchorDescriptor : ValueNodeBase
{
	private readonly SizedStyleKey _startAnchor;
	private readonly SizedStyleKey _endAnchor;

	private DualAnchorDescriptor(ValueBase value)
		: base(value)
	{
		OptionList list = value as OptionList;
		_startAnchor = CssLength.FromCssValueOrKeyword(list[0]);
		_endAnchor = CssLength.FromCssValueOrKeyword(list[1]);
	}

	internal static DualAnchorDescriptor Create(ValueBase value)
	{
		return new DualAnchorDescriptor(value);
	}

	public SizedStyleKey GetStartAnchor()
	{
		return _startAnchor;
	}

	public SizedStyleKey GetEndAnchor()
	{
		return _endAnchor;
	}
}
