/*
 * Holds the attributes of a pen record (style bits, width, brush style and color, hatch index,
 * dash pattern and pen color) and turns them into a Pen4 for drawing. Equals and GetHashCode both
 * cover the same eight fields. CreateRenderer first picks a fill from the brush style. It then
 * decodes four masked fields of the pen style in turn: type, dash, end cap and join. The device
 * context supplies the world matrix, the fallback colors and the miter limit.
 */
using System;
using System.Text;

internal sealed class PenObject2 : PenStyleBase
{
	private PenStyle2 penStyle;
	private uint penWidth;
	private BrushStyle brushStyle;
	private PackedColor5 brushColor;
	private uint hatchStyle;
	private uint styleCount;
	private uint[] dashPattern;
	private ImageBlock penColor;

    internal override PenStyle2 GetPenStyle()
	{
		return penStyle;
	}

    internal override void SetPenStyle(PenStyle2 a)
	{
		penStyle = a;
	}

	internal uint GetPenWidth()
	{
		return penWidth;
	}

	internal void SetPenWidth(uint a)
	{
		penWidth = a;
	}

    internal override int GetBaseWidth()
	{
		return (int)GetPenWidth();
	}

	internal BrushStyle GetBrushStyle()
	{
		return brushStyle;
	}

	internal void SetBrushStyle(BrushStyle a)
	{
		brushStyle = a;
	}

    internal override PackedColor5 GetBrush()
	{
		return brushColor;
	}

    internal override void SetBrush(PackedColor5 a)
	{
		brushColor = a;
	}

	internal uint GetHatchStyle()
	{
		return hatchStyle;
	}

	internal void SetHatchStyle(uint a)
	{
		hatchStyle = a;
	}

	internal uint GetStyleCount()
	{
		return styleCount;
	}

	internal void SetStyleCount(uint a)
	{
		styleCount = a;
	}

	internal uint[] GetDashPattern()
	{
		return dashPattern;
	}

	internal void SetDashPattern(uint[] a)
	{
		dashPattern = a;
	}

	internal ImageBlock GetPenColor()
	{
		return penColor;
	}

	internal void SetPenColor(ImageBlock a)
	{
		penColor = a;
	}

    /// <summary>
    /// MemberwiseClone is shallow: the clone shares the dash pattern array and the reference-typed
    /// colors with this pen, so changing an array element affects both.
    /// </summary>
    internal override PenStyleBase Clone()
	{
		return (PenStyleBase)MemberwiseClone();
	}

    public override string ToString()
    {
        // The format string comes from the resource table and takes eight arguments; the dash
        // pattern is not among them.
        string format = ResourceStrings2.GetString(-923734806);
        object[] args = new object[8];
        args[0] = GetPenStyle();
        args[1] = GetPenWidth();
        args[2] = GetBaseWidth();
        args[3] = GetBrushStyle();
        args[4] = GetBrush();
        args[5] = GetHatchStyle();
        args[6] = GetStyleCount();
        args[7] = GetPenColor();
        string text = string.Format(format, args);
        return text;
    }

    protected bool EqualsCore(PenObject2 other)
    {
        return penStyle == other.penStyle
               && penWidth == other.penWidth
               && brushStyle == other.brushStyle
               && Equals(brushColor, other.brushColor)
               && hatchStyle == other.hatchStyle
               && styleCount == other.styleCount
               && TextLayout2.ArraysEqual(dashPattern, other.dashPattern)
               && Equals(GetPenColor(), other.GetPenColor());
    }

    public override bool Equals(object incomingObject)
    {
        if (incomingObject == null) return false;
        if (ReferenceEquals(this, incomingObject)) return true;
        // An exact type check, so only another PenObject2 reaches EqualsCore.
        if (incomingObject.GetType() != GetType()) return false;
        return EqualsCore((PenObject2) incomingObject);
    }

