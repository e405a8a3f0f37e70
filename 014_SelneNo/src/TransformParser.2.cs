/*
 * Parses transform-list strings such as "translate(10,20) rotate(30)" into a System.Drawing
 * Matrix, and computes viewBox and aspect-fit transforms. ParseTransformOperations splits the text
 * into operations with consecutive integer keys. BuildMatrix replays them in key order onto a
 * Matrix, and ApplyTransform converts that matrix and hands it to whichever of three node types
 * the target is. Plain numbers use invariant-culture parsing, while translate values, rotate
 * centres and matrix offsets go through the inherited ParseLength. The two alignment methods are
 * independent of the parsing path and build their transforms from width and height ratios.
 */
using Aspose.Rendering;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;

internal sealed class TransformParser : UnitConverter
{
    /// <summary>
    /// Splitting on these names removes them from the text and leaves only the parenthesised
    /// argument lists, so the names are recovered from the original string. The split is
    /// case-sensitive.
    /// </summary>
    internal static readonly string[] SeparatorTokens = {"rotate", "translate", "scale", "skewx", "skewy", "matrix"};

    internal static bool TryParseFloat(string text, out float value)
    {
        // No AllowLeadingWhite or AllowThousands flag is given, so surrounding spaces and group
        // separators make parsing fail, and the dot is always the decimal point.
        return float.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out value);
    }

    internal static float ParseFloat(string text, float defaultValue)
    {
        float result;
        // Unparsable or null text yields defaultValue instead of throwing.
        return TryParseFloat(text, out result) ? result : defaultValue;
    }

    internal static float ParseFloat(string text)
    {
        return ParseFloat(text, 0.0f);
    }

    internal void ApplyTransform(ConfigNode node, GarmenixNode target)
    {
        // The "rotation" property is parsed as a full transform list. A target that is none of the
        // three types below is left untouched.
        Transform2D transform = MatrixConverter.FromMatrix(this.BuildMatrix(node.Properties["rotation"].ToString()));
        if (target is GarmenixPath)
        {
            ((GarmenixPath) target).Transform(transform);
        }
        else if (target is GarmenixPathFigure)
        {
            ((GarmenixPathFigure) target).Transform(transform);
        }
        else
        {
            if (!(target is GarmenixGlyphs))
                return;
            ((GarmenixGlyphs) target).Transform(transform);
        }
    }

    internal Matrix BuildMatrix(string text)
    {
        // Any exception, such as indexing a missing argument, is logged and replaced by an
        // identity Matrix, so the caller gets an untransformed result rather than an exception.
        try
        {
            Matrix matrix = new Matrix();
            Dictionary<int, LabeledVector> dictionary = this.ParseTransformOperations(text);
            // Keys run from 0 to Count-1 with no gaps, so the loop counter visits operations in
            // text order. Matrix methods prepend by default, so the first listed operation is
            // applied to points last.
            for (int index = 0; index < dictionary.Count; ++index)
            {
                LabeledVector operation = dictionary[index];
                string label = operation.Label;
                float[] values = operation.Values;
                switch (label)
                {
                    case "rotate":
                        // Only values[0] is used; the duplicated second value produced by parsing
                        // is ignored.
                        matrix.Rotate(values[0]);
                        break;
                    case "translate":
                        matrix.Translate(values[0], values[1]);
                        break;
                    case "scale":
                        matrix.Scale(values[0], values[1]);
                        break;
                    case "skewx":
                        // skewx and skewy both convert degrees to tangents and shear one axis only.
                        matrix.Shear((float) Math.Tan(values[0] / 180f * Math.PI), 0.0f);
                        break;
                    case "skewy":
                        matrix.Shear(0.0f, (float) Math.Tan(values[0] / 180f * Math.PI));
                        break;
                    case "matrix":
                        // The six values are a, b, c, d, e, f in Matrix constructor order (m11,
                        // m12, m21, m22, dx, dy).
                        matrix.Multiply(new Matrix(values[0], values[1], values[2], values[3], values[4], values[5]));
                        break;
                }
            }

            return matrix;
        }
        catch (Exception ex)
        {
            ErrorLogger2.Log(ex);
            return new Matrix();
        }
    }

    internal Dictionary<int, LabeledVector> ParseTransformOperations(string text)
    {
        string[] parts = text.Split(TransformParser.SeparatorTokens, StringSplitOptions.RemoveEmptyEntries);
        // Capacity is only a hint; rotate expansion can add more entries than there are parts.
        Dictionary<int, LabeledVector> operations = new Dictionary<int, LabeledVector>((int) ((parts.Length * 1.5)));
        int key = 0;
        int nameStart = 0;
        int searchFrom = 0;
        for (int index = 0; index < parts.Length; ++index)
        {
            string part = parts[index].Trim();
            if (part.Length != 0)
            {
                // The trimmed arguments are searched for after the previous part, so operations
                // with identical argument text each resolve to their own position and name.
                int partStart = text.IndexOf(part, searchFrom);
                searchFrom = partStart + part.Length;
                // Walks left from the argument's '(' to the nearest space, comma or ')'. For
                // "translate(10,20) rotate(30)", the part "(30)" starts at 23 and the walk stops
                // at the space at 16, so Substring(16, 7) trims to "rotate". For the first
                // operation no separator is found and nameStart ends at 0.
                for (int position = partStart; position >= 0; --position)
                {
                    nameStart = position;
                    if (text[position] == ' ' || text[position] == ',' || text[position] == ')')
                        break;
                }

                string name = text.Substring(nameStart, partStart - nameStart).Trim().Replace("(", string.Empty).Replace(")", string.Empty);
                string arguments = part.Replace("(", string.Empty).Replace(")", string.Empty).Trim();
                // Rotate, scale and skew arguments are plain numbers. Translate and matrix
                // arguments may carry units.
                bool plainNumber = name != "translate" && name != "matrix";
                string[] values = arguments.Split(new string[2]
                {
                    ",",
                    " "
                }, StringSplitOptions.RemoveEmptyEntries);
                // A lone value is reused as the second, so scale(2) becomes 2,2, except
                // translate(5), which becomes 5,0. An empty argument list makes values[0] throw,
                // which BuildMatrix catches.
                if (values.Length <= 2)
                {
                    float first = plainNumber ? ParseFloat(values[0]) : this.ParseLength(values[0], string.Empty, null);
                    float second = 0.0f;
                    if (values.Length > 1)
                        second = plainNumber ? ParseFloat(values[1]) : this.ParseLength(values[1], string.Empty, null);
                    else
                        second = name == "translate" ? 0.0f : first;
                    operations.Add(key++, new LabeledVector(name, new float[2]
                    {
                        first,
                        second
                    }));
                }
                else if (values.Length == 3 && name == "rotate")
                {
                    // rotate(angle, cx, cy) expands into a translate to the centre, the rotate and
                    // a translate back, using three keys so the rotation pivots about (cx, cy).
                    operations.Add(key++, new LabeledVector("translate", new float[2]
                    {
                        this.ParseLength(values[1], string.Empty, null),
                        this.ParseLength(values[2], string.Empty, null)
                    }));
                    operations.Add(key++, new LabeledVector("rotate", new float[1] { ParseFloat(values[0]) }));
                    operations.Add(key++, new LabeledVector("translate", new float[2]
                    {
                        -this.ParseLength(values[1], string.Empty, null),
                        -this.ParseLength(values[2], string.Empty, null)
                    }));
                }
                else if (name == "matrix")
                {
                    // Of the six expected values, a and d fall back to 1 when unparsable and b and
                    // c fall back to 0. Fewer than six throws from indexing, and names other than
                    // these two with more than two values add nothing.
                    operations.Add(key++, new LabeledVector("matrix", new float[6]
                    {
                        ParseFloat(values[0], 1f),
                        ParseFloat(values[1]),
                        ParseFloat(values[2]),
                        ParseFloat(values[3], 1f),
                        this.ParseLength(values[4], string.Empty, null),
                        this.ParseLength(values[5], string.Empty, null)
                        }));
                }
            }
        }

        return operations;
    }

    internal Transform2D ComputeAlignedViewBox(float[] viewBox, float width, float height, string align)
    {
        Transform2D transform = new Transform2D();
        // viewBox holds x, y, width, height. For example, viewBox 0 0 100 100 fitted into 200x100
        // gives ratios 1 and 2, so the next branch scales by 100/100 = 1 and the horizontal slack
        // decides the shift.
        float viewBoxRatio = viewBox[2] / viewBox[3];
        float targetRatio = width / height;
        if (align == "none")
        {
            // "none" scales each axis independently, so the aspect ratio is not kept.
            transform.Scale(width / viewBox[2], height / viewBox[3]);
            transform.Translate(-viewBox[0], -viewBox[1]);
        }
        else if (viewBoxRatio < targetRatio)
        {
            float scale = height / viewBox[3];
            transform.Scale(scale, scale);
            // width * viewBox[3] / height is the target width in viewBox units, which is 200 in
            // the example, so xMid shifts by -(100 - 200) / 2 = 50. Any other align, including
            // unknown strings, takes the full xMax shift.
            if (align == "xMinYMin" || align == "xMinYMid" || align == "xMinYMax")
                transform.Translate(-viewBox[0], -viewBox[1]);
            else if (align == "xMidYMin" || align == "xMidYMid" || align == "xMidYMax")
                transform.Translate(-viewBox[0] - (viewBox[2] - (width * viewBox[3] / height)) / 2f, -viewBox[1]);
            else
                transform.Translate(-viewBox[0] - (viewBox[2] - (width * viewBox[3] / height)), -viewBox[1]);
        }
        else
        {
            // Equal ratios land here with zero vertical slack, so every offset is zero. The Y part
            // of align picks top, middle or bottom, and unknown strings fall to the bottom case.
            float scale = width / viewBox[2];
            transform.Scale(scale, scale);
            if (align == "xMinYMin" || align == "xMidYMin" || align == "xMaxYMin")
                transform.Translate(-viewBox[0], -viewBox[1]);
            else if (align == "xMinYMid" || align == "xMidYMid" || align == "xMaxYMid")
                transform.Translate(-viewBox[0], -viewBox[1] - (viewBox[3] - (height * viewBox[2] / width)) / 2f);
            else
                transform.Translate(-viewBox[0], -viewBox[1] - (viewBox[3] - (height * viewBox[2] / width)));
        }

        return transform;
    }

    public static Transform2D ComputeAspectFitMatrix(float width, float height, RectangleF bounds, string align)
    {
        Transform2D transform = new Transform2D();
        float sourceRatio = width / height;
        float boundsRatio = bounds.Width / bounds.Height;
        // Null, empty or "none" returns the transform as freshly constructed.
        if (string.IsNullOrEmpty(align) || align == "none")
            return transform;
        // Every step is appended: points move to the bounds origin, are squeezed on one axis, are
        // offset, and are finally moved back.
        transform.Translate(-bounds.X, -bounds.Y, MatrixOrder.Append);

        if (sourceRatio < boundsRatio)
        {
            // For example, a 100x50 source (ratio 2) in 400x100 bounds (ratio 4) gives scaleX 0.5,
            // making the box 200 wide, and xMid then offsets by (400 - 2 * 100) / 2 = 100.
            // Unlisted align strings get no offset, which is min alignment.
            float scaleX = sourceRatio / boundsRatio;
            transform.Scale(scaleX, 1.0f, MatrixOrder.Append);
            if (align == "xMidYMin" || align == "xMidYMid" || align == "xMidYMax")
                transform.Translate((bounds.Width - sourceRatio * bounds.Height) / 2f, 0.0f, MatrixOrder.Append);
            else if (align == "xMaxYMin" || align == "xMaxYMid" || align == "xMaxYMax")
                transform.Translate(bounds.Width - sourceRatio * bounds.Height, 0.0f, MatrixOrder.Append);
        }
        else
        {
            // bounds.Width / sourceRatio is the fitted height. The leftover height is split in
            // half or added whole, depending on the Y part of align, and is otherwise left at the
            // top.
            float scaleY = boundsRatio / sourceRatio;
            transform.Scale(1f, scaleY, MatrixOrder.Append);
            if (align == "xMinYMid" || align == "xMidYMid" || align == "xMaxYMid")
                transform.Translate(0.0f, (bounds.Height - (bounds.Width / sourceRatio)) / 2f, MatrixOrder.Append);
            else if (align == "xMinYMax" || align == "xMidYMax" || align == "xMaxYMax")
                transform.Translate(0.0f, bounds.Height - (bounds.Width / sourceRatio), MatrixOrder.Append);
        }

        transform.Translate(bounds.X, bounds.Y, MatrixOrder.Append);
        return transform;
    }
}
