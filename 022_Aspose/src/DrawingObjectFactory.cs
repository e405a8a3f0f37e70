/*
 * Builds a brush description from the node values of the current context. TryCreateShape opens a
 * scope on the first child of the current context, reads its type name and hands off to one of
 * five builders. Each builder reads its required values through the parser and returns false with
 * a null brush if any is missing. Otherwise it creates the brush and applies each optional value
 * only when that value is present. Every lookup goes through the parser passed to the constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Rendering;

internal sealed class DrawingObjectFactory
{
    private NodeValueParser parser;

    public DrawingObjectFactory(NodeValueParser parser)
    {
        this.parser = parser;
    }

    /// <summary>
    /// The builders run while the child scope is still open, and the scope is disposed on every
    /// return path; an unknown or null type name yields false and a null brush.
    /// </summary>
    public bool TryCreateShape(out BrushBase brush)
    {
        using (ContextScope scope = new ContextScope(ContextScope.Current().Context().GetChild(0)))
        {
            string typeName = scope.Context().GetTypeName();
            if (typeName != null)
            {
                if (typeName == StringTable.DecodeString(2109717819))
                {
                    return TryCreateSolidFill(out brush);
                }

                if (typeName == StringTable.DecodeString(2109717800))
                {
                    return TryCreateImageFill(out brush);
                }

                if (typeName == StringTable.DecodeString(2109717855))
                {
                    return TryCreateHatch(out brush);
                }

                if (typeName == StringTable.DecodeString(2109717836))
                {
                    return TryCreateGradient(out brush);
                }

                if (typeName == StringTable.DecodeString(2109717866))
                {
                    return TryCreatePathGradient(out brush);
                }
            }
        }

        brush = null;
        return false;
    }

    private bool TryCreateSolidFill(out BrushBase brush)
    {
        RgbColor color;
        // The single colour is required; without it no brush is made.
        if (parser.TryGetId(StringTable.DecodeString(2109654669), out color))
        {
            brush = new SolidFillBrush(color);
            return true;
        }

        brush = null;
        return false;
    }

    private bool TryCreateImageFill(out BrushBase brush)
    {
        int dataIndex;
        if (parser.TryGetInt32(StringTable.DecodeString(2109718413), out dataIndex))
        {
            // The integer found under the key is an index handed to the parser's accessor, which
            // returns the image bytes.
            byte[] data = parser.GetAccessor().ReadData(dataIndex);
            ImageFill image = new ImageFill(data);

            AffineMatrix2 transform;
            if (parser.TryGetMatrix(StringTable.DecodeString(2109649690), out transform))
            {
                image.SetTransform(transform);
            }

            // Tile is only the starting value for the by-ref lookup; SetWrapMode is called only
            // when the lookup succeeds.
            Enum wrapMode = WrapMode.Tile;
            if (parser.TryGetEnum(StringTable.DecodeString(2109717634), ref wrapMode))
            {
                image.SetWrapMode((WrapMode)wrapMode);
            }

            float scale;
            if (parser.TryGetSingle(StringTable.DecodeString(2109717645), out scale))
            {
                image.SetScale(scale);
            }

            RectangleF rectangle;
            if (parser.TryGetRectangleF(StringTable.DecodeString(2109717695), out rectangle))
            {
                image.SetSourceRectangle(rectangle);
            }

            RgbColor[] colors;
            if (parser.TryGetIdList(StringTable.DecodeString(2109717679), out colors))
            {
                image.SetColors(colors);
            }

            brush = image;
            return true;
        }

        brush = null;
        return false;
    }

    private bool TryCreateHatch(out BrushBase brush)
    {
        // Cross is only a starting value; the brush is built only after the style lookup succeeds.
        Enum hatchStyle = HatchStyle.Cross;
        RgbColor foreColor;
        RgbColor backColor;

        // All three values are required, and the && chain stops at the first missing one, so the
        // keys after it are not read.
        if (parser.TryGetId(StringTable.DecodeString(2109717726), out foreColor)
            && parser.TryGetId(StringTable.DecodeString(2109717744), out backColor)
            && parser.TryGetEnum(StringTable.DecodeString(2109717738), ref hatchStyle))
        {
            // The constructor takes the back colour before the fore colour.
            brush = new HatchBrushData((HatchStyle)hatchStyle, backColor, foreColor);
            return true;
        }

        brush = null;
        return false;
    }

    private bool TryCreateGradient(out BrushBase brush)
    {
        RectangleF rectangle;
        double angle;
        bool reverse;
        // Rectangle, angle and reverse flag are required; the remaining values are optional.
        if (parser.TryGetRectangleF(StringTable.DecodeString(2109717531), out rectangle)
            && parser.TryGetDouble(StringTable.DecodeString(2109717515), out angle)
            && parser.TryGetBoolean(StringTable.DecodeString(2109717559), out reverse))
        {
            GradientBrush gradient = new GradientBrush(rectangle, angle, reverse);
            // The same variable serves the start and end colours, so each setter sees only the
            // value found by its own lookup.
            RgbColor color;
            if (parser.TryGetId(StringTable.DecodeString(2109717542), out color))
            {
                gradient.SetStartColor(color);
            }

            if (parser.TryGetId(StringTable.DecodeString(2109717591), out color))
            {
                gradient.SetEndColor(color);
            }

            AffineMatrix2 transform;
            // The image fill and the path gradient read the transform and wrap mode under these
            // same table entries, so all three brushes read them alike.
            if (parser.TryGetMatrix(StringTable.DecodeString(2109649690), out transform))
            {
                gradient.SetTransform(transform);
            }

            Enum wrapMode = WrapMode.Tile;
            if (parser.TryGetEnum(StringTable.DecodeString(2109717634), ref wrapMode))
            {
                gradient.SetWrapMode((WrapMode)wrapMode);
            }

            float[] values;
            // The first array sets blend positions and the second sets blend factors. Both reuse
            // the values variable and are read under keys shared with the path gradient.
            if (parser.TryGetSingleArray(StringTable.DecodeString(2109717574), out values))
            {
                gradient.SetBlendPositions(values);
            }

            if (parser.TryGetSingleArray(StringTable.DecodeString(2109717621), out values))
            {
                gradient.SetBlendFactors(values);
            }

            LayerBlend[] blends;
            // Interpolation colours come from a weighted list under a key that the path gradient
            // also reads.
            if (parser.TryGetWeightedIdList(StringTable.DecodeString(2109717614), out blends))
            {
                gradient.SetInterpolationColors(blends);
            }

            brush = gradient;
            return true;
        }

        brush = null;
        return false;
    }

    private bool TryCreatePathGradient(out BrushBase brush)
    {
        GarmenixPath path;
        PointF center;
        // A path and a centre point are both required.
        if (parser.TryGetPath(StringTable.DecodeString(2109718254), out path)
            && parser.TryGetPointF(StringTable.DecodeString(2109715332), out center))
        {
            // Only the first element of the path is used; the explicit cast throws
            // InvalidCastException if that element is another type.
            PathGradientBrush2 gradient = new PathGradientBrush2((GarmenixPath)path[0], center);

            float[] values;
            if (parser.TryGetSingleArray(StringTable.DecodeString(2109717574), out values))
            {
                gradient.SetBlendPositions(values);
            }

            if (parser.TryGetSingleArray(StringTable.DecodeString(2109717621), out values))
            {
                gradient.SetBlendFactors(values);
            }

            AffineMatrix2 transform;
            if (parser.TryGetMatrix(StringTable.DecodeString(2109649690), out transform))
            {
                gradient.SetTransform(transform);
            }

            Enum wrapMode = WrapMode.Tile;
            if (parser.TryGetEnum(StringTable.DecodeString(2109717634), ref wrapMode))
            {
                gradient.SetWrapMode((WrapMode)wrapMode);
            }

            // Centre colour, surround colours and focus scales are read only by this brush, and
            // each is applied only if found.
            RgbColor centerColor;
            if (parser.TryGetId(StringTable.DecodeString(2109715386), out centerColor))
            {
                gradient.SetCenterColor(centerColor);
            }

            LayerBlend[] blends;
            if (parser.TryGetWeightedIdList(StringTable.DecodeString(2109717614), out blends))
            {
                gradient.SetInterpolationColors(blends);
            }

            RgbColor[] surroundColors;
            if (parser.TryGetIdList(StringTable.DecodeString(2109715368), out surroundColors))
            {
                gradient.SetSurroundColors(surroundColors);
            }

            PointF focusScales;
            if (parser.TryGetPointF(StringTable.DecodeString(2109715421), out focusScales))
            {
                gradient.SetFocusScales(focusScales);
            }

            brush = gradient;
            return true;
        }

        brush = null;
        return false;
    }
}
