/*
 * Holds the CSS border shorthand either as twelve per-side values (style, width and color for top,
 * right, bottom and left) or as one of three global keywords, and turns it back into text. A byte
 * kind fixed at construction picks the form: the three static singletons carry kinds 1 to 3, while
 * the public constructors use 0 and fill the side fields. Per-side and four-side getters and
 * setters convert between the stored raw side values and the longhand and composite value types,
 * and each typed setter rejects a global value. Revision and Serialize try the forms in a fixed
 * order: first a global keyword, then one width-style-color value when the three same-checks pass,
 * then a longhand when exactly one side has a style other than none. If none of these fits,
 * Revision throws and Serialize writes width, style and color separately. Equality compares the
 * kind and all twelve side fields.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using GalnoRas.Viewer.HtmlCss.Css.DataTypes;
namespace GalnoRas.Viewer.HtmlCss.Css.Declarations
{
    /// <summary>
    /// Instances can change through the setters, the indexer and ClearSide, but globalKind is
    /// readonly. A global instance therefore stays global, and one built by a public constructor
    /// stays ordinary.
    /// </summary>
    internal sealed class Border2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<Border2>
    {
        /// <summary>
        /// Version and the CssWriter.WriteDeclaration call in Serialize use the literal "border"
        /// rather than this constant.
        /// </summary>
        public const string Name = "border";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly Border2 Inherit = new Border2(1);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly Border2 Initial = new Border2(2);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly Border2 Unset = new Border2(3);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly byte globalKind;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderStyle4 topStyle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderStyle4 rightStyle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderStyle4 bottomStyle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderStyle4 leftStyle;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderWidth2 topWidth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderWidth2 rightWidth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderWidth2 bottomWidth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderWidth2 leftWidth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderColor topColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderColor rightColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderColor bottomColor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BorderColor leftColor;
        /// <summary>
        /// Used only for the three singletons. The side fields keep their default values, which
        /// Revision and Serialize do not read because they branch on globalKind first.
        /// </summary>
        private Border2(byte kind)
        {
            this.globalKind = kind;
        }
        /// <summary>
        /// Sets style none, width medium and color currentColor on all four sides. These are the
        /// same values HashKey tests for and ClearSide restores.
        /// </summary>
        public Border2()
        {
            this.globalKind = 0;
            this.topStyle = BorderStyle4.None;
            this.rightStyle = BorderStyle4.None;
            this.bottomStyle = BorderStyle4.None;
            this.leftStyle = BorderStyle4.None;
            this.topWidth = BorderWidth2.Medium;
            this.rightWidth = BorderWidth2.Medium;
            this.bottomWidth = BorderWidth2.Medium;
            this.leftWidth = BorderWidth2.Medium;
            this.topColor = BorderColor.CurrentColor;
            this.rightColor = BorderColor.CurrentColor;
            this.bottomColor = BorderColor.CurrentColor;
            this.leftColor = BorderColor.CurrentColor;
        }
        /// <summary>
        /// Spreads each four-side composite over the twelve side fields. All six checks run before
        /// any assignment, so a null or global argument throws and no instance is made.
        /// </summary>
        public Border2(BorderStyle2 style, BorderWidth3 width, ColorConverter2 color)
        {
            if (style == null)
            {
                throw new ArgumentNullException("style");
            }
            if (width == null)
            {
                throw new ArgumentNullException("width");
            }
            if (color == null)
            {
                throw new ArgumentNullException("color");
            }
            // A global composite reports IsStable as true and has no per-side values to copy, so
            // it is refused here.
            if (style.IsStable())
            {
                throw new ArgumentException("Specified border-style cannot be Global", "style");
            }
            if (width.IsStable())
            {
                throw new ArgumentException("Specified border-width cannot be Global", "width");
            }
            if (color.IsStable())
            {
                throw new ArgumentException("Specified border-color cannot be Global", "color");
            }
            this.globalKind = 0;
            // Right and left convert with differently named methods (AsStyle, ToStyle) from top
            // and bottom. SetStyle uses the same pairing, and the two places must stay in step.
            this.topStyle = style.GetTopValue().ToStyleValue();
            this.rightStyle = style.GetRightValue().AsStyle();
            this.bottomStyle = style.GetBottomValue().ToStyleValue();
            this.leftStyle = style.GetLeftValue().ToStyle();
            // Widths and colors go through each side's getter and then GetWidthValue or
            // GetColorValue, in top, right, bottom, left order.
            this.topWidth = width.GetTop().GetWidthValue();
            this.rightWidth = width.GetRight().GetWidthValue();
            this.bottomWidth = width.GetBottom().GetWidthValue();
            this.leftWidth = width.GetLeft().GetWidthValue();
            this.topColor = color.GetTop().GetColorValue();
            this.rightColor = color.GetRight().GetColorValue();
            this.bottomColor = color.GetBottom().GetColorValue();
            this.leftColor = color.GetLeft().GetColorValue();
        }
        /// <summary>
        /// Returns the property name as a literal, the same text as Name.
        /// </summary>
        [SpecialName]
        public string Version()
        {
            return "border";
        }
        [SpecialName]
        public bool IsDeprecated()
        {
            return false;
        }
        [SpecialName]
        public ValueKind Origin()
        {
            return ValueKind.Border;
        }
        /// <summary>
        /// The first twelve tests require an ordinary instance whose fields match the
        /// parameterless-constructor values; the last test, on leftColor, gives the result. A
        /// global singleton fails at the globalKind test and returns false.
        /// </summary>
        [SpecialName]
        public bool HashKey()
        {
            if (this.globalKind == 0 && this.topStyle.IsNone() && this.rightStyle.IsNone() && this.bottomStyle.IsNone() && this.leftStyle.IsNone() && this.topWidth.IsMedium() && this.rightWidth.IsMedium() && this.bottomWidth.IsMedium() && this.leftWidth.IsMedium() && this.topColor.IsCurrentColor() && this.rightColor.IsCurrentColor() && this.bottomColor.IsCurrentColor())
            {
                return this.leftColor.IsCurrentColor();
            }
            return false;
        }
        [SpecialName]
        public bool IsStable()
        {
            if (this.globalKind >= 1)
            {
                return this.globalKind <= 3;
            }
            return false;
        }
        /// <summary>
        /// Each side getter wraps the stored raw value in that side's longhand type. Each setter
        /// unwraps one after refusing a global value, because a single side cannot hold a keyword
        /// inside a non-global border.
        /// </summary>
        public BorderTopStyle GetTopStyle()
        {
            return BorderTopStyle.FromStyle(this.topStyle);
        }
        public void SetTopStyle(BorderTopStyle value)
        {
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.topStyle = value.ToStyleValue();
        }
        public BorderRightStyle GetRightStyle()
        {
            return BorderRightStyle.FromStyle(this.rightStyle);
        }
        public void SetRightStyle(BorderRightStyle value)
        {
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.rightStyle = value.AsStyle();
        }
        public BorderBottomStyleValue GetBottomStyle()
        {
            return BorderBottomStyleValue.FromStyle(this.bottomStyle);
        }
        public void SetBottomStyle(BorderBottomStyleValue value)
        {
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.bottomStyle = value.ToStyleValue();
        }
        public BorderLeftStyle2 GetLeftStyle()
        {
            return BorderLeftStyle2.FromStyle(this.leftStyle);
        }
        public void SetLeftStyle(BorderLeftStyle2 value)
        {
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.leftStyle = value.ToStyle();
        }
        public BorderWidth4 GetTopWidth()
        {
            return BorderWidth4.FromKeyword(this.topWidth);
        }
        public void SetTopWidth(BorderWidth4 value)
        {
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.topWidth = value.GetWidthValue();
        }
        public BorderRightWidth GetRightWidth()
        {
            return BorderRightWidth.FromKeyword(this.rightWidth);
        }
        public void SetRightWidth(BorderRightWidth value)
        {
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.rightWidth = value.GetWidthValue();
        }
        public BorderWidth5 GetBottomWidth()
        {
            return BorderWidth5.FromValue(this.bottomWidth);
        }
        public void SetBottomWidth(BorderWidth5 value)
        {
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.bottomWidth = value.GetWidthValue();
        }
        public BorderLeftWidth GetLeftWidth()
        {
            return BorderLeftWidth.FromValue(this.leftWidth);
        }
        public void SetLeftWidth(BorderLeftWidth value)
        {
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.leftWidth = value.GetWidthValue();
        }
        public BorderTopColor GetTopColor()
        {
            return BorderTopColor.FromKeyword(this.topColor);
        }
        public void SetTopColor(BorderTopColor value)
        {
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.topColor = value.GetColorValue();
        }
        public RightColorValue GetRightColor()
        {
            return RightColorValue.FromColor(this.rightColor);
        }
        public void SetRightColor(RightColorValue value)
        {
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.rightColor = value.GetColorValue();
        }
        public BorderBottomColor2 GetBottomColor()
        {
            return BorderBottomColor2.FromColorKeyword(this.bottomColor);
        }
        public void SetBottomColor(BorderBottomColor2 value)
        {
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.bottomColor = value.GetColorValue();
        }
        public BorderLeftColorProperty GetLeftColor()
        {
            return BorderLeftColorProperty.FromColorValue(this.leftColor);
        }
        public void SetLeftColor(BorderLeftColorProperty value)
        {
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.leftColor = value.GetColorValue();
        }
        /// <summary>
        /// Builds a new composite from the four style fields on each call. To change this border,
        /// use SetStyle, the side setters or the indexer.
        /// </summary>
        public BorderStyle2 GetStyle()
        {
            return new BorderStyle2(this.topStyle, this.rightStyle, this.bottomStyle, this.leftStyle);
        }
        /// <summary>
        /// The null and global checks both run before any field is written, so a rejected value
        /// throws with all four styles left as they were.
        /// </summary>
        public void SetStyle(BorderStyle2 value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.topStyle = value.GetTopValue().ToStyleValue();
            this.rightStyle = value.GetRightValue().AsStyle();
            this.bottomStyle = value.GetBottomValue().ToStyleValue();
            this.leftStyle = value.GetLeftValue().ToStyle();
        }
        /// <summary>
        /// Same pattern as GetStyle, for the four widths in top, right, bottom, left order.
        /// </summary>
        public BorderWidth3 GetWidth()
        {
            return new BorderWidth3(this.topWidth, this.rightWidth, this.bottomWidth, this.leftWidth);
        }
        public void SetWidth(BorderWidth3 value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.topWidth = value.GetTop().GetWidthValue();
            this.rightWidth = value.GetRight().GetWidthValue();
            this.bottomWidth = value.GetBottom().GetWidthValue();
            this.leftWidth = value.GetLeft().GetWidthValue();
        }
        /// <summary>
        /// Same pattern for the four colors. Serialize calls this up to three times in one branch,
        /// and each call builds a fresh composite.
        /// </summary>
        public ColorConverter2 GetColor()
        {
            return new ColorConverter2(this.topColor, this.rightColor, this.bottomColor, this.leftColor);
        }
        public void SetColor(ColorConverter2 value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (value.IsStable())
            {
                throw new ArgumentException("Cannot set a global value", "value");
            }
            this.topColor = value.GetTop().GetColorValue();
            this.rightColor = value.GetRight().GetColorValue();
            this.bottomColor = value.GetBottom().GetColorValue();
            this.leftColor = value.GetLeft().GetColorValue();
        }
        /// <summary>
        /// Collects the sides in top, right, bottom, left order and lets ValueValidator.AllEqual
        /// decide. Revision and Serialize need this check and the two that follow to pass before
        /// they write the one-value shorthand.
        /// </summary>
        public bool AreStylesSame()
        {
            BorderStyle4[] styles = new BorderStyle4[]
            {
                this.topStyle,
                this.rightStyle,
                this.bottomStyle,
                this.leftStyle
            };
            return ValueValidator.AllEqual<BorderStyle4>(styles);
        }
        public bool AreWidthsSame()
        {
            BorderWidth2[] widths = new BorderWidth2[]
            {
                this.topWidth,
                this.rightWidth,
                this.bottomWidth,
                this.leftWidth
            };
            return ValueValidator.AllEqual<BorderWidth2>(widths);
        }
        public bool AreColorsSame()
        {
            BorderColor[] colors = new BorderColor[]
            {
                this.topColor,
                this.rightColor,
                this.bottomColor,
                this.leftColor
            };
            return ValueValidator.AllEqual<BorderColor>(colors);
        }
        /// <summary>
        /// Reads and writes raw style values with no global check, unlike the typed setters. In
        /// both accessors, a Side outside the four named members throws
        /// InvalidEnumArgumentException.
        /// </summary>
        [IndexerName("SideStyle")]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BorderStyle4 this[Side side]
        {
            get
            {
                switch (side)
                {
                case Side.Top:
                    return this.topStyle;
                case Side.Right:
                    return this.rightStyle;
                case Side.Bottom:
                    return this.bottomStyle;
                case Side.Left:
                    return this.leftStyle;
                default:
                    throw new InvalidEnumArgumentException("side", (int)((byte)side), typeof(Side));
                }
            }
            set
            {
                switch (side)
                {
                case Side.Top:
                    this.topStyle = value;
                    return;
                case Side.Right:
                    this.rightStyle = value;
                    return;
                case Side.Bottom:
                    this.bottomStyle = value;
                    return;
                case Side.Left:
                    this.leftStyle = value;
                    return;
                default:
                    throw new InvalidEnumArgumentException("side", (int)((byte)side), typeof(Side));
                }
            }
        }
        /// <summary>
        /// Sets a flag for each side whose style is neither none nor hidden. Example: top solid,
        /// right hidden, bottom none and left dotted give Top | Left.
        /// </summary>
        public SideFlags GetSideFlags()
        {
            SideFlags flags = SideFlags.None;
            if (this.topStyle != BorderStyle4.None && this.topStyle != BorderStyle4.Hidden)
            {
                flags |= SideFlags.Top;
            }
            if (this.rightStyle != BorderStyle4.None && this.rightStyle != BorderStyle4.Hidden)
            {
                flags |= SideFlags.Right;
            }
            if (this.bottomStyle != BorderStyle4.None && this.bottomStyle != BorderStyle4.Hidden)
            {
                flags |= SideFlags.Bottom;
            }
            if (this.leftStyle != BorderStyle4.None && this.leftStyle != BorderStyle4.Hidden)
            {
                flags |= SideFlags.Left;
            }
            return flags;
        }
        /// <summary>
        /// True when at least one side passed the GetSideFlags test, so a border whose sides are
        /// only hidden or none gives false.
        /// </summary>
        public bool HasSides()
        {
            return this.GetSideFlags().CountBits() > 0;
        }
        /// <summary>
        /// Only none counts as unset here, so a hidden side counts as set for these checks but not
        /// for GetSideFlags. Revision and Serialize use these checks to detect a single-side
        /// border.
        /// </summary>
        public bool IsTopSet()
        {
            return this.topStyle != BorderStyle4.None;
        }
        public bool IsRightSet()
        {
            return this.rightStyle != BorderStyle4.None;
        }
        public bool IsBottomSet()
        {
            return this.bottomStyle != BorderStyle4.None;
        }
        public bool IsLeftSet()
        {
            return this.leftStyle != BorderStyle4.None;
        }
        /// <summary>
        /// Combines one side's three values into that side's longhand. The color is converted
        /// directly, the same way the matching color getter does it; the other three sides follow
        /// this pattern.
        /// </summary>
        public BorderTop2 GetTopBorder()
        {
            return new BorderTop2(this.GetTopStyle(), this.GetTopWidth(), BorderTopColor.FromKeyword(this.topColor));
        }
        public RightBorderShorthand GetRightBorder()
        {
            return new RightBorderShorthand(this.GetRightStyle(), this.GetRightWidth(), RightColorValue.FromColor(this.rightColor));
        }
        public BorderBottom GetBottomBorder()
        {
            return new BorderBottom(this.GetBottomStyle(), this.GetBottomWidth(), BorderBottomColor2.FromColorKeyword(this.bottomColor));
        }
        public BorderLeft GetLeftBorder()
        {
            return new BorderLeft(this.GetLeftStyle(), this.GetLeftWidth(), BorderLeftColorProperty.FromColorValue(this.leftColor));
        }
        /// <summary>
        /// Restores one side to the parameterless-constructor values. Unlike the indexer, a Side
        /// outside the four members is ignored and no exception is thrown.
        /// </summary>
        public void ClearSide(Side side)
        {
            switch (side)
            {
            case Side.Top:
                this.topStyle = BorderStyle4.None;
                this.topWidth = BorderWidth2.Medium;
                this.topColor = BorderColor.CurrentColor;
                return;
            case Side.Right:
                this.rightStyle = BorderStyle4.None;
                this.rightWidth = BorderWidth2.Medium;
                this.rightColor = BorderColor.CurrentColor;
                return;
            case Side.Bottom:
                this.bottomStyle = BorderStyle4.None;
                this.bottomWidth = BorderWidth2.Medium;
                this.bottomColor = BorderColor.CurrentColor;
                return;
            case Side.Left:
                this.leftStyle = BorderStyle4.None;
                this.leftWidth = BorderWidth2.Medium;
                this.leftColor = BorderColor.CurrentColor;
                return;
            default:
                return;
            }
        }
        /// <summary>
        /// Gives the text form of the value, and the branch order matters: global keywords come
        /// first, then the case where all three same-checks pass, then a single set side. Anything
        /// else throws.
        /// </summary>
        [SpecialName]
        public string Revision()
        {
            if (this.globalKind == 1)
            {
                return "inherit";
            }
            if (this.globalKind == 2)
            {
                return "initial";
            }
            if (this.globalKind == 3)
            {
                return "unset";
            }
            // When all three checks pass, the width, style and color composite texts are joined in
            // that order with single spaces.
            if (this.AreColorsSame() && this.AreStylesSame() && this.AreWidthsSame())
            {
                return string.Format("{0} {1} {2}", this.GetWidth().Revision(), this.GetStyle().Revision(), this.GetColor().Revision());
            }
            // Reached only when at least one same-check has failed. Example: top solid and the
            // other three none leaves exactly one set side, so the result is "border-top: "
            // followed by the top longhand's text.
            if (this.IsTopSet() && !this.IsRightSet() && !this.IsBottomSet() && !this.IsLeftSet())
            {
                return "border-top: " + this.GetTopBorder().Revision();
            }
            if (!this.IsTopSet() && this.IsRightSet() && !this.IsBottomSet() && !this.IsLeftSet())
            {
                return "border-right: " + this.GetRightBorder().Revision();
            }
            if (!this.IsTopSet() && !this.IsRightSet() && this.IsBottomSet() && !this.IsLeftSet())
            {
                return "border-bottom: " + this.GetBottomBorder().Revision();
            }
            if (!this.IsTopSet() && !this.IsRightSet() && !this.IsBottomSet() && this.IsLeftSet())
            {
                return "border-left: " + this.GetLeftBorder().Revision();
            }
            // Reached when a same-check fails and either no side or two or more sides have a style
            // other than none, for example top and left both solid.
            throw new InvalidOperationException("Different borders have different values; use shorthand sub-declarations instead");
        }
        /// <summary>
        /// Runs the writer overload into a StringBuilder. The using block disposes the StringWriter
        /// before the builder's text is read.
        /// </summary>
        public string Serialize(FormatOptions options)
        {
            StringBuilder stringBuilder = new StringBuilder();
            using (StringWriter stringWriter = new StringWriter(stringBuilder))
            {
                this.Serialize(options, stringWriter);
            }
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Follows the same branch order as Revision. cssValue is non-null only in the global and
        /// uniform cases, which are written through CssWriter.WriteDeclaration under the name
        /// border; every other branch writes straight to writer and leaves cssValue null.
        /// </summary>
        public void Serialize(FormatOptions options, TextWriter writer)
        {
            string cssValue;
            if (this.globalKind == 1)
            {
                string text = "inherit";
                cssValue = text;
            }
            else
            {
                if (this.globalKind == 2)
                {
                    string text = "initial";
                    cssValue = text;
                }
                else
                {
                    if (this.globalKind == 3)
                    {
                        string text = "unset";
                        cssValue = text;
                    }
                    else
                    {
                        if (this.AreColorsSame() && this.AreStylesSame() && this.AreWidthsSame())
                        {
                            // Unlike Revision, leaves out the color when the color composite
                            // reports IsDefault. The space before the color is part of the third
                            // argument, so no trailing space is written when the color is left
                            // out.
                            cssValue = string.Format("{0} {1}{2}", this.GetWidth().Revision(), this.GetStyle().Revision(), this.GetColor().IsDefault() ? "" : (" " + this.GetColor().Revision()));
                        }
                        else
                        {
                            if (this.IsTopSet() && !this.IsRightSet() && !this.IsBottomSet() && !this.IsLeftSet())
                            {
                                // Single-side case: the longhand serializes itself, so no border
                                // declaration follows it.
                                this.GetTopBorder().Serialize(options, writer);
                                cssValue = null;
                            }
                            else
                            {
                                if (!this.IsTopSet() && this.IsRightSet() && !this.IsBottomSet() && !this.IsLeftSet())
                                {
                                    this.GetRightBorder().Serialize(options, writer);
                                    cssValue = null;
                                }
                                else
                                {
                                    if (!this.IsTopSet() && !this.IsRightSet() && this.IsBottomSet() && !this.IsLeftSet())
                                    {
                                        this.GetBottomBorder().Serialize(options, writer);
                                        cssValue = null;
                                    }
                                    else
                                    {
                                        if (!this.IsTopSet() && !this.IsRightSet() && !this.IsBottomSet() && this.IsLeftSet())
                                        {
                                            this.GetLeftBorder().Serialize(options, writer);
                                            cssValue = null;
                                        }
                                        else
                                        {
                                            // Covers the case where Revision would throw. Width
                                            // and style are serialized on their own, and color
                                            // only when its composite is neither IsDefault nor
                                            // HashKey.
                                            this.GetWidth().Serialize(options, writer);
                                            this.GetStyle().Serialize(options, writer);
                                            if (!this.GetColor().IsDefault() && !this.GetColor().HashKey())
                                            {
                                                this.GetColor().Serialize(options, writer);
                                            }
                                            cssValue = null;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Skipped for every branch that has already written to writer.
            if (cssValue != null)
            {
                CssWriter.WriteDeclaration("border", cssValue, options, writer);
            }
        }
        /// <summary>
        /// Compares globalKind and the twelve side fields. Two
        /// nulls are equal, and one null against a non-null is not.
        /// </summary>
        private static bool AreEqual(Border2 left, Border2 right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if (ReferenceEquals(right, null))
            {
                return false;
            }
            return !ReferenceEquals(left, null) && left.globalKind == right.globalKind && left.topStyle == right.topStyle && left.rightStyle == right.rightStyle && left.bottomStyle == right.bottomStyle && left.leftStyle == right.leftStyle && left.topWidth == right.topWidth && left.rightWidth == right.rightWidth && left.bottomWidth == right.bottomWidth && left.leftWidth == right.leftWidth && left.topColor == right.topColor && left.rightColor == right.rightColor && left.bottomColor == right.bottomColor && left.leftColor == right.leftColor;
        }
        public bool Equals(Border2 other)
        {
            return Border2.AreEqual(this, other);
        }
        /// <summary>
        /// other is typed IVersionedItem, so overload resolution picks Equals(object) here. An item
        /// that is not a Border2 then compares unequal through the as-cast.
        /// </summary>
        bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
        {
            return this.Equals(other);
        }
        /// <summary>
        /// A non-Border2 obj becomes null through as, and AreEqual then returns false because this
        /// is never null.
        /// </summary>
        public override bool Equals(object obj)
        {
            Border2 other;
            if (obj == null)
            {
                return false;
            }
            other = obj as Border2;
            return Border2.AreEqual(this, other);
        }
        /// <summary>
        /// Uses only globalKind, which AreEqual also compares, so equal instances always hash
        /// alike. Every ordinary border hashes to 0, and the singletons hash to 1, 2 and 3.
        /// </summary>
        public override int GetHashCode()
        {
            return this.globalKind;
        }
        /// <summary>
        /// Both operators go through AreEqual, so they accept a null operand on either side.
        /// </summary>
        public static bool operator ==(Border2 left, Border2 right)
        {
            return Border2.AreEqual(left, right);
        }
        public static bool operator !=(Border2 left, Border2 right)
        {
            return !Border2.AreEqual(left, right);
        }
    }
}
