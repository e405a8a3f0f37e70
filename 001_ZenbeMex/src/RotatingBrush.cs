/// <summary>
/// A color transform driven by a stored Angle. Transform builds a DateTimeSplitter from the color
/// and passes it eteo() / 360.0, so a value of 90 gives 0.25. It then makes a new color from
/// color.dicf() and the splitter's dckt() result. Clone shares the same Angle reference rather than
/// copying it. Equals needs both angles null, or this angle's etel() to accept the other's, and
/// then defers to base.Equals. GetHashCode XORs the layout's hash with etem()'s hash whenever an
/// angle is set. ApplyStyle passes a formatted name and etem() to the loader.
/// </summary>
internal sealed class RotatingBrush : KeyedOperand
{
	private Angle _angle;

    /// <summary>
    /// Initializes a new instance of the <see cref="RotatingBrush"/> class.
    /// </summary>
    public RotatingBrush()
	{
	}

	public override ColorValue2 Transform(ColorValue2 color)
	{
		DateTimeSplitter hslTransform = new DateTimeSplitter(color);
		hslTransform.dckt(this.GetRotation().eteo() / 360.0);
		return new ColorValue2(color.dicf(), hslTransform.dckt());
	}

	public override IParagraphLayout Clone()
	{
		RotatingBrush src = new RotatingBrush();
		src.SetRotation(this.GetRotation());
		return src;
	}

	public override int GetHashCode()
	{
		BlendMode code = this.GetLayout;
		int hashcode = code.GetHashCode();
		if (this.GetRotation() != null)
		{
			hashcode ^= this.GetRotation().etem().GetHashCode();
		}

		return hashcode;
	}

	public override bool Equals(object src)
	{
        RotatingBrush rhs = src as RotatingBrush;
		if (rhs != null)
		{
			if ((this._angle == null && rhs.GetRotation() == null)
				|| (this._angle != null && this._angle.etel(rhs.GetRotation())))
			{
				return base.Equals(src);
			}
		}

		return false;
	}

	public override void ApplyStyle(string name, IDocumentContext2 context)
	{
		context.GetLoader().cmuy(string.Format(StringTable2.Lookup(-2076800175), name), new object[] { NameBuilder.enbe(name, StringTable2.Lookup(-2076800189)), this.GetRotation().etem() });
	}

	public override BlendMode GetLayout
	{
		get { return BlendMode.HueOffset; }
	}

	public Angle GetRotation()
	{
		return this._angle;
	}

	public void SetRotation(Angle angle)
	{
		this._angle = angle;
	}
}
