/*
 * Holds pen settings as plain fields and converts them to and from an OutlinePen, scaling the
 * width by a DPI value where 72 means no scaling. A pen is built either from a color or from a
 * brush, and ToNativePen uses the color only for a SolidColor pen with no brush. FromNativePen
 * copies the native settings back and divides the width by the same factor, so a round trip at one
 * DPI returns the original width. Dash patterns are carried over only with non-solid dash styles,
 * and compound arrays only when they are non-empty.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class BorderPen
{
    private float _width;
    private System.Drawing.Drawing2D.LineCap _startCap;
    private System.Drawing.Drawing2D.LineCap _endCap;
    private System.Drawing.Drawing2D.DashCap _dashCap;
    private System.Drawing.Drawing2D.LineJoin _lineJoin;
    private System.Drawing.Drawing2D.DashStyle _dashStyle;
    private float[] _dashPattern;
    private float _miterlimit;
    private System.Drawing.Drawing2D.PenType _penType;
    /// <summary>
    /// Stays Empty for a brush-built pen until PenColor is set.
    /// </summary>
    private Color _color = Color.Empty;
    private System.Drawing.Brush _brush = null;
    /// <summary>
    /// Only FromNativePen fills this field, from the native pen's Brush, while _brush receives the
    /// native PenBrush.
    /// </summary>
    private System.Drawing.Brush _penBrush = null;
    private float _dashOffset;
    private float[] _customCapData;
    /// <summary>
    /// Defaults to true and is exposed as IsEnabled; neither conversion reads it.
    /// </summary>
    private bool _cloneCaps = true;

    /// <summary>
    /// Leaves _color Empty; as long as brush is not null, ToNativePen builds the native pen from
    /// it.
    /// </summary>
    public BorderPen(System.Drawing.Brush brush, float width)
    {
        _brush = brush;
        _width = width;
        _startCap = System.Drawing.Drawing2D.LineCap.Flat;
        _endCap = System.Drawing.Drawing2D.LineCap.Flat;
        _dashCap = System.Drawing.Drawing2D.DashCap.Flat;
        _lineJoin = System.Drawing.Drawing2D.LineJoin.Miter;
        _dashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        _dashPattern = null;
        _miterlimit = 1.0f;
        // PenType stays SolidColor, and ToNativePen uses the brush whenever one is set or PenType
        // is not SolidColor.
        _penType = System.Drawing.Drawing2D.PenType.SolidColor;
        _dashOffset = 0.0f;
        _customCapData = null;
    }

    public BorderPen(Color color, float width)
    {
        _color = color;
        _width = width;
        _startCap = System.Drawing.Drawing2D.LineCap.Flat;
        _endCap = System.Drawing.Drawing2D.LineCap.Flat;
        _dashCap = System.Drawing.Drawing2D.DashCap.Flat;
        _lineJoin = System.Drawing.Drawing2D.LineJoin.Miter;
        _dashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        _dashPattern = null;
        _miterlimit = 1.0f;
        _penType = System.Drawing.Drawing2D.PenType.SolidColor;
        _brush = null;
        _dashOffset = 0.0f;
        _customCapData = null;
    }
    /// <summary>
    /// Uses the same defaults as the color-and-width constructor, with a width of 1.
    /// </summary>
    public BorderPen(Color color)
    {
        _color = color;
        _width = 1.0f;
        _startCap = System.Drawing.Drawing2D.LineCap.Flat;
        _endCap = System.Drawing.Drawing2D.LineCap.Flat;
        _dashCap = System.Drawing.Drawing2D.DashCap.Flat;
        _lineJoin = System.Drawing.Drawing2D.LineJoin.Miter;
        _dashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
        _dashPattern = null;
        _miterlimit = 1.0f;
        _penType = System.Drawing.Drawing2D.PenType.SolidColor;
        _brush = null;
        _dashOffset = 0.0f;
        _customCapData = null;
    }

    public Color PenColor
    {
        get
        {
            return _color;
        }
        set
        {
            _color = value;
        }
    }
    public float Width
    {
        get
        {
            return _width;
        }
        set
        {
            _width = value;
        }
    }

    public System.Drawing.Drawing2D.LineCap StartCap
    {
        get
        {
            return _startCap;
        }
        set
        {
            _startCap = value;
        }
    }

    public System.Drawing.Drawing2D.LineCap EndCap
    {
        get
        {
            return _endCap;
        }
        set
        {
            _endCap = value;
        }
    }

    public System.Drawing.Drawing2D.DashCap DashCap
    {
        get
        {
            return _dashCap;
        }
        set
        {
            _dashCap = value;
        }
    }
    public System.Drawing.Drawing2D.LineJoin LineJoin
    {
        get
        {
            return _lineJoin;
        }
        set
        {
            _lineJoin = value;
        }
    }

    public System.Drawing.Drawing2D.DashStyle DashStyle
    {
        get
        {
            return _dashStyle;
        }
        set
        {
            _dashStyle = value;
        }
    }

    public float MiterLimit
    {
        get
        {
            return _miterlimit;
        }
        set
        {
            _miterlimit = value;
        }
    }
    
    public System.Drawing.Drawing2D.PenType PenType
    {
        get
        {
            return _penType;
        }
        set
        {
            _penType = value;
        }
    }
    public System.Drawing.Brush Brush
    {
        get
        {
            return _brush;
        }
        set
        {
            _brush = value;
        }
    }
    internal System.Drawing.Brush SecondaryBrush
    {
        get
        {
            return _penBrush;
        }
        set
        {
            _penBrush = value;
        }
    }
    public float DashOffset
    {
        get
        {
            return _dashOffset;
        }
        set
        {
            _dashOffset = value;
        }
    }

    public bool IsEnabled
    {
        get
        {
            return _cloneCaps;
        }
        set
        {
            _cloneCaps = value;
        }
    }

    public float[] CompoundArray
    {
        get
        {
            return _customCapData;
        }
        set
        {
            _customCapData = value;
        }
    }

    /// <summary>
    /// A null assignment is ignored, and any non-null pattern also switches DashStyle to Custom.
    /// The stored pattern is passed to the native pen only while the style is not Solid.
    /// </summary>
    public float[] CustomDashPattern
    {
        get
        {
            return _dashPattern;
        }
        set
        {
            if (value != null)
            {
                _dashPattern = value;
                _dashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
            }
        }
    }


    /// <summary>
    /// Uses 72 DPI, so the width is copied unscaled.
    /// </summary>
    internal static OutlinePen ToNativePen(BorderPen pen)
    {
        return ToNativePen(pen, 72);
    }
    internal static OutlinePen ToNativePen(BorderPen pen, float dpi)
    {
        OutlinePen spp;
        if (pen.PenType == System.Drawing.Drawing2D.PenType.SolidColor && pen.Brush == null)
            spp = new OutlinePen(pen.PenColor);
        else
            spp = new OutlinePen(pen.Brush);
        // Scales the width by dpi/72; for example, 1.5 at 96 DPI becomes 2.0.
        spp.Width = pen.Width*dpi/72;
        spp.StartCap = pen.StartCap;
        spp.EndCap = pen.EndCap;
        spp.DashCap = pen.DashCap;
        spp.DashStyle = pen.DashStyle;
        spp.LineJoin = pen.LineJoin;
        // The default 1.0 is not copied, so default pens keep the native miter limit.
        if (pen.MiterLimit != 1.0f)
            spp.MiterLimit = pen.MiterLimit;
        // With the Solid style no pattern is passed, even if one is stored.
        if (pen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
            spp.DashPattern = pen.CustomDashPattern;
        spp.DashOffset = pen.DashOffset;

        // An empty compound array is treated the same as none.
        if (pen.CompoundArray != null && pen.CompoundArray.Length != 0)
            spp.CompoundArray = pen.CompoundArray;

        return spp;
    }
    public static BorderPen FromNativePen(OutlinePen spp)
    {
        return FromNativePen(spp, 72);
    }
    /// <summary>
    /// Returns null for null input. Otherwise the width is scaled by 72/dpi, the inverse of
    /// ToNativePen, so 2.0 at 96 DPI becomes 1.5.
    /// </summary>
    public static BorderPen FromNativePen(OutlinePen spp, float dpi)
    {
        if (spp == null)
            return null;

        float w = spp.Width*72/dpi;
        BorderPen pen = null;
        // A SolidColor native pen starts from its Color, but a non-null PenBrush is still stored
        // as Brush below, which makes a later ToNativePen build from that brush.
        if (spp.PenType == System.Drawing.Drawing2D.PenType.SolidColor)
            pen = new BorderPen(spp.Color, w);
        else
            pen = new BorderPen(spp.PenBrush, w);
        if (spp.PenBrush != null)
            pen.Brush = spp.PenBrush;
        if (spp.Brush != null)
        {
            pen.SecondaryBrush = spp.Brush;
            pen.PenType = spp.PenType;
        }
        pen.StartCap = spp.StartCap;
        pen.EndCap = spp.EndCap;
        pen.DashCap = spp.DashCap;
        pen.DashOffset = spp.DashOffset;
        pen.MiterLimit = spp.MiterLimit;
        pen.DashStyle = spp.DashStyle;
        // Writes the field directly instead of going through CustomDashPattern, so the DashStyle
        // just copied is not replaced with Custom.
        if (spp.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
            pen._dashPattern = spp.DashPattern;
        pen.LineJoin = spp.LineJoin;
        // Set unconditionally, so the final PenType matches the native pen whether or not the
        // Brush branch above ran.
        pen.PenType = spp.PenType;
        // Any exception while reading the native compound array is swallowed, which leaves
        // CompoundArray null.
        try
        {
            if (spp.CompoundArray != null && spp.CompoundArray.Length != 0)
                pen.CompoundArray = spp.CompoundArray;
        }
        catch { }
        return pen;
    }

    /// <summary>
    /// Sets both line caps and the dash cap in one call and leaves every other setting unchanged.
    /// </summary>
    internal void SetCaps(System.Drawing.Drawing2D.LineCap start, System.Drawing.Drawing2D.LineCap end, System.Drawing.Drawing2D.DashCap dashcap)
    {
        _startCap = start;
        _endCap = end;
        _dashCap = dashcap;
    }
}
