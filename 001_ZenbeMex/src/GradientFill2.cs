/*
 * Holds a pattern descriptor built from a pattern type and options, a color spec, a required fore
 * color and an optional back color. It also holds bounds, which the constructor derives from the
 * pattern type. The shorter constructors all forward to the one taking ContextRef2, and the static
 * From methods convert other inputs through ArgumentList. zip writes the parts out in a fixed
 * order as a ValueCollection2.
 */
using System;

internal sealed partial class GradientFill2 : NodeBase2
{
	private readonly wos bounds;
	private readonly ihy patternData;
	private readonly PackedKey colorSpec;
	private readonly BigNumber foreColor;
	private readonly BigNumber backColor;

	public GradientFill2(ExpressionContext patternType, PackedKey colorSpec, BigNumber foreColor)
		: this(patternType, colorSpec, foreColor, null, (ContextRef2)null)
	{
	}

	public GradientFill2(ExpressionContext patternType, PackedKey colorSpec, BigNumber foreColor, BigNumber backColor)
		: this(patternType, colorSpec, foreColor, backColor, (ContextRef2)null)
	{
	}

	public GradientFill2(ExpressionContext patternType, PackedKey colorSpec, BigNumber foreColor, BigNumber backColor, byte[] options)
		: this(patternType, colorSpec, foreColor, backColor, ContextRef2.ccls(options))
	{
	}

	public GradientFill2(ExpressionContext patternType, PackedKey colorSpec, BigNumber foreColor, BigNumber backColor, ContextRef2 options)
	{
		this.patternData = new ihy(patternType, options);
		this.colorSpec = colorSpec;
		this.foreColor = foreColor;
		this.backColor = backColor;

		// Bounds come from the pattern's info. A keyed form uses its key, and a composite form
		// needs an int list of length 3 or 5. Anything else throws ArgumentException after the
		// other fields are already set.
		ICipherInfo info = patternType.egdr();
		if (FieldOperations.asmh(info))
		{
			this.bounds = new wos(info.GetKey());
			return;
		}

		if (FieldOperations.asmg(info))
		{
			int[] values = ((ICompositeSource)info).aoov().axpv();
			if (values.Length == 3)
			{
				// Of a three-value list, only entries 2 and 1 are used, in that order. The
				// five-value case below uses entries 4, 1, 2 and 3, so entry 0 is ignored in both
				// cases.
				this.bounds = new wos(values[2], values[1]);
				return;
			}

			if (values.Length == 5)
			{
				this.bounds = new wos(values[4], values[1], values[2], values[3]);
				return;
			}

			throw new ArgumentException(StringTable2.Lookup(-2077982216));
		}

		throw new ArgumentException(StringTable2.Lookup(-2077982720));
	}

	public static GradientFill2 FromObject(object obj)
	{
		// Null maps to null, and an existing GradientFill2 is returned as the same reference.
		if (obj == null)
			return null;

		GradientFill2 fill = obj as GradientFill2;
		if (fill != null)
			return fill;

		return new GradientFill2(ArgumentList.amml(obj));
	}

	public static GradientFill2 FromSource(SourceStream source, bool explicitTagging)
	{
		return new GradientFill2(ArgumentList.amml(source, explicitTagging));
	}

	public static GradientFill2 FromFill(NodeBase2 node)
	{
		// Unlike FromObject, a null node throws here, while a node that amml cannot turn into a
		// list yields null.
		if (node == null)
			throw new ArgumentNullException(StringTable2.Lookup(-2077982632));

		GradientFill2 fill = node as GradientFill2;
		if (fill != null)
			return fill;

		ArgumentList list = ArgumentList.amml(node);
		if (list != null)
			return new GradientFill2(list);

		return null;
	}

	public static GradientFill2 FromSourceOrdered(SourceStream source, bool explicitTagging)
	{
		return new GradientFill2(ArgumentList.ammm(source, explicitTagging));
	}

	public ExpressionContext PatternType()
	{
		return this.patternData.bzij();
	}

	public Expression3 ColorModel()
	{
		return this.colorSpec.bduo();
	}

	public BigNumber ForeColor()
	{
		return this.foreColor;
	}

	public BigNumber BackColor()
	{
		return this.backColor;
	}

	public byte[] PatternBytes()
	{
		return this.patternData.bzik();
	}

	public ContextRef2 PatternOptions()
	{
		return this.patternData.bzil();
	}

	public ihy PatternData()
	{
		return this.patternData;
	}

	public wos Bounds()
	{
		return this.bounds;
	}

	public PackedKey ColorSpec()
	{
		return this.colorSpec;
	}

	public override AsnObject zip()
	{
		ItemList5 items = new ItemList5(6);
		items.eivr(new NodeBase2[] { HeaderBlock.ewhc, this.bounds, this.patternData, this.colorSpec, new HeaderBlock(this.foreColor) });
		// The back color is appended only when present, so the collection holds five or six
		// entries.
		if (this.backColor != null)
			items.eivr(new HeaderBlock(this.backColor));

		return new ValueCollection2(items);
	}
}
