/*
 * Maps the line settings of a CellData shape between a numeric-keyed TagTable and a
 * ColumnFormatter2. ApplyTo reads the store through the getters and pushes the values into the
 * formatter. Load does the reverse: it takes an IFillOwner's formatter and writes its values
 * through the setters. Each getter supplies its own default when a key is absent, and the
 * compound-type and dash setters remove their key for the default value. GetPropertyStore fetches
 * the table from the shape's drawing context on every access.
 */
using System;
using System.Drawing;

internal sealed class LineFormatAccessor
{
    private CellData shape;

    internal LineFormatAccessor(CellData shape)
    {
        this.shape = shape;
    }

    /// <summary>
    /// Sets the fill kind. A hidden line gives None, and a default color at key 448 gives
    /// Automatic. Otherwise the kind is Solid and the colors are copied. Transparency is copied
    /// only when the opacity key exists, rounded to two places (0.333 becomes 0.33).
    /// </summary>
    internal void ApplyTo(ColumnFormatter2 format)
    {
        if (!IsVisibleFlag())
        {
            format.aaah(FillKind2.None);
        }
        else if (IsFilled())
        {
            format.aaah(FillKind2.Automatic);
        }
        else
        {
            format.aaah(FillKind2.Solid);
            format.aaat().ajjn(GetColor());
            format.aaat().ajjo(GetBackColor());
            if (GetFlag(br.LineOpacity))
            {
                format.aaat().ajjm(Math.Round(GetTransparency(), 2));
            }
        }
        // Most properties are copied only when their key exists, so formatter defaults stay in
        // place. Weight is always copied because GetWeight supplies its own default.
        if (GetFlag(br.LineStyle))
        {
            format.aovh(GetCompoundType());
        }
        format.aovh(GetWeight());
        if (GetFlag(br.LineDashing))
        {
            format.aovh(GetDashStyle());
        }
        GetFlag(br.LineDashVariant);
        GetFlag(br.LineDashOffset);
        // Start-side caps and arrows go through aovh and end-side ones through aovf, with the
        // overload picked by the value's type.
        if (GetFlag(br.LineStartCap))
        {
            format.aovh(GetCapStart());
        }
        if (GetFlag(br.LineStartArrowSize))
        {
            format.aovh(GetStartArrowSize());
        }
        if (GetFlag(br.LineStartArrow))
        {
            format.aovh(GetStartArrow());
        }
        if (GetFlag(br.LineEndCap))
        {
            format.aovf(GetCapEnd());
        }
        if (GetFlag(br.LineEndArrowSize))
        {
            format.aovf(GetEndArrowSize());
        }
        if (GetFlag(br.LineEndArrow))
        {
            format.aovf(GetEndArrow());
        }
    }

    internal void Load(IFillOwner owner)
    {
        // A styled shape whose owner has no aggj is left untouched.
        if (shape.IsStyled && owner.aggj == null)
        {
            return;
        }
        ColumnFormatter2 format = owner.aggu();
        // Visibility is set true first, so every fill kind except None ends up visible. SetColor
        // also sets it again.
        SetVisibleFlag(true);
        switch (format.aaam())
        {
            case FillKind2.None:
                SetVisibleFlag(false);
                break;
            case FillKind2.Solid:
                SetColor(format.aaat().ajjo());
                // SetTransparency stores 1 minus the value as opacity at key 449.
                SetTransparency((double)format.aaat().ajjt());
                break;
            case FillKind2.Gradient:
                SetColor(format.aaau().vuw());
                SetTransparency((double)format.aaau().vuy());
                SetBackColor(format.aaau().vut());
                break;
            case FillKind2.Pattern:
                // Pattern fills carry only a foreground color. Texture fills copy nothing.
                SetColor(format.aaax());
                break;
            case FillKind2.Texture:
                break;
        }
        if (format.aovf(iqg.CompoundType))
        {
            SetCompoundType(format.aovg());
        }
        if (format.aovf(iqg.Weight))
        {
            SetWeight(format.aovs());
        }
        if (format.aovf(iqg.DashStyle))
        {
            SetDashStyle(format.aovi());
        }
        format.aovf(iqg.DashVariant);
        format.aovf(iqg.DashOffset);
        if (format.aovf(iqg.BeginCap))
        {
            SetCapStart(format.aovl());
        }
        if (format.aovf(iqg.BeginArrow))
        {
            // Arrow type and size are written together under the arrow check. The size has no
            // check of its own.
            SetStartArrow(format.aovn());
            SetStartArrowSize(format.aovm());
        }
        if (format.aovf(iqg.EndCap))
        {
            SetCapEnd(format.aovo());
        }
        if (format.aovf(iqg.EndArrow))
        {
            SetEndArrow(format.aovq());
            SetEndArrowSize(format.aovp());
        }
    }

