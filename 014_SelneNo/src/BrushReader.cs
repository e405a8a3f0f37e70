/*
 * Reads one brush definition from a node reader and turns it into a brush object. TryRead opens an
 * execution scope, compares the scope context's name with five string-table keys, and dispatches
 * to a reader for that kind of brush. Each per-kind reader pulls named attributes from the shared
 * GarmenixNodeReader. Some attributes are required, and a missing one fails the whole read; the
 * others are applied only when present. A false return always comes with a null brush, meaning
 * either no kind matched or a required attribute was missing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Rendering;

internal sealed class BrushReader
{
    /// <summary>
    /// Single source for every attribute read; all per-kind readers query it by attribute name.
    /// </summary>
    private GarmenixNodeReader _reader;

    public BrushReader(GarmenixNodeReader reader)
    {
        _reader = reader;
    }

    public bool TryRead(out BrushBase brush)
    {
        // The scope is disposed on every exit, including the early returns from each matching
        // branch.
        using (ExecutionScope scope = new ExecutionScope(ExecutionScope.GetCurrent().GetContext().aane(0)))
        {
            string name = scope.GetContext().aamw();
            // Names are compared by ordinal string equality in this fixed order, and the first
            // match decides the brush kind.
            if (name == StringTable.GetString(1522549586))
            {
                return TryReadSolidBrush(out brush);
            }

            if (name == StringTable.GetString(1522549581))
            {
                return TryReadImageBrush(out brush);
            }

            if (name == StringTable.GetString(1522549566))
            {
                return TryReadHatchBrush(out brush);
            }

            if (name == StringTable.GetString(1522549545))
            {
                return TryReadLinearGradientBrush(out brush);
            }

            if (name == StringTable.GetString(1522549507))
            {
                return TryReadPathGradientBrush(out brush);
            }
        }

        // Reached only when the name matched none of the five kinds.
        brush = null;
        return false;
    }

    private bool TryReadSolidBrush(out BrushBase brush)
    {
        ArgbColor color;
        // The color is the only attribute, and it is required; without it no brush is built.
        if (_reader.TryReadHexColor(StringTable.GetString(1522729989), out color))
        {
            brush = new SolidBrushHolder(color);
            return true;
        }

        brush = null;
        return false;
    }

    /// <summary>
    /// Only the image index is required. Transform, wrap mode, maximum dimension, bounds and colors
    /// are each applied only when their attribute is present, so the brush keeps its own defaults
    /// for any that are missing.
    /// </summary>
    private bool TryReadImageBrush(out BrushBase brush)
    {
        int imageIndex;
        if (_reader.TryReadInt32(StringTable.GetString(1522550307), out imageIndex))
        {
            // The index is resolved to an image through the reader's cwjy() lookup before any
            // optional attribute is read.
            ImageTextureBrush textureBrush = new ImageTextureBrush(_reader.cwjy().bszo(imageIndex));

            Transform2D transform;
            if (_reader.TryReadMatrix(StringTable.GetString(1522738946), out transform))
            {
                textureBrush.SetTransform(transform);
            }

            // WrapMode.Tile is only the starting value passed by ref; SetWrapMode runs only when
            // TryReadEnum succeeds.
            Enum wrapMode = WrapMode.Tile;
            if (_reader.TryReadEnum(StringTable.GetString(1522549755), ref wrapMode))
            {
                textureBrush.SetWrapMode((WrapMode)wrapMode);
            }

            float maxDimension;
            if (_reader.cxeb(StringTable.GetString(1522549736), out maxDimension))
            {
                textureBrush.SetMaxDimension(maxDimension);
            }

            RectangleF bounds;
            if (_reader.TryReadRectangleF(StringTable.GetString(1522549726), out bounds))
            {
                textureBrush.SetBounds(bounds);
            }

            ArgbColor[] colors;
            if (_reader.cxey(StringTable.GetString(1522549710), out colors))
            {
                textureBrush.SetColors(colors);
            }

            brush = textureBrush;
            return true;
        }

        brush = null;
        return false;
    }

    private bool TryReadHatchBrush(out BrushBase brush)
    {
        Enum hatchStyle = HatchStyle.Cross;
        ArgbColor backgroundColor;
        ArgbColor foregroundColor;
        // All three attributes are required and are read with short-circuiting, so a missing
        // background color stops the read before the foreground color or the style is looked up.
        if (_reader.TryReadHexColor(StringTable.GetString(1522549695), out backgroundColor)
            && _reader.TryReadHexColor(StringTable.GetString(1522549653), out foregroundColor)
            && _reader.TryReadEnum(StringTable.GetString(1522549635), ref hatchStyle))
        {
            // The constructor takes the foreground color before the background color, the reverse
            // of the order in which they were read.
            brush = new HatchBrush2((HatchStyle)hatchStyle, foregroundColor, backgroundColor);
            return true;
        }

        brush = null;
        return false;
    }

    private bool TryReadLinearGradientBrush(out BrushBase brush)
    {
        RectangleF rectangle;
        double angle;
        bool isAngleScalable;
        // The rectangle, angle and scalable flag are required; every attribute after the
        // constructor is optional.
        if (_reader.TryReadRectangleF(StringTable.GetString(1522549362), out rectangle)
            && _reader.TryReadDouble(StringTable.GetString(1522549346), out angle)
            && _reader.TryReadBoolean(StringTable.GetString(1522549334), out isAngleScalable))
        {
            LinearGradientBrush2 gradientBrush = new LinearGradientBrush2(rectangle, angle, isAngleScalable);

            ArgbColor color;
            // One color variable serves first for the start color and then for the end color; each
            // setter runs only when its own read succeeded.
            if (_reader.TryReadHexColor(StringTable.GetString(1522549319), out color))
            {
                gradientBrush.SetStartColor(color);
            }

            if (_reader.TryReadHexColor(StringTable.GetString(1522549302), out color))
            {
                gradientBrush.SetEndColor(color);
            }

            Transform2D transform;
            if (_reader.TryReadMatrix(StringTable.GetString(1522738946), out transform))
            {
                gradientBrush.SetTransform(transform);
            }

            Enum wrapMode = WrapMode.Tile;
            if (_reader.TryReadEnum(StringTable.GetString(1522549755), ref wrapMode))
            {
                gradientBrush.SetWrapMode((WrapMode)wrapMode);
            }

            float[] values;
            // The same float array variable is reused for the second array below; bews and bewq
            // each receive only their own successful read.
            if (_reader.cxeb(StringTable.GetString(1522549287), out values))
            {
                gradientBrush.bews(values);
            }

            if (_reader.cxeb(StringTable.GetString(1522549264), out values))
            {
                gradientBrush.bewq(values);
            }

            ColorStop[] colorStops;
            if (_reader.cxey(StringTable.GetString(1522549263), out colorStops))
            {
                gradientBrush.bewo(colorStops);
            }

            brush = gradientBrush;
            return true;
        }

        brush = null;
        return false;
    }

    private bool TryReadPathGradientBrush(out BrushBase brush)
    {
        GarmenixPath path;
        PointF center;
        // Both the path and the center point are required before any brush is built.
        if (_reader.TryReadPath(StringTable.GetString(1522548837), out path)
            && _reader.cxel(StringTable.GetString(1522549473), out center))
        {
            // Only the first element of the read path is used, cast back to GarmenixPath.
            PathGradientBrush2 gradientBrush = new PathGradientBrush2((GarmenixPath)path[0], center);

            float[] values;
            if (_reader.cxeb(StringTable.GetString(1522549287), out values))
            {
                gradientBrush.bews(values);
            }

            if (_reader.cxeb(StringTable.GetString(1522549264), out values))
            {
                gradientBrush.bewq(values);
            }

            Transform2D transform;
            if (_reader.TryReadMatrix(StringTable.GetString(1522738946), out transform))
            {
                gradientBrush.SetTransform(transform);
            }

            Enum wrapMode = WrapMode.Tile;
            if (_reader.TryReadEnum(StringTable.GetString(1522549755), ref wrapMode))
            {
                gradientBrush.SetWrapMode((WrapMode)wrapMode);
            }

            ArgbColor centerColor;
            if (_reader.TryReadHexColor(StringTable.GetString(1522549459), out centerColor))
            {
                // The center color, surround colors and focus scales are assigned directly to
                // brush fields rather than through setters, each one only when read.
                gradientBrush.dqsy = centerColor;
            }

            ColorStop[] colorStops;
            if (_reader.cxey(StringTable.GetString(1522549263), out colorStops))
            {
                gradientBrush.bewo(colorStops);
            }

            ArgbColor[] surroundColors;
            if (_reader.cxey(StringTable.GetString(1522549453), out surroundColors))
            {
                gradientBrush.dqtb = surroundColors;
            }

            PointF focusScales;
            if (_reader.cxel(StringTable.GetString(1522549432), out focusScales))
            {
                gradientBrush.dqta = focusScales;
            }

            brush = gradientBrush;
            return true;
        }

        brush = null;
        return false;
    }
}
