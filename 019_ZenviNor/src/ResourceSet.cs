/// <summary>
/// Holds ten descriptor values for one record and compares them by value, with Equals and
/// GetHashCode built from all ten fields.
/// </summary>
internal sealed class ResourceSet : RecordBase7
{
	internal DescriptorFieldA GetOwner()
	{
		return this.owner;
	}

	internal void SetOwner(DescriptorFieldA value)
	{
		this.owner = value;
	}

	internal DescriptorFieldB GetLayer()
	{
		return this.layer;
	}

	internal void SetLayer(DescriptorFieldB value)
	{
		this.layer = value;
	}

	internal DescriptorFieldC GetLineType()
	{
		return this.lineType;
	}

	internal void SetLineType(DescriptorFieldC value)
	{
		this.lineType = value;
	}

	internal DescriptorFieldD GetTextStyle()
	{
		return this.textStyle;
	}

	internal void SetTextStyle(DescriptorFieldD value)
	{
		this.textStyle = value;
	}

	internal DescriptorFieldE GetDimStyle()
	{
		return this.dimStyle;
	}

	internal void SetDimStyle(DescriptorFieldE value)
	{
		this.dimStyle = value;
	}

	internal DescriptorFieldF GetViewport()
	{
		return this.viewport;
	}

	internal void SetViewport(DescriptorFieldF value)
	{
		this.viewport = value;
	}

	internal DescriptorFieldG GetBlock()
	{
		return this.block;
	}

	internal void SetBlock(DescriptorFieldG value)
	{
		this.block = value;
	}

	internal DescriptorFieldH GetMaterial()
	{
		return this.material;
	}

	internal void SetMaterial(DescriptorFieldH value)
	{
		this.material = value;
	}

	internal DescriptorFieldI GetPlotStyle()
	{
		return this.plotStyle;
	}

	internal void SetPlotStyle(DescriptorFieldI value)
	{
		this.plotStyle = value;
	}

	internal DescriptorFieldJ GetVisualStyle()
	{
		return this.visualStyle;
	}

	internal void SetVisualStyle(DescriptorFieldJ value)
	{
		this.visualStyle = value;
	}

	protected bool IsEquivalentTo(ResourceSet other)
	{
		// Fields are compared with ==, all ten in order, stopping at the first difference.
		return this.owner == other.owner && this.layer == other.layer && this.lineType == other.lineType && this.textStyle == other.textStyle && this.dimStyle == other.dimStyle && this.viewport == other.viewport && this.block == other.block && this.material == other.material && this.plotStyle == other.plotStyle && this.visualStyle == other.visualStyle;
	}

	public override bool Equals(object obj)
	{
		// Null is unequal and the same reference is equal; otherwise the runtime types must match
		// before the fields are compared.
		return obj != null && ((object)this == obj || ((obj.GetType() == base.GetType()) && this.IsEquivalentTo((ResourceSet)obj)));
	}

	public override int GetHashCode()
	{
		// Each field is cast to byte, then folded left to right as hash = hash * 397 ^ next. For
		// example, with only plotStyle set to 1, the result is 1 * 397 ^ 0 = 397. Equal sets hash
		// equally because both use the same fields. The setters change the hash, so an instance
		// stored in a hashed collection must not be modified.
		return (((((((((byte)this.owner * 397 ^ (byte)this.layer) * 397 ^ (byte)this.lineType) * 397 ^ (byte)this.textStyle) * 397 ^ (byte)this.dimStyle) * 397 ^ (byte)this.viewport) * 397 ^ (byte)this.block) * 397 ^ (byte)this.material) * 397 ^ (byte)this.plotStyle) * 397 ^ (byte)this.visualStyle;
	}

	/// <summary>
	/// Each field holds its type's default value until set.
	/// </summary>
	private DescriptorFieldA owner;

	private DescriptorFieldB layer;

	private DescriptorFieldC lineType;

	private DescriptorFieldD textStyle;

	private DescriptorFieldE dimStyle;

	private DescriptorFieldF viewport;

	private DescriptorFieldG block;

	private DescriptorFieldH material;

	private DescriptorFieldI plotStyle;

	private DescriptorFieldJ visualStyle;
}
