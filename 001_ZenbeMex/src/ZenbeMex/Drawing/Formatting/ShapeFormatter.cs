/*
 * Builds and styles shapes from TextRun5 sources with a ContextSource that supplies the parent
 * shape, style providers and font sets. CreateFrame and ApplyLayoutBounds size the target through
 * ComputeRotatedBounds, then attach a theme model from BuildImageData and picture data from
 * CreateAltTextContent. BuildImageData rewrites color-map entries from the source's color levels.
 * The ApplyStyle methods copy fill, line and text colors from a font set found by style key, or
 * from a built-in default.
 */
using ZenbeMex.Themes;
using ZenbeMex.XAttr;
using System;
using System.Collections.Generic;
using System.Drawing;
namespace ZenbeMex.Drawing.Formatting
{
    internal sealed class ShapeFormatter
    {
        public ShapeFormatter(ContextSource container)
        {
            context = container;
        }
        /// <summary>
        /// Supplies the current parent shape and the style-provider and font-set lookups; only the
        /// instance methods use it.
        /// </summary>
        [LinkAttribute]
        private readonly ContextSource context;
        /// <summary>
        /// The parent's existing bounds are refitted for the child's angle, then the final rotation
        /// becomes the sum of both angles.
        /// </summary>
        public static void ApplyLayoutBounds(TextFrameShape parentShape, TextRun5 childShape)
        {
            double parentRotation = parentShape.Transform.GetRotation().GetValue();
            double childRotation = childShape.GetRotation().GetValue();
            parentShape.Transform = ComputeRotatedBounds(parentShape.Transform.GetBounds(), new Angle(childRotation));
            // Overrides the angle ComputeRotatedBounds stored, so parentRotation must be read
            // before Transform is replaced; e.g. parent 10 and child 20 end at 30, with the size
            // fitted for 20.
            parentShape.Transform.SetRotation(new Angle(childRotation + parentRotation));
            parentShape.Assign(BuildImageData(childShape));
            parentShape.Assign(CreateAltTextContent(childShape));
        }
        /// <summary>
        /// Empty bounds give null; otherwise a non-primitive shape parented to the context's
        /// current shape, which is sized and styled only when shape is not null.
        /// </summary>
        public TextFrameShape CreateFrame(TextRun5 shape, RectangleF bounds)
        {
            if (bounds.IsEmpty)
                return null;
            // The fit uses the converted rectangle; the raw bounds serve only the empty check.
            RectangleF newBound = UnitConverter.ConvertRect(bounds);
            TextFrameShape groupShape = new TextFrameShape(ShapeType2.NonPrimitive);
            groupShape.SetParent(context.GetCurrentShape());
            if (shape == null)
                return groupShape;
            groupShape.Transform = ComputeRotatedBounds(newBound, shape.GetRotation());
            groupShape.Assign(BuildImageData(shape));
            groupShape.Assign(CreateAltTextContent(shape));
            return groupShape;
        }
        /// <summary>
        /// Always returns a model: a new empty one when the shape has no style or its id converts
        /// to null, otherwise the converted model with color levels applied in place.
        /// </summary>
        public static DocumentModel BuildImageData(TextRun5 childShape)
        {
            if (childShape.HasNoStyle())
                return new DocumentModel();
            DocumentModel newTheme = NameConverter.Convert(childShape.GetStyleId());
            if (newTheme == null)
                return new DocumentModel();
            ApplyColorLevels(childShape, newTheme);
            return newTheme;
        }
        /// <summary>
        /// Each level picks a color-map entry by 1-based index (level 1 reads entry 0; out-of-range
        /// levels give an empty name). The dictionary keeps only the last value per name, written
        /// after the loop.
        /// </summary>
        private static void ApplyColorLevels(TextRun5 childShape, DocumentModel theme)
        {
            if (childShape.GetColorLevels() == null || childShape.GetColorLevels().Length == 0)
                return;
            var colors = new Dictionary<string, string>();
            foreach (var styleM in childShape.GetColorLevels())
            {
                var colorName = GetColorName(theme, styleM.GetLevel());
                var relRefType = FindReferenceType(theme, colorName);
                if (StringHelper.IsValid(colorName))
                {
                    // Names failing StringHelper.IsValid are skipped; a name no theme gives a
                    // reference type is formatted as a percentage.
                    colors[colorName]
                        = FormatLevelValue(relRefType == ReferenceType.None ? ReferenceType.Percentage : relRefType,
                            styleM.GetValue());
                }
            }
            foreach (var color in colors)
            {
                theme.GetColorMap().SetColor(color.Key, color.Value, false);
            }
        }
        /// <summary>
        /// Example: percentage 0.5 becomes 50000, is rounded, and prints as "50,000" where the
        /// culture groups with commas.
        /// </summary>
        private static string FormatLevelValue(ReferenceType type, double value)
        {
            return string.Format("{0:#,0}", NumberFormatter3.Round(ConvertLevelValue(type, value)));
        }
        /// <summary>
        /// Angles pass through Angle.FromDegrees and out as its stored value; percentages scale by
        /// 100000; other types yield 0.
        /// </summary>
        private static double ConvertLevelValue(ReferenceType type, double value)
        {
            switch (type)
            {
                case ReferenceType.Angle:
                    return Angle.FromDegrees(value).GetValue();
                case ReferenceType.Percentage:
                    return value * 100000;
                default:
                    return 0d;
            }
        }
        /// <summary>
        /// The first non-None type across the themes in listed order wins; invalid names and
        /// unknown colors give None.
        /// </summary>
        private static ReferenceType FindReferenceType(DocumentModel styleMatrix, string color)
        {
            if (!StringHelper.IsValid(color))
                return ReferenceType.None;
            foreach (var theme in styleMatrix.GetThemes())
            {
                ReferenceType relRefType = theme.GetReferenceType(color);
                if (relRefType != ReferenceType.None)
                    return relRefType;
            }
            return ReferenceType.None;
        }
        private static string GetColorName(DocumentModel Style, int level)
        {
            if (level < 1 || level > Style.GetColorMap().GetEntries().Count)
                return string.Empty;
            return Style.GetColorMap().GetEntries()[level - 1].GetName();
        }
        /// <summary>
        /// Returns a transform centered on bounds, carrying rotation, whose size rotated by that
        /// angle fits inside bounds; long and short sides are handled separately so landscape and
        /// portrait share the formulas.
        /// </summary>
        public static ShapeTransform2 ComputeRotatedBounds(RectangleF bounds, Angle rotation)
        {
            double cosAbs = Math.Abs(Math.Cos(rotation.GetRadians()));
            double sinAbs = Math.Abs(Math.Sin(rotation.GetRadians()));
            double max = bounds.Width > bounds.Height ? bounds.Width : bounds.Height;
            double min = bounds.Width > bounds.Height ? bounds.Height : bounds.Width;
            double x1 = min / 2d / cosAbs;
            double x2 = min / 2d / sinAbs;
            double maxLength = Math.Sqrt(x1 * x1 + x2 * x2);
            // f2 and f1 solve w·cos+h·sin=max and w·sin+h·cos=min: the unrotated long and short
            // side whose rotated bounding box spans the bounds exactly.
            double f1 = (min * cosAbs - max * sinAbs) / (cosAbs * cosAbs - sinAbs * sinAbs);
            double f2 = (max * cosAbs - min * sinAbs) / (cosAbs * cosAbs - sinAbs * sinAbs);
            // Example: 200x100 at 45 degrees gives x1=x2≈70.7 and maxLength=100, not above 200, so
            // a 70.7 square sits at left≈64.6, top≈14.6; at 0 degrees x2 is infinite, so f1=100,
            // f2=200 keep the bounds.
            double height = maxLength > max ? f1 : x1;
            double width = maxLength > max ? f2 : x2;
            double finWidth = bounds.Width > bounds.Height ? width : height;
            double finHeignt = bounds.Width > bounds.Height ? height : width;
            ShapeTransform2 d1 = new ShapeTransform2();
            d1.SetLeft(bounds.X + (bounds.Width - finWidth) / 2d);
            d1.SetTop(bounds.Y + (bounds.Height - finHeignt) / 2d);
            d1.SetWidth(finWidth);
            d1.SetHeight(finHeignt);
            d1.SetRotation(rotation);
            return d1;
        }
        /// <summary>
        /// Null without image bytes; otherwise a PictureShape whose embedded data holds those
        /// bytes.
        /// </summary>
        public static FillStyle3 CreateAltTextContent(TextRun5 shape)
        {
            if (shape.GetImageBytes() == null)
                return null;
            PictureShape graphicFrameData = new PictureShape();
            graphicFrameData.SetImageContent(new EmbeddedObjectData2());
            graphicFrameData.GetImageContent().SetRawData(shape.GetImageBytes());
            return graphicFrameData;
        }
        public void ApplyStyle(TextFrameShape childShape, string styleKey)
        {
            ApplyStyleWithOptions(childShape, styleKey, false);
        }
        /// <summary>
        /// The provider's sink is assigned first, so a fill it sets enables the AsciiFont fill
        /// step, which textOnly suppresses; HighAnsiFont's first rule becomes the line fill,
        /// creating a line format when the shape has none.
        /// </summary>
        public void ApplyStyleWithOptions(TextFrameShape childShape, string styleKey, bool textOnly)
        {
            ProviderSet t1zz = context.GetStyleProviders().Find(styleKey);
            FontSet theme = GetFontSet(styleKey);
            if (t1zz != null)
            {
                childShape.Assign(t1zz.Sink());
            }
            if ((childShape.Brush().GetFillType() != FillKind.None))
            {
                if (!textOnly)
                {
                    if (!(IsEmpty(theme.AsciiFont())))
                    {
                        childShape.Assign(new ShadingNode(theme.AsciiFont().GetRules()[0]));
                    }
                }
            }
            if (!(IsEmpty(theme.HighAnsiFont())))
            {
                if (childShape.Pen() == null)
                    childShape.Assign(new LineFormat());
                childShape.Pen().SetFill(new ShadingNode(theme.HighAnsiFont().GetRules()[0]));
            }
        }
        /// <summary>
        /// Falls back to a new default each call: Dark1 for AsciiFont and HighAnsiFont, Light1 for
        /// AsciiThemeFont, each with one rule.
        /// </summary>
        private FontSet GetFontSet(string styleKey)
        {
            FontSet theme = context.GetFontSets().Find(styleKey);
            if (theme != null)
                return theme;
            TextSpan2 dark1 = new TextSpan2(ThemeColor.Dark1);
            TextSpan2 light1 = new TextSpan2(ThemeColor.Light1);
            FontSet newTheme = new FontSet();
            newTheme.AsciiFont(new ProtectionSettings2());
            newTheme.AsciiFont().SetHash(FlagSet17.Solid);
            newTheme.AsciiFont().SetRules(new ColorConverter4[] { dark1 });
            newTheme.HighAnsiFont(new ProtectionSettings2());
            newTheme.HighAnsiFont().SetHash(FlagSet17.Solid);
            newTheme.HighAnsiFont().SetRules(new ColorConverter4[] { dark1 });
            newTheme.AsciiThemeFont(new ProtectionSettings2());
            newTheme.AsciiThemeFont().SetHash(FlagSet17.Solid);
            newTheme.AsciiThemeFont().SetRules(new ColorConverter4[] { light1 });
            return newTheme;
        }
        /// <summary>
        /// Guards every GetRules()[0] access here: null or rule-less entries count as empty.
        /// </summary>
        private static bool IsEmpty(ProtectionSettings2 l1ab)
        {
            return (l1ab == null) || (l1ab.HasNoRules());
        }
        /// <summary>
        /// The label's text fill comes from AsciiThemeFont's first rule, else from the shape's font
        /// color; with neither, it is left alone. A non-empty ComplexScriptFont adds a line filled
        /// with its first rule.
        /// </summary>
        public void ApplyThemeStyle(TextFrameShape childShape, NodeReference2 label, string styleKey)
        {
            FontSet theme = GetFontSet(styleKey);
            ColorConverter4 schlr = null;
            if (!(IsEmpty(theme.AsciiThemeFont())))
            {
                schlr = theme.AsciiThemeFont().GetRules()[0];
            }
            else if (childShape.Font() != null)
            {
                schlr = childShape.Font().GetColorSource().GetColor();
            }
            if (!(schlr == null))
            {
                label.GetContent().GetFormat().Apply(new ShadingNode(schlr));
            }
            if (!(IsEmpty(theme.ComplexScriptFont())))
            {
                label.GetContent().GetFormat().Apply(new LineFormat());
                label.GetContent().GetFormat().GetLine().SetFill(new ShadingNode(theme.ComplexScriptFont().GetRules()[0]));
            }
        }
    }
}
