using System;

/// <summary>
/// Base class for brushes
/// </summary>
internal class BrushBase
{
    private readonly BrushKind brushKind;

    /// <summary>
    /// Initializes a new instance of the <see cref="BrushBase"/> class.
    /// </summary>
    /// <param name="type">The type.</param>
    protected BrushBase(BrushKind type)
    {
        this.brushKind = type;
    }

    /// <summary>
    /// Creates new solid brush
    /// </summary>
    /// <returns>Solid brush</returns>
    public static BrushBase CreateDefault()
    {
        return new SolidFillBrush(RgbColor.Empty);
    }

    /// <returns>
    /// The <see cref="BrushKind"/> of this brush.
    /// </returns>
    public BrushKind GetBrushType()
    {
        return brushKind;
    }

    /// <summary>
    /// Returns a <see cref="string"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="string"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // Returns an empty string when the runtime type does not match the declared kind; an
        // unknown kind throws.
        string result = string.Empty;
        switch (this.GetBrushType())
        {
            case BrushKind.Solid:
                var sb = this as SolidFillBrush;
                if (sb != null)
                {
                    result = string.Format(StringTable.DecodeString(2109497377), sb.GetBrush());
                }

                break;
            case BrushKind.Hatch:
                var hb = this as HatchBrushData;
                if (hb != null)
                {
                    result = string.Format(StringTable.DecodeString(2109497414), hb.GetHatchStyle(), hb.GetForeColor(), hb.GetBackColor());
                }

                break;
            case BrushKind.Texture:
                var tb = this as ImageFill;
                if (tb != null)
                {
                    result = string.Format(StringTable.DecodeString(2109499323));
                }

                break;
            case BrushKind.LinearGradient:
                var lgb = this as GradientBrush;
                if (lgb != null)
                {
                    result = string.Format(StringTable.DecodeString(2109499308), lgb.GetStartColor(), lgb.GetStartPoint(), lgb.GetEndColor(), lgb.GetEndPoint());
                }
                break;
            case BrushKind.PathGradient:
                var pgb = this as PathGradientBrush2;
                if (pgb != null)
                {
                    result = string.Format(StringTable.DecodeString(2109499191), pgb.GetCenterPoint(), pgb.GetCenterColor());
                }
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return result;
    }
}
