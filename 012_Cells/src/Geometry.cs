/// <summary>
/// Holds line settings: width, fill mode, compound and dash styles, visibility, a hidden flag, and
/// a min and max width in EMU that both default to 100000. ElementKind reports RenderMode.Line.
/// CopyFrom and IsEqualTo cast the source to Geometry, handle width, both EMU widths, compound
/// style, fill, dash style and visibility, and then defer to the base. Width passes the stored
/// integer through UnitConverter3.ConvertUnits in both directions. Height reads minWidthEmu as
/// points, and setting it writes one converted EMU value to both minWidthEmu and maxWidthEmu so the
/// two stay equal.
/// </summary>
internal sealed class Geometry : NumericValueBase
{
	internal int width;

	internal EntryMode fill;

	internal int compoundStyle;

	internal int dashStyle;

	internal bool visible = true;

	internal int minWidthEmu = 100000;

	internal int maxWidthEmu = 100000;

	internal bool isHidden;

	internal Geometry(TextBrushInfo brushInfo) : base(brushInfo)
	{
	}

	internal override RenderMode ElementKind
	{
		get
		{
			return RenderMode.Line;
		}
	}

	internal override void CopyFrom(NumericValueBase source, CopyContext context)
	{
		Geometry other = (Geometry)source;
		base.CopyFrom(other, context);
		this.width = other.width;
		this.minWidthEmu = other.minWidthEmu;
		this.compoundStyle = other.compoundStyle;
		this.fill = other.fill;
		this.maxWidthEmu = other.maxWidthEmu;
		this.dashStyle = other.dashStyle;
		this.visible = other.visible;
	}

	internal override bool IsEqualTo(NumericValueBase source)
	{
		Geometry other = (Geometry)source;
		return this.width == other.width && this.minWidthEmu == other.minWidthEmu && this.compoundStyle == other.compoundStyle && this.fill == other.fill && this.maxWidthEmu == other.maxWidthEmu && this.dashStyle == other.dashStyle && this.visible == other.visible && base.IsEqualTo(source);
	}

	public override double Width
	{
		get
		{
			return UnitConverter3.ConvertUnits(this.width);
		}
		set
		{
			this.width = UnitConverter3.ConvertUnits(value);
		}
	}

	public override double Height
	{
		get
		{
			return UnitConverter3.EmuToPoints(this.minWidthEmu);
		}
		set
		{
			this.minWidthEmu = UnitConverter3.PointsToEmu(value);
			this.maxWidthEmu = this.minWidthEmu;
		}
	}

	internal EntryMode GetFill()
	{
		return this.fill;
	}

	internal void SetFill(EntryMode value)
	{
		this.fill = value;
	}

	internal int GetCompoundStyle()
	{
		return this.compoundStyle;
	}

	internal void SetCompoundStyle(int value)
	{
		this.compoundStyle = value;
	}

	internal int GetDashStyle()
	{
		return this.dashStyle;
	}

	internal void SetDashStyle(int value)
	{
		this.dashStyle = value;
	}

	internal bool GetVisible()
	{
		return this.visible;
	}

	internal void SetVisible(bool value)
	{
		this.visible = value;
	}

	internal int GetMinWidth()
	{
		return this.minWidthEmu;
	}

	internal void SetMinWidth(int value)
	{
		this.minWidthEmu = value;
	}

	internal int GetMaxWidth()
	{
		return this.maxWidthEmu;
	}

	internal void SetMaxWidth(int value)
	{
		this.maxWidthEmu = value;
	}

	internal bool IsHidden()
	{
		return this.isHidden;
	}

	internal void SetHidden(bool value)
	{
		this.isHidden = value;
	}
}