    public override int GetHashCode()
    {
        // Each field is mixed in by xor and then multiplied by 397. Null colors contribute 0,
        // which agrees with Equals treating two nulls as equal.
        int hash = (int)penStyle*397;
        hash = (hash ^ (int)penWidth)*397;
        hash = (hash ^ (ushort)brushStyle)*397;
        hash = (hash ^ (brushColor != null ? brushColor.GetHashCode() : 0))*397;
        hash = (hash ^ (int)hatchStyle)*397;
        hash = (hash ^ (int)styleCount)*397;
        hash = (hash ^ ArrayHelper.GetArrayHashCode(dashPattern))*397;
        return hash ^ (GetPenColor() != null ? GetPenColor().GetHashCode() : 0);
    }

    public override Pen4 CreateRenderer(DeviceContext context)
    {
        // A PS_NULL pen draws nothing, so callers get null instead of a renderer.
        if (GetPenStyle() == PenStyle2.PS_NULL) return null;
        Pen4 pen;
        // Solid fill from the brush color is the starting point; branches that need a different
        // fill dispose it first.
        DisposableResource fill = new PathAdapter(GetBrush().ToColor());
		switch (GetBrushStyle()) {
            case BrushStyle.BS_NULL:
				fill.Dispose();
				return null;

			case BrushStyle.BS_HATCHED:
				fill.Dispose();
				// Hatch indices 0 to 5 select hatch patterns. Indices 6 and 7 fall back to the
				// solid brush color, 8 and 9 to the context's null color, and 10 and 11 to its
				// foreground color. Any other value gives horizontal hatching, like 0.
				switch (GetHatchStyle()) {
					case 0:
					default:
						fill = new ArcGeometry2(HatchStyle2.Horizontal, GetBrush().ToColor());
						break;
					case 1:
						fill = new ArcGeometry2(HatchStyle2.Vertical, GetBrush().ToColor());
						break;
					case 2:
						fill = new ArcGeometry2(HatchStyle2.ForwardDiagonal, GetBrush().ToColor());
						break;
					case 3:
						fill = new ArcGeometry2(HatchStyle2.BackwardDiagonal, GetBrush().ToColor());
						break;
					case 4:
						fill = new ArcGeometry2(HatchStyle2.Cross, GetBrush().ToColor());
						break;
					case 5:
						fill = new ArcGeometry2(HatchStyle2.DiagonalCross, GetBrush().ToColor());
						break;
					case 6:
					case 7:
						fill = new PathAdapter(GetBrush().ToColor());
						break;
					case 8:
					case 9:
						fill = new PathAdapter(context.GetNullColor());
						break;
					case 10:
					case 11:
						fill = new PathAdapter(context.GetForegroundColor());
						break;
				}
				// Once the fill is chosen, the hatched case continues into the solid-brush code,
				// which builds the pen itself.
				goto case BrushStyle.BS_SOLID;

            case BrushStyle.BS_PATTERN:
                throw new NotSupportedException();

            case BrushStyle.BS_DIBPATTERN:
                throw new NotSupportedException();

            case BrushStyle.BS_DIBPATTERNPT:
                throw new NotSupportedException();

            case BrushStyle.BS_SOLID:
            case BrushStyle.BS_INDEXED:
            default:
                // This pen without a width is kept only when the type field matches neither
                // cosmetic nor geometric.
                pen = new Pen4(fill);
                var style = GetPenStyle()&PenStyle2.TypeMask;

                switch (style)
                {
                    case PenStyle2.PS_COSMETIC:
                        AffineMatrix8 worldMatrix = context.BuildWorldMatrix();
						float scaleX = Math.Abs(worldMatrix.ToArray()[0]);
						float scaleY = Math.Abs(worldMatrix.ToArray()[3]);
						// The width is the inverse of the average axis scale, so the line stays
						// about one unit wide after the world transform. Example: scales 2 and 2
						// give 2/(2+2) = 0.5.
						float cosmeticWidth = 2f/ (scaleX + scaleY);
						pen = new Pen4(fill, cosmeticWidth);
						break;
                    case PenStyle2.PS_GEOMETRIC:
						pen = new Pen4(fill, GetPenWidth());
						break;
                }

                // Dash style: matching PS_COSMETIC gives a solid line, and so does PS_INSIDEFRAME.
                style = GetPenStyle()&PenStyle2.StyleMask;
                switch (style)
                {
                    case PenStyle2.PS_COSMETIC:
                        pen.SetDashStyle(LineDashStyle.Solid);
                        break;
                    case PenStyle2.PS_DASH:
                        pen.SetDashStyle(LineDashStyle.Dash);
                        break;
                    case PenStyle2.PS_DOT:
                        pen.SetDashStyle(LineDashStyle.Dot);
                        break;
                    case PenStyle2.PS_DASHDOT:
                        pen.SetDashStyle(LineDashStyle.DashDot);
                        break;
                    case PenStyle2.PS_DASHDOTDOT:
                        pen.SetDashStyle(LineDashStyle.DashDotDot);
                        break;
                    case PenStyle2.PS_INSIDEFRAME:
                        pen.SetDashStyle(LineDashStyle.Solid);
                        break;
                    case PenStyle2.PS_USERSTYLE:
                        pen.SetDashStyle(LineDashStyle.Custom);
                        // The custom pattern has GetStyleCount() entries, each copied from the
                        // dash pattern, so that array must hold at least that many. Geometric pens
                        // scale every entry by half the average axis scale: scales 2 and 2 give
                        // (2+2)/2/2 = 1. Cosmetic pens keep scale 1.
                        float[] pattern = new float[GetStyleCount()];
						float scale = 1f; 

						if ((GetPenStyle()&PenStyle2.TypeMask) == PenStyle2.PS_GEOMETRIC)
		                {
			                AffineMatrix8 matrix = context.BuildWorldMatrix();
			                scale = (Math.Abs(matrix.ToArray()[0]) + Math.Abs(matrix.ToArray()[3]))/2/2;
		                }

		                for(int i = 0; i<GetStyleCount(); i++)
							pattern[i] = GetDashPattern()[i] * scale;
						pen.SetDashPattern(pattern);
						break;							
                    case PenStyle2.PS_ALTERNATE:
						// Alternate dotting applies only to cosmetic pens; geometric alternate
						// pens keep whatever dash style Pen4 starts with.
						if((GetPenStyle()&PenStyle2.TypeMask) == PenStyle2.PS_COSMETIC)
							pen.SetDashStyle(LineDashStyle.Dot);
						break;
                }

                // End caps: matching PS_COSMETIC rounds the start, end and dash caps. Values
                // matching no case leave the caps unchanged.
                style = GetPenStyle()&PenStyle2.EndCapMask;
                switch (style)
                {
                    case PenStyle2.PS_COSMETIC:
                        pen.SetStartCap(LineCap3.Round);
                        pen.SetEndCap(LineCap3.Round);
						pen.SetDashCap(ArcStyle.Round);
                        break;
                    case PenStyle2.PS_ENDCAP_FLAT:
                        pen.SetStartCap(LineCap3.Flat);
                        pen.SetEndCap(LineCap3.Flat);
                        break;
                    case PenStyle2.PS_ENDCAP_SQUARE:
                        pen.SetStartCap(LineCap3.Square);
                        pen.SetEndCap(LineCap3.Square);
                        break;
                }

                // Joins follow the same pattern, with PS_COSMETIC giving round joins. After that,
                // every pen takes its miter limit from the context's point size.
                style = GetPenStyle()&PenStyle2.JoinMask;
                switch (style)
                {
                    case PenStyle2.PS_JOIN_BEVEL:
                        pen.SetLineJoin(LineJoinStyle.Bevel);
                        break;
                    case PenStyle2.PS_JOIN_MITER:
                        pen.SetLineJoin(LineJoinStyle.Miter);
                        break;
                    case PenStyle2.PS_COSMETIC:
                        pen.SetLineJoin(LineJoinStyle.Round);
                        break;
                }
                pen.SetMiterLimit(context.GetPointSize());

				return pen;
		}
    }
}
