/*
 * Builds a brush descriptor from configuration by reading named values through a ConfigReader.
 * ReadBrush takes the name of the first child of the current context, opens a ContextScope on that
 * child for the duration of the read, and hands off to one of five brush-specific readers. Each
 * reader returns false with a null brush when a value it requires is missing. Otherwise it creates
 * the descriptor and applies each optional value only when the lookup succeeds, leaving the
 * descriptor's own defaults for the rest.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class StringFormatReader
{
    private ConfigReader reader;

    public StringFormatReader(ConfigReader reader)
    {
        this.reader = reader;
    }

    /// <summary>
    /// Returns false with a null brush when the child's name matches none of the five cases. The
    /// scope is disposed on every path, including the early returns inside the switch.
    /// </summary>
    public bool ReadBrush(out BrushDescriptor brush)
    {
        bool flag;
        using (ContextScope scope = new ContextScope(ContextScope.Current().GetContext().GetChild(0)))
        {
            string str = scope.GetContext().GetName();
            switch (str)
            {
                case "solidbrush":
                {
                    flag = this.ReadSolidBrush(out brush);
                    return flag;
                }
                case "texturebrush":
                {
                    flag = this.ReadTextureBrush(out brush);
                    return flag;
                }
                case "hatchbrush":
                {
                    flag = this.ReadHatchBrush(out brush);
                    return flag;
                }
                case "lineargradientbrush":
                {
                    flag = this.ReadLinearGradientBrush(out brush);
                    return flag;
                }
                case "pathgradientbrush":
                {
                    flag = this.ReadPathGradientBrush(out brush);
                    return flag;
                }
            }
        }
        brush = null;
        return false;
    }

    private bool ReadSolidBrush(out BrushDescriptor brush)
    {
        ArgbColor color;
        // Color is the only value a solid brush reads, and it is required.
        if (this.reader.TryGetColor("color", out color))
        {
            brush = new SolidFill(color);
            return true;
        }
        brush = null;
        return false;
    }

    private bool ReadTextureBrush(out BrushDescriptor brush)
    {
        int index;
        // The integer is an index into the reader's image collection. It is the only required
        // value; everything after it is optional.
        if (this.reader.TryGetInt("texture", out index))
        {
            TextureBrushModel texture = new TextureBrushModel(this.reader.GetImages().GetImage(index));
            TransformMatrix matrix;
            if (this.reader.TryGetMatrix("transform", out matrix))
            {
                texture.SetTransform(matrix);
            }
            // Tile is only the boxed starting value passed by ref. The cast back to WrapMode and
            // SetWrapMode happen only when TryGetEnum reports success.
            Enum wrapMode = WrapMode.Tile;
            if (this.reader.TryGetEnum("wrapmode", ref wrapMode))
            {
                texture.SetWrapMode((WrapMode)wrapMode);
            }
            float opacity;
            if (this.reader.TryGetFloat("focusscale", out opacity))
            {
                texture.SetOpacity(opacity);
            }
            RectangleF offsets;
            if (this.reader.TryGetRectangleF(StringDecoder.DecodeString(312809037), out offsets))
            {
                texture.SetImageAreaOffsets(offsets);
            }
            ArgbColor[] colorArray;
            if (this.reader.TryGetArray("blend_colors", out colorArray))
            {
                texture.SetColorMap(colorArray);
            }
            brush = texture;
            return true;
        }
        brush = null;
        return false;
    }

    private bool ReadHatchBrush(out BrushDescriptor brush)
    {
        // Cross is only a starting value for the ref call. If "hatchstyle" is missing, the method
        // returns false, so this default never reaches a brush.
        Enum style = HatchStyle.Cross;
        ArgbColor foreColor;
        if (this.reader.TryGetColor("forecolor", out foreColor))
        {
            ArgbColor backColor;
            // All three values are required, and the && chain stops at the first one missing.
            // HatchPattern receives the style, then the background color, then the foreground
            // color.
            if (this.reader.TryGetColor("backgroundcolor", out backColor) && this.reader.TryGetEnum("hatchstyle", ref style))
            {
                brush = new HatchPattern((HatchStyle)style, backColor, foreColor);
                return true;
            }
        }
        brush = null;
        return false;
    }

    private bool ReadLinearGradientBrush(out BrushDescriptor brush)
    {
        RectangleF bounds;
        double angle;
        bool isAngle;
        // Bounds, angle and isangle are all required and go straight to the constructor; every
        // later value is optional.
        if (this.reader.TryGetRectangleF("bounds", out bounds) && this.reader.TryGetDouble("angle", out angle) && this.reader.TryGetBool("isangle", out isAngle))
        {
            LinearGradientFill gradient = new LinearGradientFill(bounds, angle, isAngle);
            ArgbColor color;
            if (this.reader.TryGetColor("startcolor", out color))
            {
                gradient.SetStartColor(color);
            }
            // The same color variable is reused, and each TryGetColor result is applied before the
            // next lookup overwrites it.
            if (this.reader.TryGetColor("endcolor", out color))
            {
                gradient.SetEndColor(color);
            }
            TransformMatrix matrix;
            if (this.reader.TryGetMatrix("transform", out matrix))
            {
                gradient.SetTransform(matrix);
            }
            Enum wrapMode = WrapMode.Tile;
            if (this.reader.TryGetEnum("wrapmode", ref wrapMode))
            {
                gradient.SetWrapMode((WrapMode)wrapMode);
            }
            float[] numArray;
            // The horizontal list sets blend factors and the vertical list sets blend positions.
            // Either may be present without the other.
            if (this.reader.TryGetFloat("blend_factors_h", out numArray))
            {
                gradient.SetBlendFactors(numArray);
            }
            if (this.reader.TryGetFloat("blend_factors_v", out numArray))
            {
                gradient.SetBlendPositions(numArray);
            }
            GradientStop2[] stops;
            if (this.reader.TryGetArray("presetcolors", out stops))
            {
                gradient.SetInterpolationColors(stops);
            }
            brush = gradient;
            return true;
        }
        brush = null;
        return false;
    }

    private bool ReadPathGradientBrush(out BrushDescriptor brush)
    {
        CompositeShape shape;
        PointF center;
        // Both a shape under the first key and a center point under the second key are required.
        if (this.reader.TryGetImage(StringDecoder.DecodeString(312808486), out shape) && this.reader.TryGetPointF(StringDecoder.DecodeString(312809890), out center))
        {
            // Only the first element of the shape, cast to CompositeShape, becomes the gradient
            // path, so the shape must hold at least one element.
            PathGradientBrushData gradient = new PathGradientBrushData((CompositeShape)shape[0], center);
            float[] numArray;
            if (this.reader.TryGetFloat("blend_factors_h", out numArray))
            {
                gradient.SetBlendFactors(numArray);
            }
            if (this.reader.TryGetFloat("blend_factors_v", out numArray))
            {
                gradient.SetBlendPositions(numArray);
            }
            TransformMatrix matrix;
            if (this.reader.TryGetMatrix("transform", out matrix))
            {
                gradient.SetTransform(matrix);
            }
            Enum wrapMode = WrapMode.Tile;
            if (this.reader.TryGetEnum("wrapmode", ref wrapMode))
            {
                gradient.SetWrapMode((WrapMode)wrapMode);
            }
            ArgbColor color;
            if (this.reader.TryGetColor("centercolor", out color))
            {
                // Center color, surround colors and focus scales are set through properties rather
                // than setter methods, each only when present.
                gradient.CenterColor = color;
            }
            GradientStop2[] stops;
            if (this.reader.TryGetArray("presetcolors", out stops))
            {
                gradient.SetInterpolationColors(stops);
            }
            ArgbColor[] colorArray;
            if (this.reader.TryGetArray("surroundcolors", out colorArray))
            {
                gradient.SurroundColors = colorArray;
            }
            PointF focusScales;
            if (this.reader.TryGetPointF("focusscales", out focusScales))
            {
                gradient.FocusScales = focusScales;
            }
            brush = gradient;
            return true;
        }
        brush = null;
        return false;
    }
}
