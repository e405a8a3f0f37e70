/// <summary>
/// Keeps a fill format and a shape-properties element for a drawing shape and copies both when the
/// shape is cloned. It resolves the effective fill format through IResolver3, handing the request
/// to the parent ShapeBase's fexa() whenever its own format is a DefaultStyleResolver2.
/// </summary>
internal abstract class DrawingElementBase : ShapeAdapter, IResolver3
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Internal or private element.")]
	private FillFormat2 format;

	protected Element2 shapeProperties;

	[System.Runtime.CompilerServices.SpecialName]
	public FillFormat2 Format()
	{
		// A stored null is replaced by a new ShapeFormatImpl on the next read, so Format() never
		// returns null.
		if (this.format == null)
		{
			this.format = new ShapeFormatImpl();
		}
		return this.format;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void Format(FillFormat2 value)
	{
		this.format = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual Element2 Properties()
	{
		return this.shapeProperties;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual void Properties(Element2 value)
	{
		this.shapeProperties = value;
	}

	public virtual bool IsScaled
	{
		get
		{
			// The kind SCALED gives false; any other kind gives true when Opacity or Rotation is
			// below 1.0, so Opacity 1.0 with Rotation 0.5 gives true.
			if (this.Format() == null || this.Format().FillKind() == TextRunKind.SCALED)
			{
				return false;
			}
			if (!(this.Format().Opacity() < 1.0))
			{
				return this.Format().Rotation() < 1.0;
			}
			return true;
		}
	}

	internal override ShapeAdapter CloneShape(bool isCloneChildren, INodeObserver observer)
	{
		DrawingElementBase clone = (DrawingElementBase)base.CloneShape(isCloneChildren, observer);
		// Reads the field rather than Format(), so a shape whose format was never read gives a
		// clone with none instead of a fresh default.
		if (this.format != null)
		{
			clone.format = this.format.Copy();
		}
		if (this.shapeProperties != null)
		{
			clone.shapeProperties = this.shapeProperties.ctov();
		}
		return clone;
	}

	FillFormat2 IResolver3.Resolve()
	{
		if (this.Format() is DefaultStyleResolver2)
		{
			ZenbeMex.Drawing.ShapeBase shapeBase = this.GetParentNode() as ZenbeMex.Drawing.ShapeBase;
			if (shapeBase != null && shapeBase.fexa() is IResolver3)
			{
				return ((IResolver3)shapeBase.fexa()).Resolve();
			}
			return null;
		}
		return this.Format();
	}
}