    internal TagTable GetPropertyStore()
    {
        return shape.GetDrawingContext().agae();
    }

    public bool IsVisibleFlag()
    {
        // Pictures and OLE objects default to hidden and everything else to visible. The stored
        // bit at (511, 3) overrides either default, and with a null shape the default stays true.
        bool flag = true;
        if (shape != null)
        {
            ShapeKind4 kind = shape.GetKind();
            if (kind == ShapeKind4.Picture || kind == ShapeKind4.OleObject)
            {
                flag = false;
            }
        }
        return GetPropertyStore().GetBit(511, 3, flag);
    }

    public void SetVisibleFlag(bool val)
    {
        GetPropertyStore().SetBit(511, 3, val);
    }

    public CompoundBorder GetCompoundType()
    {
        // An absent key reads as 0, which is Single. Values outside 0 to 4 also fall back to
        // Single.
        switch (GetPropertyStore().GetInt((ushort)461, 0))
        {
            case 0:
                return CompoundBorder.Single;
            case 1:
                return CompoundBorder.ThinThin;
            case 2:
                return CompoundBorder.ThickThin;
            case 3:
                return CompoundBorder.ThinThick;
            case 4:
                return CompoundBorder.ThickBetweenThin;
            default:
                return CompoundBorder.Single;
        }
    }

    public void SetCompoundType(CompoundBorder val)
    {
        int num = 0;
        switch (val)
        {
            case CompoundBorder.Single:
                num = 0;
                break;
            case CompoundBorder.ThinThin:
                num = 1;
                break;
            case CompoundBorder.ThickThin:
                num = 2;
                break;
            case CompoundBorder.ThinThick:
                num = 3;
                break;
            case CompoundBorder.ThickBetweenThin:
                num = 4;
                break;
        }
        // Single is stored by removing key 461, which reads back as Single.
        if (num == 0)
        {
            GetPropertyStore().Remove((ushort)461);
        }
        else
        {
            GetPropertyStore().Set((ushort)461, AccessMode.Value, num);
        }
    }

    internal bool IsFilled()
    {
        return GetPropertyStore().IsDefaultColor(448);
    }

    public Color GetColor()
    {
        Color result = GetPropertyStore().GetColor((ushort)448, Color.Black);
        // When ColorHelper.alkd accepts the stored color, Black is returned instead.
        if (ColorHelper.alkd(result))
        {
            return Color.Black;
        }
        return result;
    }

    public void SetColor(Color val)
    {
        // Setting a color also marks the line visible.
        GetPropertyStore().Set((ushort)448, AccessMode.Color, val);
        SetVisibleFlag(true);
    }

    public Color GetBackColor()
    {
        return GetPropertyStore().GetColor((ushort)450, Color.White);
    }

    public void SetBackColor(Color val)
    {
        GetPropertyStore().Set((ushort)450, AccessMode.Color, val);
    }

    public DashStyle2 GetDashStyle()
    {
        int num = 0;
        // Key 462 holds the dash code, and code 2 is split by key 471, where 1 means RoundDot. An
        // absent key gives Solid, but an unlisted code such as 5 gives Dash.
        switch (GetPropertyStore().GetInt((ushort)462, num))
        {
            case 0:
                return DashStyle2.Solid;
            case 2:
                if (GetPropertyStore().GetInt((ushort)471, 0) == 1)
                {
                    return DashStyle2.RoundDot;
                }
                return DashStyle2.SquareDot;
            case 6:
                return DashStyle2.Dash;
            case 8:
                return DashStyle2.DashDot;
            case 7:
                return DashStyle2.DashLongDash;
            case 9:
                return DashStyle2.DashLongDashDot;
            case 10:
                return DashStyle2.DashDotDot;
            default:
                return DashStyle2.Dash;
        }
    }

