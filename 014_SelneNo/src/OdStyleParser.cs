/*
 * Converts OpenDocument style attributes into an OdGraphicStyle. Colours, lengths, font settings,
 * brush and pen kinds, text alignment and line height are all read from an attribute collection.
 * Small helpers parse colours with an alpha channel, numbers with a unit suffix, and brush,
 * gradient and pen keywords, each with a fallback value. ReadGraphicStyle reads every attribute up
 * front and then applies them in a fixed order. Pattern and gradient fills are resolved by looking
 * up a named style node through the document loader. Later assignments overwrite earlier ones, and
 * some values replace what the passed-in style already held.
 */
using System;
using System.Collections;
using SelneNo.FileFormats.OpenDocument.Enums;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.FileFormats.OpenDocument.Objects.Brush;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using SelneNo.FileFormats.OpenDocument.Objects.Pen;

internal static class OdStyleParser
{
    /// <summary>
    /// Opacity is clamped to 0..100 and scaled by 2.55 into the alpha byte. For example, 50 gives
    /// Math.Round(127.5) = 128. Callers that pass 255 are clamped to 100, which means full alpha
    /// 255 and a negative int result. The colour text is hex-parsed after one string-table entry is
    /// replaced. An empty string or any parse failure returns defaultValue.
    /// </summary>
    internal static int ParseArgbColor(string color, int opacity, int defaultValue)
    {
        if (color.Length == 0) return defaultValue;
        opacity = ((opacity < 0) ? 0 : opacity);
        opacity = ((opacity > 100) ? 100 : opacity);
        int alpha = (int)Math.Round((double)opacity * 2.55);
        try
        {
            return alpha << 24 | Convert.ToInt32(color.Replace(StringTable.GetString(1522945851), StringTable.GetString(1522720528)), 16);
        }
        catch
        {
            return defaultValue;
        }
    }

    internal static float ParseMeasure(string value, string unit, float defaultValue)
    {
        // Every occurrence of the unit text is removed, not only a trailing one. A null or empty
        // unit leaves the value as it is.
        if (!string.IsNullOrEmpty(unit)) value = value.Replace(unit, string.Empty);
        float result;
        if (!ExpressionEvaluator.TryParseFloat(value, out result)) return defaultValue;
        return result;
    }

    /// <summary>
    /// Two keywords map to Solid. The second is the same key that ParsePenStyle maps to None, and
    /// for it ReadGraphicStyle later sets the solid colour to 0. An unknown value keeps the current
    /// style, except that Pattern falls back to None.
    /// </summary>
    internal static OdBrushStyle ParseBrushStyle(string value, OdBrushStyle current)
    {
        if (value == StringTable.GetString(1522927511)) return OdBrushStyle.Solid;
        if (value == StringTable.GetString(1522720539)) return OdBrushStyle.Hatched;
        if (value == StringTable.GetString(1523049398)) return OdBrushStyle.Gradient;
        if (value == StringTable.GetString(1522905925) || value == StringTable.GetString(1522720527)) return OdBrushStyle.Pattern;
        if (value == StringTable.GetString(1522926715)) return OdBrushStyle.Solid;
        if (current == OdBrushStyle.Pattern) return OdBrushStyle.None;
        return current;
    }

    /// <summary>
    /// An unknown gradient keyword returns the current value, which is None for the only caller.
    /// </summary>
    internal static OdGradientStyle ParseGradientStyle(string value, OdGradientStyle current)
    {
        if (value == StringTable.GetString(1522720754)) return OdGradientStyle.Axial;
        if (value == StringTable.GetString(1522720742)) return OdGradientStyle.Ellipsoid;
        if (value == StringTable.GetString(1522938561)) return OdGradientStyle.Linear;
        if (value == StringTable.GetString(1522720726)) return OdGradientStyle.Radial;
        if (value == StringTable.GetString(1522720709)) return OdGradientStyle.Rectangle;
        if (value == StringTable.GetString(1522940138)) return OdGradientStyle.Square;
        return current;
    }

