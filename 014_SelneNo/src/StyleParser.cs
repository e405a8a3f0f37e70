/*
 * Turns OpenDocument drawing style attributes into an OdGraphicStyle. ParseGraphicStyle first
 * reads every attribute string, then updates the style field by field. Lengths, font and text
 * fields change only when their attribute text is non-empty, but opacity and the pen brush are
 * always reset. Centimetre lengths are multiplied by 39.4. Pattern and gradient fills are resolved
 * from named nodes in the loader's office:styles section. The small parse helpers return the
 * supplied default for empty or unrecognised input.
 */
using System;
using System.Collections;
using System.Xml;
using SelneNo.FileFormats.OpenDocument.Enums;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.FileFormats.OpenDocument.Objects.Brush;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using SelneNo.FileFormats.OpenDocument.Objects.Pen;

internal static class StyleParser
{
/// <summary>
/// Converts centimetres to style units; 2.5 cm becomes 98.5.
/// </summary>
private const float CentimetersToUnits = 39.4f;

/// <summary>
/// Clamps opacity to 0–100, scales it to an alpha byte and ORs it above the hex RGB value. For
/// "#ff0000" at opacity 50, alpha is Math.Round(127.5) = 128, giving 0x80FF0000. At full opacity
/// the alpha sets the sign bit, so opaque colours are negative ints.
/// </summary>
internal static int ParseArgbColor(String value, Int32 opacity, Int32 defaultValue)
{
if (value.Length == 0)
{
return defaultValue;
}

opacity = opacity < 0 ? 0 : opacity;
opacity = opacity > 100 ? 100 : opacity;

var alpha = (int)Math.Round(opacity * 2.55);
try
{
// Convert.ToInt32 throws on non-hex text, and the catch turns that into the default value.
return (alpha << 24) | Convert.ToInt32(value.Replace("#", string.Empty), 16);
}
catch
{
return defaultValue;
}
}

/// <summary>
/// Removes every occurrence of the unit before parsing, so "2.5cm" with unit "cm" gives 2.5;
/// unparseable text gives the default.
/// </summary>
internal static Single ParseLength(String value, String unit, Single defaultValue)
{
if (!string.IsNullOrEmpty(unit))
{
value = value.Replace(unit, string.Empty);
}

Single result;
if (!FloatParser.TryParse(value, out result))
{
return defaultValue;
}

return result;
}

/// <summary>
/// "none" maps to Solid, and the caller then gives that brush colour 0. Unrecognised or empty
/// values keep the default, except that a Pattern default becomes None.
/// </summary>
internal static OdBrushStyle ParseBrushStyle(String value, OdBrushStyle defaultStyle)
{
if (value == "solid")
{
return OdBrushStyle.Solid;
}
if (value == "hatch")
{
return OdBrushStyle.Hatched;
}
if (value == "gradient")
{
return OdBrushStyle.Gradient;
}
if (value == "url" || value == "bitmap")
{
return OdBrushStyle.Pattern;
}
if (value == "none")
{
return OdBrushStyle.Solid;
}
if (defaultStyle == OdBrushStyle.Pattern)
{
return OdBrushStyle.None;
}
return defaultStyle;
}

/// <summary>
/// Matching is exact and case-sensitive; anything else returns the default.
/// </summary>
internal static OdGradientStyle ParseGradientStyle(String value, OdGradientStyle defaultStyle)
{
if (value == "axial")
{
return OdGradientStyle.Axial;
}
if (value == "ellipsoid")
{
return OdGradientStyle.Ellipsoid;
}
if (value == "linear")
{
return OdGradientStyle.Linear;
}
if (value == "radial")
{
return OdGradientStyle.Radial;
}
if (value == "rectangle")
{
return OdGradientStyle.Rectangle;
}
if (value == "square")
{
return OdGradientStyle.Square;
}
return defaultStyle;
}

/// <summary>
/// The value is lowercased first, so "Dash" and "dash" both match.
/// </summary>
internal static OdPenStyle ParsePenStyle(String value, OdPenStyle defaultStyle)
{
switch(value.ToLower())
{
case "solid":
return OdPenStyle.Solid;
case "dash":
return OdPenStyle.Dash;
case "none":
return OdPenStyle.None;
}
return defaultStyle;
}

internal static OdGraphicStyle ParseGraphicStyle(IEnumerable attributes, OdGraphicStyle baseStyle, OdContentLoader loader)
{
// A supplied base style is modified in place and returned, so its values act as inherited
// defaults.
var style = baseStyle ?? new OdGraphicStyle();
if (attributes == null)
{
return style;
}

var fillColor = SvgTransformParser.ReadAttributeText(attributes, "fo:background-color");
var fillStyle = SvgTransformParser.ReadAttributeText(attributes, "draw:fill");
var strokeStyle = SvgTransformParser.ReadAttributeText(attributes, "draw:stroke");
var strokeColor = SvgTransformParser.ReadAttributeText(attributes, "svg:stroke-color");
var fontSize = SvgTransformParser.ReadAttributeText(attributes, "fo:font-size");
var fontWeight = SvgTransformParser.ReadAttributeText(attributes, "fo:font-weight");
var fontFamily = SvgTransformParser.ReadAttributeText(attributes, "svg:font-family");
var fontName = SvgTransformParser.ReadAttributeText(attributes, "svg:font-name");
var fontStyle = SvgTransformParser.ReadAttributeText(attributes, "fo:font-style");
var textColor = SvgTransformParser.ReadAttributeText(attributes, "fo:color");
var textDecoration = SvgTransformParser.ReadAttributeText(attributes, "fo:text-decoration");
var lineHeight = SvgTransformParser.ReadAttributeText(attributes, "fo:line-height");
var textAlign = SvgTransformParser.ReadAttributeText(attributes, "fo:text-align");
var verticalAlign = SvgTransformParser.ReadAttributeText(attributes, "draw:textarea-vertical-align");
var textAlignFallback = SvgTransformParser.ReadAttributeText(attributes, "style:vertical-pos");
var spaceBefore = SvgTransformParser.ReadAttributeText(attributes, "fo:space-before");
var startMarkerWidth = SvgTransformParser.ReadAttributeText(attributes, "draw:polyline-start");
var endMarkerWidth = SvgTransformParser.ReadAttributeText(attributes, "draw:polyline-end");
var paddingTop = SvgTransformParser.ReadAttributeText(attributes, "fo:padding-top");
var paddingRight = SvgTransformParser.ReadAttributeText(attributes, "fo:padding-right");
var paddingBottom = SvgTransformParser.ReadAttributeText(attributes, "fo:padding-bottom");
var paddingLeft = SvgTransformParser.ReadAttributeText(attributes, "fo:padding-left");
var marginBottom = SvgTransformParser.ReadAttributeText(attributes, "fo:margin-bottom");
var marginTop = SvgTransformParser.ReadAttributeText(attributes, "fo:margin-top");
var startGuide = SvgTransformParser.ReadAttributeText(attributes, "svg:x1");
var endGuide = SvgTransformParser.ReadAttributeText(attributes, "svg:x2");
var measureLineDistance = SvgTransformParser.ReadAttributeText(attributes, "dimensioning:dimensioning-measure-line-dist");
var stylePosition = SvgTransformParser.ReadAttributeText(attributes, "svg:y");
// Each length is set only when its trimmed text is non-empty; text that does not parse becomes 0.
if (!string.IsNullOrEmpty(startGuide.Trim()))
{
style.StartGuide = ParseLength(startGuide, "cm", 0) * CentimetersToUnits;
}
if (!string.IsNullOrEmpty(endGuide.Trim()))
{
style.EndGuide = ParseLength(endGuide, "cm", 0) * CentimetersToUnits;
}
if (!string.IsNullOrEmpty(measureLineDistance.Trim()))
{
style.MeasureLineDistance = ParseLength(measureLineDistance, "cm", 0) * CentimetersToUnits;
}
if (!string.IsNullOrEmpty(paddingTop.Trim()))
{
style.PaddingTop = ParseLength(paddingTop, "cm", 0) * CentimetersToUnits;
}
if (!string.IsNullOrEmpty(paddingLeft.Trim()))
{
style.PaddingLeft = ParseLength(paddingLeft, "cm", 0) * CentimetersToUnits;
}
if (!string.IsNullOrEmpty(paddingRight.Trim()))
{
style.PaddingRight = ParseLength(paddingRight, "cm", 0) * CentimetersToUnits;
}
if (!string.IsNullOrEmpty(paddingBottom.Trim()))
{
style.PaddingBottom = ParseLength(paddingBottom, "cm", 0) * CentimetersToUnits;
}
if (!string.IsNullOrEmpty(marginBottom.Trim()))
{
style.MarginBottom = ParseLength(marginBottom, "cm", 0) * CentimetersToUnits;
}
if (!string.IsNullOrEmpty(marginTop.Trim()))
{
style.MarginTop = ParseLength(marginTop, "cm", 0) * CentimetersToUnits;
}
if (!string.IsNullOrEmpty(startMarkerWidth.Trim()))
{
style.StartMarkerWidth = ParseLength(startMarkerWidth, "cm", 0) * CentimetersToUnits;
}
if (!string.IsNullOrEmpty(endMarkerWidth.Trim()))
{
style.EndMarkerWidth = ParseLength(endMarkerWidth, "cm", 0) * CentimetersToUnits;
}
var opacityText = SvgTransformParser.ReadAttributeText(attributes, "fo:opacity");
// A percentage has a one-character suffix, and any other size is assumed to end in a two-character
// unit. "12pt" becomes 12 × 1.333 ≈ 16, while "150%" scales the current height by 1.5.
var suffixLength = fontSize.Contains("%") ? 1 : 2;
if (!string.IsNullOrEmpty(fontSize) && fontSize.Length > suffixLength)
{
fontSize = fontSize.Substring(0, fontSize.Length - suffixLength);
var size = ParseLength(fontSize, string.Empty, 0);
if (size > -1)
{
if (suffixLength == 1)
{
style.Font.Height = (int)Math.Round(style.Font.Height / 100f * size);
}
else
{
style.Font.Height = (int)Math.Round(size * 1.333f);
}
}
}
// Without a usable fo:opacity value, 255 is used, and ParseArgbColor clamps it to 100, giving a
// fully opaque alpha. Text of one character or less is ignored; "50%" gives 50.
var opacity = 255;
style.Opacity = 255;
if (opacityText.Length > 1)
{
opacityText = opacityText.Replace("%", string.Empty);
int parsedOpacity;
if (int.TryParse(opacityText, out parsedOpacity))
{
opacity = parsedOpacity;
style.Opacity = opacity;
}
}
if (!string.IsNullOrEmpty(fontFamily))
{
style.Font.Facename = fontFamily;
}
// svg:font-name overrides svg:font-family, with the "StarSymbol" substring removed.
if (!string.IsNullOrEmpty(fontName))
{
style.Font.Facename = fontName.Replace("StarSymbol", string.Empty);
}
OdBrushStyle currentBrushStyle;
// The existing brush's style becomes the default, so an empty draw:fill keeps it; without a brush
// the zero enum value is used.
currentBrushStyle = (OdBrushStyle)(style.Brush != null ? (OdBrushStyle)style.Brush.BrushStyle : 0);
OdBrushStyle brushStyle;
brushStyle = ParseBrushStyle(fillStyle, currentBrushStyle);
XmlNode styleNode;
// The brush is replaced only when the named style node exists and the image loader produces a
// bitmap.
if (brushStyle == OdBrushStyle.Pattern)
{
var imageName = SvgTransformParser.ReadAttributeText(attributes, "draw:fill-image-name");
styleNode = loader.FindStyleNode("office:styles", imageName);
if (styleNode != null)
{
var imageLoader = new ImageLoader5();
var image = new OdImageObject(null);
imageLoader.Load(loader, image, styleNode);
if (image.Bitmap != null)
{
style.Brush = new OdPatternBrush() { Pattern = image.Bitmap };
}
}
}
if (brushStyle == OdBrushStyle.Gradient)
{
var gradientName = SvgTransformParser.ReadAttributeText(attributes, "draw:fill-gradient-name");
styleNode = loader.FindStyleNode("office:styles", gradientName);
if (styleNode != null)
{
var gradientBrush = new OdGradientBrush();
var gradientStyle = SvgTransformParser.ReadAttributeText(styleNode.Attributes, "draw:style");
gradientBrush.GradientStyle = ParseGradientStyle(gradientStyle, OdGradientStyle.None);
// A gradient whose draw:style is unrecognised leaves the brush untouched. Its colours are parsed
// at full opacity, and the angle is divided by 10 and offset by 90, so 450 gives 135.
if (gradientBrush.GradientStyle != OdGradientStyle.None)
{
gradientBrush.StartColor = ParseArgbColor(SvgTransformParser.ReadAttributeText(styleNode.Attributes, "draw:start-color"), 255, 0);
gradientBrush.EndColor = ParseArgbColor(SvgTransformParser.ReadAttributeText(styleNode.Attributes, "draw:end-color"), 255, 0);
gradientBrush.Angle = SvgTransformParser.ReadFloatAttribute(styleNode.Attributes, "draw:angle", string.Empty) / 10f + 90f;
style.Brush = gradientBrush;
}
}
}
if (brushStyle == OdBrushStyle.Solid)
{
// Also reached for "none" and for an empty fill over an existing solid brush; "none" gets colour
// 0.
var solidColor = fillStyle.ToLower() == "none" ? 0 : ParseArgbColor(fillColor, opacity, 0);
style.Brush = new OdSolidBrush() { Argb32Color = solidColor };
}
if (brushStyle == OdBrushStyle.Hatched)
{
var hatchColor = fillStyle.ToLower() == "none" ? 0 : ParseArgbColor(fillColor, opacity, 0);
style.Brush = new OdHatchedBrush() { Argb32Color = hatchColor };
}
var strokeWidth = SvgTransformParser.ReadAttributeText(attributes, "svg:stroke-width");
// The stroke width in centimetres is converted and rounded, so 0.1cm gives 3.94 and then 4;
// without the attribute the old width stays.
style.Pen.Width = string.IsNullOrEmpty(strokeWidth) ? style.Pen.Width : (int)Math.Round(ParseLength(strokeWidth, "cm", 0) * CentimetersToUnits);
style.Pen.PenStyle = ParsePenStyle(strokeStyle, style.Pen.PenStyle);
// The pen brush is rebuilt every time, with colour 0 whenever the pen style is the enum's zero
// value.
style.Pen.Brush = new OdSolidBrush() { Argb32Color = style.Pen.PenStyle == default(OdPenStyle) ? 0 : ParseArgbColor(strokeColor, 255, 0) };
if (!string.IsNullOrEmpty(textDecoration))
{
style.Font.Strikeout = textDecoration == "line-through";
}
if (!string.IsNullOrEmpty(fontWeight))
{
style.Font.Bold = fontWeight == "bold";
}
if (!string.IsNullOrEmpty(fontStyle))
{
style.Font.Italic = fontStyle == "italic";
}
if (!string.IsNullOrEmpty(textColor))
{
style.TextColor = ParseArgbColor(textColor, 255, style.TextColor);
}
// When text-align is blank, style:vertical-pos is used instead, which is why "bottom" and "below"
// appear among the cases.
textAlign = string.IsNullOrEmpty(textAlign.Trim()) ? textAlignFallback : textAlign;
if (!string.IsNullOrEmpty(textAlign))
{
switch (textAlign)
{
case "center":
style.TextAlign = OdTextAlignModeFlags.Center;
// Horizontal alignments reset StylePosition to 0.
style.StylePosition = 0f;
break;
case "justify":
style.TextAlign = OdTextAlignModeFlags.Justify;
style.StylePosition = 0f;
break;
case "end":
case "from-right":
style.TextAlign = OdTextAlignModeFlags.Right;
style.StylePosition = 0f;
break;
case "bottom":
case "below":
// Bottom placement also takes the space-before distance and svg:y in centimetres, converted to
// style units.
style.TextAlign = OdTextAlignModeFlags.Noupdatecp;
if (!string.IsNullOrEmpty(spaceBefore))
{
spaceBefore = spaceBefore.Replace("cm", string.Empty);
float spaceValue;
if (FloatParser.TryParse(spaceBefore, out spaceValue))
{
style.SpaceBefore = spaceValue * CentimetersToUnits;
}
}
if (!string.IsNullOrEmpty(stylePosition.Trim()))
{
style.StylePosition = ParseLength(stylePosition, "cm", 0) * CentimetersToUnits;
}
break;
}
}
if (!string.IsNullOrEmpty(verticalAlign))
{
switch (verticalAlign)
{
case "baseline":
// Vertical alignment is ORed onto whatever TextAlign value the horizontal step left.
style.TextAlign |= OdTextAlignModeFlags.Baseline;
break;
case "bottom":
style.TextAlign |= OdTextAlignModeFlags.Bottom;
break;
}
}
if (!string.IsNullOrEmpty(lineHeight) && lineHeight.Length > 1)
{
// The percentage sign is stripped and the value truncated; "120%" gives 120, and text that does
// not parse gives 100.
var lineHeightValue = (int)ParseLength(lineHeight, "%", 100);
style.LineHeight = lineHeightValue;
}
return style;
}
}
