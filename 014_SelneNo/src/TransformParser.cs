/*
 * Parses SVG-style transform strings into a System.Drawing Matrix and builds aspect-based
 * transforms for a viewbox. ParseTransformOperations splits the string into an index-keyed
 * sequence of names and numbers, expanding a rotate with a centre into three steps. ParseTransform
 * composes that sequence in order. ApplyTransform converts the result and hands it to a shape
 * according to its type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class TransformParser : LengthConverter
{
    /// <summary>
    /// Split uses these names as separators, so what remains is each operation's argument text; the
    /// names are recovered afterwards from the original string.
    /// </summary>
    internal static readonly string[] TransformSeparators = { "rotate", "translate", "scale", "skewY", "skewX", "matrix" };

    /// <summary>
    /// Tries to parse the value.
    /// </summary>
    /// <param name="value">The string value.</param>
    /// <param name="result">Is set to parsing result.</param>
    internal static bool TryParseFloat(string value, out float result)
    {
        // Invariant culture fixes '.' as the decimal point. Surrounding whitespace, group
        // separators and unit suffixes make parsing fail, so "1e3" gives 1000 but " 5" fails.
        return float.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent,
                              CultureInfo.InvariantCulture, out result);
    }

    /// <summary>
    /// Gets value as a number
    /// </summary>
    /// <param name="value">String value.</param>
    /// <param name="defaultValue">Default value. When from value can not read number value defaultValue will be used</param>
    internal static float ParseFloatOrDefault2(string value, float defaultValue)
    {
        if (TryParseFloat(value, out float tmp))
            return tmp;
        else
            return defaultValue;
    }

    internal static float ParseFloat(string value)
    {
        // Falls back to 0, so text carrying a unit such as "10px" reads as 0 here.
        return ParseFloatOrDefault2(value, 0.0f);
    }

    internal void ApplyTransform(SvgElement2 element, SceneNode drawableObj)
    {
        // The transform text is parsed and converted once, then given to whichever of the three
        // shape types the node is; any other node is left untouched.
        TransformMatrix transform = MatrixFactory2.FromMatrix(ParseTransform(element.Properties["transform"].ToString()));
        if (drawableObj is CompositeShape)
            ((CompositeShape)drawableObj).SetRenderTransform(transform);
        else if (drawableObj is ClosedShape)
            ((ClosedShape)drawableObj).Transform(transform);
        else if (drawableObj is TextShape2)
            ((TextShape2)drawableObj).RenderTransform = transform;
    }

    internal Matrix ParseTransform(string value)
    {
        try
        {
            // Each Matrix call uses the default prepend order, so operations are composed as
            // listed and the last one listed acts on points first.
            Matrix result = new Matrix();
            Dictionary<int, NamedValues> tranforms = ParseTransformOperations(value);
            for (int i = 0; i < tranforms.Count; i++)
            {
                NamedValues tranform = tranforms[i];
                string name = tranform.Name;
                float[] v = tranform.Values;
                switch (name)
                {
                    case "rotate":
                        result.Rotate(v[0]);
                        break;
                    case "translate":
                        result.Translate(v[0], v[1]);
                        break;
                    case "scale":
                        result.Scale(v[0], v[1]);
                        break;
                    case "skewY":
                        // Skew angles arrive in degrees and are converted to radians, so skewY(45)
                        // shears by tan(45°) = 1.
                        result.Shear(0.0f, (float)Math.Tan((v[0]) / 180 * Math.PI));
                        break;
                    case "skewX":
                        result.Shear((float)Math.Tan((v[0]) / 180 * Math.PI), 0.0f);
                        break;
                    case "matrix":
                        result.Multiply(new Matrix(v[0], v[1], v[2], v[3], v[4], v[5]));
                        break;
                }
            }
            return result;
        }
        catch (Exception e)
        {
            ExceptionReporter.ReportException(e);
            return new Matrix();
        }
    }

    /// <summary>
    /// Parses the property string.
    /// </summary>
    /// <param name="value">property string</param>
    /// <returns>Operations in order of appearance (name, values[])</returns>
    internal Dictionary<int, NamedValues> ParseTransformOperations(string value)
    {
        // Example: "translate(10,20) rotate(45)" splits into "(10,20) " and "(45)".
        string[] split = value.Split(TransformSeparators, System.StringSplitOptions.RemoveEmptyEntries);

        Dictionary<int, NamedValues> result = new Dictionary<int, NamedValues>((int)(split.Length * 1.5));


        int count = 0;
        int i = 0;
        int start = 0;
        int searchFrom = 0;

        foreach (string s in split)
        {
            string tmp = s.Trim();

            if (tmp.Length == 0)
                continue;

            // Searching from the end of the previous match keeps repeated argument text, such as
            // two "(45)" pieces, tied to its own position.
            int posParam = value.IndexOf(tmp, searchFrom);
            searchFrom = posParam + tmp.Length;
            // Walks left to the nearest space, comma or ')', or to index 0. In the example, "(45)"
            // sits at 23 and the walk stops at the space at 16, giving "rotate". "(10,20)" at 9
            // walks to 0, giving "translate".
            for (i = posParam; i >= 0; i--)
            {
                start = i;
                if (value[i] == ' '
                    || value[i] == ','
                    || value[i] == ')')
                    break;
            }
            string name = value.Substring(start, posParam - start).Trim()
                .Replace("(", string.Empty).Replace(")", string.Empty);

            string[] numbers = tmp.Replace("(", string.Empty).Replace(")", string.Empty).Trim()
                .Split(new[] { ",", ", " }, System.StringSplitOptions.RemoveEmptyEntries);

            // Arguments of translate and matrix are read with the inherited ParseLength; arguments
            // of every other operation use ParseFloat.
            bool plainNumbers = (name != "translate" && name != "matrix");
            // One or two arguments give a two-value entry. A missing second value becomes 0 for
            // translate and a copy of the first otherwise, so scale(2) becomes (2,2) and
            // translate(5) becomes (5,0). With no argument at all, numbers[0] throws.
            if (numbers.Length <= 2)
            {
                float n1 = plainNumbers ? ParseFloat(numbers[0])
                   : ParseLength(numbers[0], string.Empty, null);
                float n2;
                if (numbers.Length > 1)
                    n2 = (plainNumbers ? ParseFloat(numbers[1])
                        : ParseLength(numbers[1], string.Empty, null));
                else
                    n2 = (name == "translate" ? 0.0f : n1);
                result.Add(count++, new NamedValues(name, new float[] { n1, n2 }));
            }
            else if (name == "rotate" && numbers.Length == 3)
            {
                // translate 
                result.Add(count++, new NamedValues("translate",
                                                      new float[] { ParseLength(numbers[1], string.Empty, null),
                        ParseLength(numbers[2], string.Empty, null)}));
                result.Add(count++, new NamedValues("rotate", new float[] { ParseFloat(numbers[0]) }));
                result.Add(count++, new NamedValues("translate",
                                                      new float[] {-ParseLength(numbers[1], string.Empty, null),
                        -ParseLength(numbers[2], string.Empty, null)}));
            }
            else if (name == "matrix")
            {
                // An unparseable a or d becomes 1 and an unparseable b or c becomes 0, while e and
                // f go through ParseLength.
                result.Add(count++, new NamedValues("matrix", new float[] { ParseFloatOrDefault2(numbers[0], 1f),
                        ParseFloat(numbers[1]), ParseFloat(numbers[2]), ParseFloatOrDefault2(numbers[3], 1f),
                        ParseLength(numbers[4], string.Empty, null),
                        ParseLength(numbers[5], string.Empty, null) }));
            }
        }

        return result;
    }

    internal TransformMatrix GetAlignmentTransform(float[] bounds, float width, float height, string aspect)
    {
        TransformMatrix result = new TransformMatrix();
        // bounds is indexed as x, y, width, height. With "none", each axis scales on its own.
        // Otherwise, one uniform scale fits the limiting axis, and the translate shifts the other
        // axis by none, half or all of the leftover space.
        float ratio = (bounds[2] / bounds[3]);
        float canvasRatio = width / height;
        if (aspect == "none")
        {
            result.Scale(width / bounds[2], height / bounds[3]);
            result.Translate(-bounds[0], -bounds[1]);
            return result;
        }
        if (ratio < canvasRatio)
        {
            // Example: bounds 100×200 into a 100×100 canvas gives ratio 0.5 < 1, scale 100/200 =
            // 0.5, and leftover 100 − 100·200/100 = −100, halved for the middle keywords.
            float scale = height / bounds[3];
            result.Scale(scale, scale);

            switch (aspect)
            {
                case "xMinYMin":
                case "xMinYMid":
                case "xmaxYmid":
                    result.Translate(-bounds[0], -bounds[1]);
                    break;
                case "xMidYMin":
                case "XMidYMid":
                case "xMidYMax":
                    result.Translate(-bounds[0] - (bounds[2] - width * bounds[3] / height) / 2, -bounds[1]);
                    break;
                default:
                    result.Translate(-bounds[0] - (bounds[2] - width * bounds[3] / height), -bounds[1]);
                    break;
            }

        }
        else
        {
            // Example: bounds 200×100 into 100×100 gives scale 0.5, and for XMidYMid the y
            // translate is −y − (100 − 200)/2 = −y + 50.
            float scale = width / bounds[2];
            result.Scale(scale, scale);
            switch (aspect)
            {
                case "xMinYMin":
                case "xMidYMin":
                case "XMaxYMin":
                    result.Translate(-bounds[0], -bounds[1]);
                    break;
                case "xMinYMid":
                case "XMidYMid":
                case "xMaxYMid":
                    result.Translate(-bounds[0], -bounds[1] - (bounds[3] - height * bounds[2] / width) / 2);
                    break;
                default:
                    result.Translate(-bounds[0], -bounds[1] - (bounds[3] - height * bounds[2] / width));
                    break;
            }
        }
        return result;
    }

    public static TransformMatrix GetFitTransform(float width, float height, RectangleF viewbox, string aspect)
    {
        TransformMatrix matrix = new TransformMatrix();
        float ratio = width / height;
        float canvasRatio = viewbox.Width / viewbox.Height;

        if (string.IsNullOrEmpty(aspect) || aspect == "none")
        {
            return matrix;
        }
        //---translate to (0,0)
        matrix.Translate(-viewbox.X, -viewbox.Y, MatrixOrder.Append);
        if (ratio < canvasRatio)
        {
            // Example: a 100×100 target against a 200×100 viewbox gives ratio 1 < 2 and an x scale
            // of 0.5. For XMidYMid, the x offset is (200 − 100)/2 = 50.
            float scale = ratio / canvasRatio;
            matrix.Scale(scale, 1, MatrixOrder.Append);

            if (aspect == "xMidYMin" || aspect == "XMidYMid" || aspect == "xMidYMax")
                matrix.Translate((viewbox.Width - ratio * viewbox.Height) / 2, 0, MatrixOrder.Append);
            else if (aspect == "XMaxYMin" || aspect == "xMaxYMid" || aspect == StringDecoder.DecodeString(312819927))
                matrix.Translate(viewbox.Width - ratio * viewbox.Height, 0, MatrixOrder.Append);

        }
        else
        {
            // Example: a 200×100 target against a 100×100 viewbox gives a y scale of 1/2 = 0.5,
            // and the middle offset is (100 − 100/2)/2 = 25.
            float scale = canvasRatio / ratio;
            matrix.Scale(1, scale, MatrixOrder.Append);
            if (aspect == "xMinYMid" || aspect == "XMidYMid" || aspect == "xMaxYMid")
                matrix.Translate(0, (viewbox.Height - viewbox.Width / ratio) / 2, MatrixOrder.Append);
            else if (aspect == "xmaxYmid" || aspect == "xMidYMax" || aspect == StringDecoder.DecodeString(312819927))
                matrix.Translate(0, viewbox.Height - viewbox.Width / ratio, MatrixOrder.Append);
        }
        matrix.Translate(viewbox.X, viewbox.Y, MatrixOrder.Append);
        return matrix;
    }
}