    internal static OdPenStyle ParsePenStyle(string value, OdPenStyle current)
    {
        // The pen keyword comparison ignores case, unlike the brush and gradient comparisons,
        // which are exact.
        string lowered = value.ToLower();
        if (lowered == StringTable.GetString(1522927511)) return OdPenStyle.Solid;
        if (lowered == StringTable.GetString(1522986227)) return OdPenStyle.Dash;
        if (lowered == StringTable.GetString(1522926715)) return OdPenStyle.None;
        return current;
    }

    internal static OdGraphicStyle ReadGraphicStyle(IEnumerable attributes, OdGraphicStyle style, OdDocumentLoader loader)
    {
        // A null style is replaced by a new one. A null attribute collection returns that style
        // untouched.
        OdGraphicStyle odGraphicStyle = style ?? new OdGraphicStyle();
        if (attributes == null) return odGraphicStyle;
        string fillColor = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720693));
        string fillStyle = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720675));
        string strokeStyle = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720659));
        string strokeColor = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720653));
        string fontSize = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720378));
        string fontWeight = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720343));
        string fontName = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720322));
        string fontFamily = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720312));
        string fontStyle = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720279));
        string textColor = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720259));
        string lineThrough = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720496));
        string lineHeight = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720477));
        string textAlign = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720456));
        string verticalAlign = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720420));
        string fallbackTextAlign = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522720385));
        string spaceBefore = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522719084));
        string startMarkerWidth = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522719044));
        string endMarkerWidth = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522719034));
        string paddingTop = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522719006));
        string paddingRight = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522719221));
        string paddingBottom = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522719202));
        string paddingLeft = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522719194));
        string marginBottom = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522719152));
        string marginTop = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522719145));
        string startGuide = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522719109));
        string endGuide = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522718834));
        string measureLineDistance = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522718825));
        string stylePosition = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522718784));
        // Each length below is parsed with the same unit removed and then multiplied by 39.4.
        // Unparsable text gives 0, and a blank attribute leaves the property alone. For example,
        // 2.5 becomes 98.5.
        if (!string.IsNullOrEmpty(startGuide.Trim()))
        {
            odGraphicStyle.StartGuide = OdStyleParser.ParseMeasure(startGuide, StringTable.GetString(1522925908), 0f) * 39.4f;
        }
        if (!string.IsNullOrEmpty(endGuide.Trim()))
        {
            odGraphicStyle.EndGuide = OdStyleParser.ParseMeasure(endGuide, StringTable.GetString(1522925908), 0f) * 39.4f;
        }
        if (!string.IsNullOrEmpty(measureLineDistance.Trim()))
        {
            odGraphicStyle.MeasureLineDistance = OdStyleParser.ParseMeasure(measureLineDistance, StringTable.GetString(1522925908), 0f) * 39.4f;
        }
        if (!string.IsNullOrEmpty(paddingTop.Trim()))
        {
            odGraphicStyle.PaddingTop = OdStyleParser.ParseMeasure(paddingTop, StringTable.GetString(1522925908), 0f) * 39.4f;
        }
        if (!string.IsNullOrEmpty(paddingLeft.Trim()))
        {
            odGraphicStyle.PaddingLeft = OdStyleParser.ParseMeasure(paddingLeft, StringTable.GetString(1522925908), 0f) * 39.4f;
        }
        if (!string.IsNullOrEmpty(paddingRight.Trim()))
        {
            odGraphicStyle.PaddingRight = OdStyleParser.ParseMeasure(paddingRight, StringTable.GetString(1522925908), 0f) * 39.4f;
        }
        if (!string.IsNullOrEmpty(paddingBottom.Trim()))
        {
            odGraphicStyle.PaddingBottom = OdStyleParser.ParseMeasure(paddingBottom, StringTable.GetString(1522925908), 0f) * 39.4f;
        }
        if (!string.IsNullOrEmpty(marginBottom.Trim()))
        {
            odGraphicStyle.MarginBottom = OdStyleParser.ParseMeasure(marginBottom, StringTable.GetString(1522925908), 0f) * 39.4f;
        }
        if (!string.IsNullOrEmpty(marginTop.Trim()))
        {
            odGraphicStyle.MarginTop = OdStyleParser.ParseMeasure(marginTop, StringTable.GetString(1522925908), 0f) * 39.4f;
        }
        if (!string.IsNullOrEmpty(startMarkerWidth.Trim()))
        {
            odGraphicStyle.StartMarkerWidth = OdStyleParser.ParseMeasure(startMarkerWidth, StringTable.GetString(1522925908), 0f) * 39.4f;
        }
        if (!string.IsNullOrEmpty(endMarkerWidth.Trim()))
        {
            odGraphicStyle.EndMarkerWidth = OdStyleParser.ParseMeasure(endMarkerWidth, StringTable.GetString(1522925908), 0f) * 39.4f;
        }
        string opacity = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522718783));
        // When the size contains the marker string, one suffix character is cut and the value is
        // relative. Otherwise two characters are cut and the value is absolute. A value no longer
        // than its suffix is ignored.
        int suffixLength = (fontSize.Contains(StringTable.GetString(1522929370))) ? 1 : 2;
        if (!string.IsNullOrEmpty(fontSize) && fontSize.Length > suffixLength) {
            fontSize = fontSize.Substring(0, fontSize.Length - suffixLength);
            float size = OdStyleParser.ParseMeasure(fontSize, string.Empty, 0f);
            if (size > -1f) {
                if (suffixLength == 1)
                {
                    // The relative size scales the current height as a percentage. For example, a
                    // height of 20 with 150 gives 30.
                    odGraphicStyle.Font.Height = (int)Math.Round((double)(odGraphicStyle.Font.Height / 100f * size));
                }
                else
                {
                    // The absolute size is multiplied by 1.333 and rounded. For example, 12 gives
                    // 15.996, which rounds to 16.
                    odGraphicStyle.Font.Height = (int)Math.Round((double)(size * 1.333f));
                }
            }
        }
        // Opacity is reset to 255 on every call, even if the incoming style had another value.
        // Only values longer than one character are parsed, after the same marker is removed. The
        // result feeds the fill colour, where 255 is clamped to full alpha and 40 gives alpha 102.
        int opacityValue = 255;
        odGraphicStyle.Opacity = 255;
        if (opacity.Length > 1) {
            opacity = opacity.Replace(StringTable.GetString(1522929370), string.Empty);
            int parsedOpacity;
            if (int.TryParse(opacity, out parsedOpacity)) {
                opacityValue = parsedOpacity;
                odGraphicStyle.Opacity = opacityValue;
            }
        }
        if (!string.IsNullOrEmpty(fontName)) odGraphicStyle.Font.Facename = fontName;
        // The font family is applied after the font name, so it wins when both are present. One
        // string-table entry is removed from it first.
        if (!string.IsNullOrEmpty(fontFamily)) odGraphicStyle.Font.Facename = fontFamily.Replace(StringTable.GetString(1522931961), string.Empty);
        // With no existing brush, the fallback passed in is the enum's default value.
        OdBrushStyle brushStyle = OdStyleParser.ParseBrushStyle(fillStyle, (odGraphicStyle.Brush != null) ? odGraphicStyle.Brush.BrushStyle : default(OdBrushStyle));
        // A pattern fill looks up a named style node and reads it into a temporary image object.
        // The brush changes only when a bitmap results, so a missing node or image keeps the
        // previous brush.
        if (brushStyle == OdBrushStyle.Pattern) {
            string fillImageName = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522718760));
            var xmlNode = loader.FindStyleNode(StringTable.GetString(1522718733), fillImageName);
            if (xmlNode != null) {
                EmptyDrawHelper emptyDrawHelper = new EmptyDrawHelper();
                var odImageObject = new OdImageObject(null);
                emptyDrawHelper.Read(loader, odImageObject, xmlNode);
                if (odImageObject.Bitmap != null) {
                    odGraphicStyle.Brush = new OdPatternBrush
                    {
                        Pattern = odImageObject.Bitmap
                    };
                }
            }
        }
        if (brushStyle == OdBrushStyle.Gradient) {
            string gradientName = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522718973));
            var xmlNode2 = loader.FindStyleNode(StringTable.GetString(1522718733), gradientName);
            if (xmlNode2 != null) {
                var odGradientBrush = new OdGradientBrush();
                string gradientStyle = OdXmlParser.ReadStringAttribute(xmlNode2.Attributes, StringTable.GetString(1522718931));
                odGradientBrush.GradientStyle = OdStyleParser.ParseGradientStyle(gradientStyle, OdGradientStyle.None);
                // A gradient node whose style keyword is unknown leaves the brush unchanged. The
                // colours use full alpha and default to 0 when unparsable.
                if (odGradientBrush.GradientStyle != OdGradientStyle.None) {
                    odGradientBrush.StartColor = OdStyleParser.ParseArgbColor(OdXmlParser.ReadStringAttribute(xmlNode2.Attributes, StringTable.GetString(1522718914)), 255, 0);
                    odGradientBrush.EndColor = OdStyleParser.ParseArgbColor(OdXmlParser.ReadStringAttribute(xmlNode2.Attributes, StringTable.GetString(1522718907)), 255, 0);
                    // The angle attribute is divided by 10 and then offset by 90. For example, 450
                    // gives 135.
                    odGradientBrush.Angle = OdXmlParser.ReadFloatAttribute(xmlNode2.Attributes, StringTable.GetString(1522718870), string.Empty) / 10f + 90f;
                    odGraphicStyle.Brush = odGradientBrush;
                }
            }
        }
        // Solid and hatched fills share one colour rule. They are transparent (0) when the
        // lowercased fill keyword is the none-like key, and otherwise use the fill colour with the
        // parsed opacity.
        if (brushStyle == OdBrushStyle.Solid) {
            odGraphicStyle.Brush = new OdSolidBrush
            {
                Argb32Color = ((fillStyle.ToLower() == StringTable.GetString(1522926715)) ? 0 : OdStyleParser.ParseArgbColor(fillColor, opacityValue, 0))
            };
        }
        if (brushStyle == OdBrushStyle.Hatched) {
            odGraphicStyle.Brush = new OdHatchedBrush
            {
                Argb32Color = ((fillStyle.ToLower() == StringTable.GetString(1522926715)) ? 0 : OdStyleParser.ParseArgbColor(fillColor, opacityValue, 0))
            };
        }
        string strokeWidth = OdXmlParser.ReadStringAttribute(attributes, StringTable.GetString(1522718849));
        // An empty stroke width keeps the current pen width. Otherwise the width is scaled by 39.4
        // and rounded, so 0.05 gives 1.97, which rounds to 2.
        odGraphicStyle.Pen.Width = (string.IsNullOrEmpty(strokeWidth) ? odGraphicStyle.Pen.Width : ((int)Math.Round((double)(OdStyleParser.ParseMeasure(strokeWidth, StringTable.GetString(1522925908), 0f) * 39.4f))));
        odGraphicStyle.Pen.PenStyle = OdStyleParser.ParsePenStyle(strokeStyle, odGraphicStyle.Pen.PenStyle);
        // The pen brush is always replaced. Its colour is 0 when the pen style equals the enum's
        // default value, otherwise the stroke colour with full alpha.
        odGraphicStyle.Pen.Brush = new OdSolidBrush
        {
            Argb32Color = ((odGraphicStyle.Pen.PenStyle == default(OdPenStyle)) ? 0 : OdStyleParser.ParseArgbColor(strokeColor, 255, 0))
        };
        // Each font flag below becomes true only on an exact keyword match. Any other non-empty
        // value sets it false, and an empty value leaves it unchanged.
        if (!string.IsNullOrEmpty(lineThrough))
        {
            odGraphicStyle.Font.Strikeout = (lineThrough == StringTable.GetString(1522679230));
        }
        if (!string.IsNullOrEmpty(fontWeight))
        {
            odGraphicStyle.Font.Bold = (fontWeight == StringTable.GetString(1522941617));
        }
        if (!string.IsNullOrEmpty(fontStyle))
        {
            odGraphicStyle.Font.Italic = (fontStyle == StringTable.GetString(1522941348));
        }
        if (!string.IsNullOrEmpty(textColor))
        {
            // Unparsable text keeps the existing text colour instead of falling back to 0.
            odGraphicStyle.TextColor = OdStyleParser.ParseArgbColor(textColor, 255, odGraphicStyle.TextColor);
        }
        // The fallback alignment attribute is used only when the primary one is blank.
        textAlign = (string.IsNullOrEmpty(textAlign.Trim()) ? fallbackTextAlign : textAlign);
        if (!string.IsNullOrEmpty(textAlign))
        {
            if (textAlign == StringTable.GetString(1522928372))
            {
                odGraphicStyle.TextAlign = OdTextAlignModeFlags.Center;
                odGraphicStyle.StylePosition = 0f;
            }
            else if (textAlign == StringTable.GetString(1522938281))
            {
                odGraphicStyle.TextAlign = OdTextAlignModeFlags.Justify;
                odGraphicStyle.StylePosition = 0f;
            }
            else if (textAlign == StringTable.GetString(1522940271) || textAlign == StringTable.GetString(1522928272))
            {
                odGraphicStyle.TextAlign = OdTextAlignModeFlags.Right;
                odGraphicStyle.StylePosition = 0f;
            }
            else if (textAlign == StringTable.GetString(1522940283) || textAlign == StringTable.GetString(1522928303))
            {
                // This branch is the only one that reads the space-before and position values. The
                // other alignments reset StylePosition to 0.
                odGraphicStyle.TextAlign = OdTextAlignModeFlags.Noupdatecp;
                if (!string.IsNullOrEmpty(spaceBefore)) {
                    spaceBefore = spaceBefore.Replace(StringTable.GetString(1522925908), string.Empty);
                    float spaceValue;
                    if (ExpressionEvaluator.TryParseFloat(spaceBefore, out spaceValue)) {
                        odGraphicStyle.SpaceBefore = spaceValue * 39.4f;
                    }
                }
                if (!string.IsNullOrEmpty(stylePosition.Trim()))
                {
                    odGraphicStyle.StylePosition = OdStyleParser.ParseMeasure(stylePosition, StringTable.GetString(1522925908), 0f) * 39.4f;
                }
            }
        }
        // Vertical alignment is ORed onto whatever TextAlign already holds, including flags kept
        // from the incoming style. The middle keyword and unknown keywords leave TextAlign as it
        // was.
        if (!string.IsNullOrEmpty(verticalAlign))
        {
            if (verticalAlign == StringTable.GetString(1522926903))
            {
                odGraphicStyle.TextAlign |= OdTextAlignModeFlags.Baseline;
            }
            else if (verticalAlign == StringTable.GetString(1522928310))
            {
                odGraphicStyle.TextAlign = odGraphicStyle.TextAlign;
            }
            else if (verticalAlign == StringTable.GetString(1522928312))
            {
                odGraphicStyle.TextAlign |= OdTextAlignModeFlags.Bottom;
            }
        }
        if (!string.IsNullOrEmpty(lineHeight) && lineHeight.Length > 1) {
            // The marker is stripped, parse failure gives 100, and the cast truncates. For
            // example, 115.7 becomes 115.
            int lineHeightValue = (int)OdStyleParser.ParseMeasure(lineHeight, StringTable.GetString(1522929370), 100f);
            odGraphicStyle.LineHeight = lineHeightValue;
        }
        return odGraphicStyle;
    }
}