    public void SetDashStyle(DashStyle2 val)
    {
        int num = 0;
        // Key 471 is cleared first so an earlier RoundDot marker cannot turn a later SquareDot
        // into RoundDot. Only RoundDot writes it again.
        GetPropertyStore().Remove((ushort)471);
        switch (val)
        {
            case DashStyle2.Solid:
                num = 0;
                break;
            case DashStyle2.SquareDot:
                num = 2;
                break;
            case DashStyle2.RoundDot:
                GetPropertyStore().Set((ushort)471, AccessMode.Value, 1);
                num = 2;
                break;
            case DashStyle2.Dash:
                num = 6;
                break;
            case DashStyle2.DashDot:
                num = 8;
                break;
            case DashStyle2.DashLongDash:
                num = 7;
                break;
            case DashStyle2.DashLongDashDot:
                num = 9;
                break;
            case DashStyle2.DashDotDot:
                num = 10;
                break;
        }
        if (num == 0)
        {
            GetPropertyStore().Remove((ushort)462);
        }
        else
        {
            GetPropertyStore().Set((ushort)462, AccessMode.Value, num);
        }
    }

    public double GetTransparency()
    {
        // Transparency and opacity are complements. A missing opacity key reads as 1, giving
        // transparency 0, and a stored 0.25 gives 0.75.
        double result = 1.0;
        return result - GetOpacityRaw();
    }

    public void SetTransparency(double val)
    {
        SetOpacityRaw(1.0 - val);
    }

    internal double GetOpacityRaw()
    {
        return GetPropertyStore().GetFloat((ushort)449, 1f);
    }

    internal void SetOpacityRaw(double value)
    {
        GetPropertyStore().SetFloat((ushort)449, (float)value);
    }

    internal bool GetFlag(br id)
    {
        return GetPropertyStore().Contains((ushort)id);
    }

    public double GetWeight()
    {
        // The default 9525 gives 9525 / 12700 = 0.75. In legacy compatibility mode with effects
        // present, the default comes from agiq() instead.
        int def = 9525;
        if (shape.GetPresentation().bcwg().IsLegacyCompatibility() && shape.GetEffects() != null)
        {
            def = shape.GetEffects().agiq();
        }
        return GetPropertyStore().GetInt((ushort)459, def) / 12700f;
    }

    public void SetWeight(double value)
    {
        // Adding 0.5 before truncation rounds to the nearest unit. 1.5 becomes 19050, and 0.00004
        // becomes 1.
        GetPropertyStore().Set((ushort)459, AccessMode.Value, (int)(value * 12700.0 + 0.5));
    }

    internal duj GetCapStart()
    {
        return (duj)GetPropertyStore().GetInt((ushort)464, 0);
    }

    internal void SetCapStart(duj value)
    {
        GetPropertyStore().Set((ushort)464, AccessMode.Value, (int)value);
    }

    internal ant GetStartArrow()
    {
        // Arrow type and size read as 1 when absent. The cap keys read as 0.
        return (ant)GetPropertyStore().GetInt((ushort)466, 1);
    }

    internal void SetStartArrow(ant value)
    {
        GetPropertyStore().Set((ushort)466, AccessMode.Value, (int)value);
    }

    internal cdk GetStartArrowSize()
    {
        return (cdk)GetPropertyStore().GetInt((ushort)467, 1);
    }

    internal void SetStartArrowSize(cdk value)
    {
        GetPropertyStore().Set((ushort)467, AccessMode.Value, (int)value);
    }

    internal duj GetCapEnd()
    {
        return (duj)GetPropertyStore().GetInt((ushort)465, 0);
    }

    internal void SetCapEnd(duj value)
    {
        GetPropertyStore().Set((ushort)465, AccessMode.Value, (int)value);
    }

    internal ant GetEndArrow()
    {
        return (ant)GetPropertyStore().GetInt((ushort)468, 1);
    }

    internal void SetEndArrow(ant value)
    {
        GetPropertyStore().Set((ushort)468, AccessMode.Value, (int)value);
    }

    internal cdk GetEndArrowSize()
    {
        return (cdk)GetPropertyStore().GetInt((ushort)469, 1);
    }

    internal void SetEndArrowSize(cdk value)
    {
        GetPropertyStore().Set((ushort)469, AccessMode.Value, (int)value);
    }
}
