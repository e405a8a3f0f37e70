internal sealed partial class PositionSource : ColorResolverBase
{
	private readonly IPropertyContainer container;

	/// <summary>
	/// Cast from the container's metadata at construction, so metadata of any other type makes
	/// construction throw InvalidCastException.
	/// </summary>
	private readonly ParseContext context;

	/// <summary>
	/// Names the page variant whose values are looked up. The variant sources built below set it to
	/// a converted pseudo-element kind.
	/// </summary>
	private readonly string name;

	internal static PositionSource Create(IPropertyContainer container)
	{
		return new PositionSource(container);
	}

	internal static PositionSource Create(IPropertyContainer container, string name)
	{
		return new PositionSource(container, name);
	}

	private PositionSource(IPropertyContainer container, string name)
	{
		this.container = container;
		this.name = name;
		context = (ParseContext)container.GetMetadata();
	}

	/// <summary>
	/// Maps the property to an int through the context, then looks that value up under this
	/// source's name.
	/// </summary>
	internal override kzc ComputeMeasure(CssProperty property)
	{
		int num = context.cshl(property);
		return context.cshi(name, num);
	}

	/// <summary>
	/// Same lookup, but under otherName instead of this source's own name.
	/// </summary>
	internal override kzc ComputeMeasure(CssProperty property, string otherName)
	{
		int num = context.cshl(property);
		return context.cshi(otherName, num);
	}

	public DualAnchorDescriptor GetFitPosition()
	{
		return DualAnchorDescriptor.Create(ComputeMeasure(CssProperty.FitPosition));
	}

	public CssLength GetBleed()
	{
		return GetBrush(CssProperty.Bleed);
	}

	public PageMargins GetSelf()
	{
		return PageMargins.Create(this);
	}

	public PageMargins GetFirst()
	{
		// Each variant builds a new source over the same container, so its margins are looked up
		// under the variant's name rather than this one.
		return PageMargins.Create(new PositionSource(container, ConverterRegistry2.cqgb<PseudoElementKind>(PseudoElementKind.First)));
	}

	public PageMargins GetLeft()
	{
		return PageMargins.Create(new PositionSource(container, ConverterRegistry2.cqgb<PseudoElementKind>(PseudoElementKind.Left)));
	}

	public PageMargins GetRight()
	{
		return PageMargins.Create(new PositionSource(container, ConverterRegistry2.cqgb<PseudoElementKind>(PseudoElementKind.Right)));
	}

	public ColorRangeSpec GetSize()
	{
		return ColorRangeSpec.Create(ComputeMeasure(CssProperty.Size));
	}

	public BackgroundStyleProvider GetFrame()
	{
		// These getters pass this source itself rather than a computed measure.
		return BackgroundStyleProvider.Create(this);
	}

	public BlockSourceFactory GetCrop()
	{
		return BlockSourceFactory.Wrap(this);
	}

	public FontPropertySet GetAlignment()
	{
		return FontPropertySet.Create(this);
	}
}
