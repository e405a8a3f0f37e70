/*
 * Wraps a CellFormat7 in a grid-facing style object. Each public property reads from or writes
 * straight into the wrapped Native format, translating between the grid's own enums and colors and
 * the format's internal ones. Colors pass through StripAlpha in both directions, so alpha is
 * dropped throughout. Static helpers convert border line styles to and from GDI+ dash-style and
 * pen-width pairs, choose which editor format a style is built from, and push a style onto column
 * info. A style is built from a raw format, from a range context (which GetRecord then returns),
 * or from the grid's default format.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.Cells.GridDesktop.Data;

namespace Aspose.Cells.GridDesktop
{
    /// <summary>
    /// Represents a cell style.
    /// </summary>
    public class Style
    {
        #region Internal Members

        /// <summary>
        /// The format every member of this class reads and writes; all setters change this object
        /// in place rather than keeping separate state.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CellFormat7 Native;
        /// <summary>
        /// Set only by the RangeContext constructor; every other construction path leaves it null,
        /// so GetRecord returns null for those styles.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RangeContext rangeContext;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GridDesktop grid;

        /// <summary>
        /// Wraps an existing format as is; rangeContext stays null.
        /// </summary>
        internal Style(CellFormat7 format)
        {
            Native = format;
        }

        /// <summary>
        /// Keeps the context so GetRecord can hand it back later, and styles the context's own
        /// Format, so edits through this style land on that format.
        /// </summary>
        internal Style(RangeContext context)
        {
            rangeContext = context;
            Native = rangeContext.Format;
        }

        /// <summary>
        /// Creates a style based on the default cell format of the grid.
        /// </summary>
        /// <param name="gridDesktop">The instance of the GridDesktop object.</param>
        public Style(GridDesktop gridDesktop)
        {
            // Starts from the grid's default cell format, so a fresh style reflects whatever
            // defaults the grid currently reports.
            CellFormat7 format = gridDesktop.GetDefaultCellFormat();
            Native = format;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static string[] EncodedKeys = new string[]
        {
            StringPool.Lookup(-187747833), StringPool.Lookup(-187721598), StringPool.Lookup(-187825576), StringPool.Lookup(-187824796),
            StringPool.Lookup(-187824792), StringPool.Lookup(-187770435), StringPool.Lookup(-187770479), StringPool.Lookup(-187770768),
            StringPool.Lookup(-187770798), StringPool.Lookup(-187824775), StringPool.Lookup(-187824832), StringPool.Lookup(-187824565),
            StringPool.Lookup(-187824552), StringPool.Lookup(-187824596), StringPool.Lookup(-187770818), StringPool.Lookup(-187770865),
            StringPool.Lookup(-187770852), StringPool.Lookup(-187770656), StringPool.Lookup(-187824470), StringPool.Lookup(-187824507),
            StringPool.Lookup(-187770633), StringPool.Lookup(-187770632), StringPool.Lookup(-187770674), StringPool.Lookup(-187770662),
            StringPool.Lookup(-187819669), StringPool.Lookup(-187770693), StringPool.Lookup(-187770010), StringPool.Lookup(-187770033),
            StringPool.Lookup(-187770033), StringPool.Lookup(-187770033), StringPool.Lookup(-187770020), StringPool.Lookup(-187770077),
            StringPool.Lookup(-187770054), StringPool.Lookup(-187770091), StringPool.Lookup(-187769886), StringPool.Lookup(-187769863),
            StringPool.Lookup(-187769902), StringPool.Lookup(-187769943), StringPool.Lookup(-187769983), StringPool.Lookup(-187770268),
            StringPool.Lookup(-187770246), StringPool.Lookup(-187770329), StringPool.Lookup(-187770340), StringPool.Lookup(-187770174),
            StringPool.Lookup(-187770184), StringPool.Lookup(-187819108), StringPool.Lookup(-187770632), StringPool.Lookup(-187819408),
            StringPool.Lookup(-187819450), StringPool.Lookup(-187819433), StringPool.Lookup(-187769902), StringPool.Lookup(-187770033),
            StringPool.Lookup(-187769902), StringPool.Lookup(-187770033), StringPool.Lookup(-187770033), StringPool.Lookup(-187769886),
            StringPool.Lookup(-187769863), StringPool.Lookup(-187769902), StringPool.Lookup(-187770033)
        };

        /// <summary>
        /// Returns the range context given at construction, or null when the style was made from a
        /// format or a grid.
        /// </summary>
        internal RangeContext GetRecord()
        {
            return rangeContext;
        }

        /// <summary>
        /// Applies the format of the style argument, not of this instance, so callers may invoke it
        /// on any Style.
        /// </summary>
        internal void ApplyStyleTo(CellEditor editor, Style style)
        {
            editor.ApplyStyle(style.Native);
        }

        /// <summary>
        /// Chooses the editor format a style wraps. With a filter state on the sheet it always uses
        /// editor.GetStyle(). Otherwise it reads GetStyleCopy() and keeps that object unless the
        /// number type is 6, 8, 38 or 40 or the custom format contains the looked-up marker text,
        /// in which case it falls back to GetStyle() as well.
        /// </summary>
        internal static Style FromTarget(CellEditor editor, Worksheet sheet)
        {
            if (!sheet.hasFilterState)
            {
                CellFormat7 format = editor.GetStyleCopy();
                int numberType = format.GetNumberType();
                string custom = format.GetCustom();
                // The numeric codes are compared as raw values; the string marker is checked with
                // an ordinal-free Contains, so a substring anywhere in the custom format triggers
                // the fallback.
                if (numberType == 6 || numberType == 8 || numberType == 38 || numberType == 40
                    || custom.Contains(StringPool.Lookup(-187769479)))
                {
                    return new Style(editor.GetStyle());
                }
                return new Style(format);
            }
            return new Style(editor.GetStyle());
        }

        /// <summary>
        /// Thin factory over the format constructor, for callers that only hold a CellFormat7.
        /// </summary>
        internal static Style Wrap(CellFormat7 format)
        {
            return new Style(format);
        }

        /// <summary>
        /// Sets flag 26 on a fresh flag set before handing the style's format to the column, so
        /// ApplyFormat receives exactly that one flag raised.
        /// </summary>
        internal static void ExportTo(ColumnInfo2 target, Style style)
        {
            FlagSet4 flags = new FlagSet4();
            flags.Flag26(true);
            target.ApplyFormat(style.Native, flags);
        }

        internal void CopyFrom(Style style)
        {
            // Copies field values from the other style's format into this one's, leaving this
            // instance bound to its own Native object.
            Native.CopyFrom(style.Native);
        }

        internal GridFont GetFont()
        {
            // Builds a new GridFont around the format's font each call, so repeated calls return
            // distinct wrapper objects.
            return new GridFont(Native.GetFont());
        }

        internal void SetFont(GridFont gridFont)
        {
            // Copies each attribute of the GDI+ font into the format's font one by one: name, size
            // widened from float to double, color, bold, italic and strikeout.
            FontSpec font = Native.GetFont();
            font.SetName(gridFont.font.Name);
            Native.GetFont().SetSize((double)gridFont.font.Size);
            Native.GetFont().SetColor(gridFont.color);
            Native.GetFont().SetBold(gridFont.font.Bold);
            Native.GetFont().SetItalic(gridFont.font.Italic);
            Native.GetFont().SetStrikeout(gridFont.font.Strikeout);
            FontSpec target = Native.GetFont();
            // Underline becomes 1 when set and 0 otherwise, and that integer is cast to the enum
            // the setter expects; for example an underlined font passes (TextAlignment)1.
            int underline = gridFont.font.Underline ? 1 : 0;
            target.SetUnderline((TextAlignment)underline);
        }
        #endregion

        /// <summary>
        /// Number format code stored on the format; no range check is made here, any int is passed
        /// through.
        /// </summary>
        public int NumberType
        {
            get { return Native.GetNumberType(); }
            set { Native.SetNumberType(value); }
        }

        public string Custom
        {
            get { return Native.GetCustom(); }
            set { Native.SetCustom(value); }
        }

        /// <summary>
        /// Converts between GridBackgroundType and BorderStyle4 by numeric cast, so the two enums
        /// must keep matching underlying values for a pattern to round-trip.
        /// </summary>
        public GridBackgroundType Pattern
        {
            get { return (GridBackgroundType)Native.GetPattern(); }
            set { Native.SetPattern((BorderStyle4)value); }
        }

        internal BorderStyle4 GetPattern()
        {
            return Native.GetPattern();
        }

        /// <summary>
        /// True when the format's Options report a set state.
        /// </summary>
        internal bool HasStyleFlag()
        {
            return Native.Options.IsSet();
        }

        /// <summary>
        /// A single fill color whose meaning depends on the pattern: with no pattern the getter
        /// returns Color.Empty regardless of stored colors; with a solid pattern it reads the
        /// foreground; any other pattern reads the background.
        /// </summary>
        public Color Color
        {
            get
            {
                if (Native.GetPattern() == BorderStyle4.None)
                {
                    return Color.Empty;
                }
                if (Native.GetPattern() == BorderStyle4.Solid)
                {
                    return StripAlpha(ForegroundColor);
                }
                return StripAlpha(BackgroundColor);
            }
            set
            {
                // The setter routes by the same pattern test, but a None pattern writes the
                // background. For example, setting Red with no pattern stores Red as background
                // while the getter still returns Empty until the pattern changes, so set Pattern
                // before Color.
                if (Native.GetPattern() == BorderStyle4.Solid)
                {
                    ForegroundColor = StripAlpha(value);
                    return;
                }
                BackgroundColor = StripAlpha(value);
            }
        }

        public Color BackgroundColor
        {
            get { return StripAlpha(Native.GetBackgroundColor()); }
            set { Native.SetBackgroundColor(StripAlpha(value)); }
        }

        public Color ForegroundColor
        {
            get { return StripAlpha(Native.GetForegroundColor()); }
            set { Native.SetForegroundColor(StripAlpha(value)); }
        }

        /// <summary>
        /// Rebuilds a non-empty color from its red, green and blue channels, which makes it fully
        /// opaque: ARGB (128, 10, 20, 30) becomes (255, 10, 20, 30). Empty is passed through
        /// untouched so "no color" stays distinguishable. The rebuilt color is no longer a named
        /// color, so == against a named color such as Color.Red is false even when the channels
        /// match.
        /// </summary>
        internal static Color StripAlpha(Color color)
        {
            if (color.IsEmpty)
            {
                return color;
            }
            return Color.FromArgb((int)color.R, (int)color.G, (int)color.B);
        }

        /// <summary>
        /// Collapses the format's vertical alignment into a 0-to-2 index; see ToVerticalIndex for
        /// which values share an index.
        /// </summary>
        internal int GetVerticalIndex()
        {
            return ToVerticalIndex(Native.GetVerticalAlignment());
        }

        /// <summary>
        /// Index outside 0 to 2 is not rejected; FromVerticalIndex turns it into Center.
        /// </summary>
        internal void SetVerticalAlignmentIndex(int index)
        {
            Native.SetVerticalAlignment(FromVerticalIndex(index));
        }

        /// <summary>
        /// Collapses the horizontal alignment into a 0-to-3 index via ToHorizontalIndex.
        /// </summary>
        internal int GetHorizontalIndex()
        {
            return ToHorizontalIndex(Native.GetHorizontalAlignment());
        }

        /// <summary>
        /// Index outside 0 to 3 falls back to General through FromHorizontalIndex.
        /// </summary>
        internal void SetHorizontalAlignmentIndex(int index)
        {
            Native.SetHorizontalAlignment(FromHorizontalIndex(index));
        }

        /// <summary>
        /// Top, Distributed and Justify all become 0, Bottom becomes 2, and anything else becomes
        /// 1. The mapping is lossy: Justify becomes 0, which FromVerticalIndex writes back as Top.
        /// </summary>
        private int ToVerticalIndex(Alignment8 alignment)
        {
            switch (alignment)
            {
                case Alignment8.Top:
                case Alignment8.Distributed:
                case Alignment8.Justify:
                    return 0;
                case Alignment8.Bottom:
                    return 2;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Left is 1, Right is 3, the centring and spreading alignments all share 2, and General or
        /// any unlisted value is 0. A Fill alignment read and written back through the index
        /// therefore becomes Center.
        /// </summary>
        private int ToHorizontalIndex(Alignment8 alignment)
        {
            switch (alignment)
            {
                case Alignment8.Left:
                    return 1;
                case Alignment8.Right:
                    return 3;
                case Alignment8.Center:
                case Alignment8.CenterAcross:
                case Alignment8.Justify:
                case Alignment8.Distributed:
                case Alignment8.Fill:
                    return 2;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Inverse of the vertical index: 0 Top, 1 Center, 2 Bottom, and any other number Center.
        /// </summary>
        private Alignment8 FromVerticalIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return Alignment8.Top;
                case 1:
                    return Alignment8.Center;
                case 2:
                    return Alignment8.Bottom;
                default:
                    return Alignment8.Center;
            }
        }

        /// <summary>
        /// Inverse of the horizontal index: 0 General, 1 Left, 2 Center, 3 Right, and any other
        /// number General.
        /// </summary>
        private Alignment8 FromHorizontalIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return Alignment8.General;
                case 1:
                    return Alignment8.Left;
                case 2:
                    return Alignment8.Center;
                case 3:
                    return Alignment8.Right;
                default:
                    return Alignment8.General;
            }
        }

        /// <summary>
        /// Indicates if this style object is being used to apply or change cell locked value that is cell protection flag.
        /// </summary>
        public bool CellLocked
        {
            get { return Native.IsLocked(); }
            set { Native.SetLocked(value); }
        }

        /// <summary>
        /// Indicates if this style object is being used to apply or change cell text wrapped value.
        /// </summary>
        public bool TextWrapped
        {
            get { return Native.IsTextWrapped(); }
            set { Native.SetTextWrapped(value); }
        }

        /// <summary>
        /// Maps the grid's BorderType onto the format's BorderSide and reads that side's line
        /// style; an unlisted border type yields None instead of throwing.
        /// </summary>
        internal BorderStyle2 GetBorderLine(BorderType borderType)
        {
            switch (borderType)
            {
                case BorderType.Left:
                    return Native.GetBorders()[BorderSide.LeftBorder].GetLineStyle();
                case BorderType.Right:
                    return Native.GetBorders()[BorderSide.RightBorder].GetLineStyle();
                case BorderType.Bottom:
                    return Native.GetBorders()[BorderSide.BottomBorder].GetLineStyle();
                case BorderType.DiagonalUp:
                    return Native.GetBorders()[BorderSide.DiagonalUp].GetLineStyle();
                case BorderType.DiagonalDown:
                    return Native.GetBorders()[BorderSide.DiagonalDown].GetLineStyle();
                case BorderType.Top:
                    return Native.GetBorders()[BorderSide.TopBorder].GetLineStyle();
                default:
                    return BorderStyle2.None;
            }
        }

        /// <summary>
        /// Same side mapping as GetBorderLine, returning the side color with alpha stripped; an
        /// unlisted border type yields Color.Empty.
        /// </summary>
        internal Color GetBorderColor(BorderType borderType)
        {
            switch (borderType)
            {
                case BorderType.Left:
                    return StripAlpha(Native.GetBorders()[BorderSide.LeftBorder].GetColor());
                case BorderType.Right:
                    return StripAlpha(Native.GetBorders()[BorderSide.RightBorder].GetColor());
                case BorderType.Bottom:
                    return StripAlpha(Native.GetBorders()[BorderSide.BottomBorder].GetColor());
                case BorderType.DiagonalUp:
                    return StripAlpha(Native.GetBorders()[BorderSide.DiagonalUp].GetColor());
                case BorderType.DiagonalDown:
                    return StripAlpha(Native.GetBorders()[BorderSide.DiagonalDown].GetColor());
                case BorderType.Top:
                    return StripAlpha(Native.GetBorders()[BorderSide.TopBorder].GetColor());
                default:
                    return Color.Empty;
            }
        }

        /// <summary>
        /// Casts BorderLineType to BorderStyle2 by numeric value, so the two enums must keep
        /// matching underlying values.
        /// </summary>
        public void SetBorderLine(BorderType borderType, BorderLineType borderLineType)
        {
            this.SetBorderLineStyle(borderType, (BorderStyle2)borderLineType);
        }

        /// <summary>
        /// Writes the line style onto the matching side; an unlisted border type is ignored without
        /// error.
        /// </summary>
        internal void SetBorderLineStyle(BorderType borderType, BorderStyle2 lineStyle)
        {
            switch (borderType)
            {
                case BorderType.Left:
                    BorderLine left = Native.GetBorders()[BorderSide.LeftBorder];
                    left.SetLineStyle(lineStyle);
                    return;
                case BorderType.Right:
                    Native.GetBorders()[BorderSide.RightBorder].SetLineStyle(lineStyle);
                    return;
                case BorderType.Bottom:
                    Native.GetBorders()[BorderSide.BottomBorder].SetLineStyle(lineStyle);
                    return;
                case BorderType.DiagonalUp:
                    Native.GetBorders()[BorderSide.DiagonalUp].SetLineStyle(lineStyle);
                    return;
                case BorderType.DiagonalDown:
                    Native.GetBorders()[BorderSide.DiagonalDown].SetLineStyle(lineStyle);
                    return;
                case BorderType.Top:
                    Native.GetBorders()[BorderSide.TopBorder].SetLineStyle(lineStyle);
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Stores the color without alpha on the matching side; an unlisted border type is ignored
        /// without error.
        /// </summary>
        public void SetBorderColor(BorderType borderType, Color colorvalue)
        {
            switch (borderType)
            {
                case BorderType.Left:
                    BorderLine left = Native.GetBorders()[BorderSide.LeftBorder];
                    left.SetColor(StripAlpha(colorvalue));
                    return;
                case BorderType.Right:
                    Native.GetBorders()[BorderSide.RightBorder].SetColor(StripAlpha(colorvalue));
                    return;
                case BorderType.Bottom:
                    Native.GetBorders()[BorderSide.BottomBorder].SetColor(StripAlpha(colorvalue));
                    return;
                case BorderType.DiagonalUp:
                    Native.GetBorders()[BorderSide.DiagonalUp].SetColor(StripAlpha(colorvalue));
                    return;
                case BorderType.DiagonalDown:
                    Native.GetBorders()[BorderSide.DiagonalDown].SetColor(StripAlpha(colorvalue));
                    return;
                case BorderType.Top:
                    Native.GetBorders()[BorderSide.TopBorder].SetColor(StripAlpha(colorvalue));
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Translates a stored border style into a GDI+ dash style and pen width: thin variants use
        /// width 1, medium variants 2, Thick and SlantedDashDot solid 3, and None solid with width
        /// 0. Double draws as a single solid width-1 line. Hair and any unlisted style return
        /// without assigning, so the caller's initial values of both ref arguments remain in
        /// effect.
        /// </summary>
        internal static void MapBorderLine(BorderStyle2 lineStyle, ref DashStyle dashStyle, ref float width)
        {
            switch (lineStyle)
            {
                case BorderStyle2.None:
                    dashStyle = DashStyle.Solid;
                    width = 0f;
                    return;
                case BorderStyle2.Thin:
                    dashStyle = DashStyle.Solid;
                    width = 1f;
                    return;
                case BorderStyle2.DashDot:
                    dashStyle = DashStyle.DashDot;
                    width = 1f;
                    return;
                case BorderStyle2.DashDotDot:
                    dashStyle = DashStyle.DashDotDot;
                    width = 1f;
                    return;
                case BorderStyle2.Dashed:
                    dashStyle = DashStyle.Dash;
                    width = 1f;
                    return;
                case BorderStyle2.Dotted:
                    dashStyle = DashStyle.Dot;
                    width = 1f;
                    return;
                case BorderStyle2.Double:
                    dashStyle = DashStyle.Solid;
                    width = 1f;
                    return;
                case BorderStyle2.Medium:
                    dashStyle = DashStyle.Solid;
                    width = 2f;
                    return;
                case BorderStyle2.MediumDashDot:
                    dashStyle = DashStyle.DashDot;
                    width = 2f;
                    return;
                case BorderStyle2.MediumDashDotDot:
                    dashStyle = DashStyle.DashDotDot;
                    width = 2f;
                    return;
                case BorderStyle2.MediumDashed:
                    dashStyle = DashStyle.Dash;
                    width = 2f;
                    return;
                case BorderStyle2.Thick:
                case BorderStyle2.SlantedDashDot:
                    dashStyle = DashStyle.Solid;
                    width = 3f;
                    return;
                case BorderStyle2.Hair:
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Reverse of MapBorderLine. The width is truncated to int first, so 1.9 counts as 1 and a
        /// solid 1.9 pen gives Thin. Widths 0 and 1 pick the thin variant, 2 the medium one, and 3
        /// only applies to Solid, giving Thick. Any other width or dash style (Custom, for example)
        /// returns None. Round trip: Medium maps to (Solid, 2) and back to Medium, but Double maps
        /// to (Solid, 1) and comes back as Thin.
        /// </summary>
        internal static BorderStyle2 FromDashStyle(DashStyle dashStyle, float width)
        {
            BorderStyle2 result = BorderStyle2.None;
            int lineWidth = (int)width;
            switch (dashStyle)
            {
                case DashStyle.Dash:
                    if (lineWidth == 0 || lineWidth == 1)
                        return BorderStyle2.Dashed;
                    if (lineWidth == 2)
                        return BorderStyle2.MediumDashed;
                    break;
                case DashStyle.DashDot:
                    if (lineWidth == 0 || lineWidth == 1)
                        return BorderStyle2.DashDot;
                    if (lineWidth == 2)
                        return BorderStyle2.MediumDashDot;
                    break;
                case DashStyle.DashDotDot:
                    if (lineWidth == 0 || lineWidth == 1)
                        return BorderStyle2.DashDotDot;
                    if (lineWidth == 2)
                        return BorderStyle2.MediumDashDotDot;
                    break;
                case DashStyle.Dot:
                    if (lineWidth == 0 || lineWidth == 1)
                        return BorderStyle2.Dotted;
                    if (lineWidth == 2)
                        return BorderStyle2.MediumDashed;
                    break;
                case DashStyle.Solid:
                    if (lineWidth == 0 || lineWidth == 1)
                        return BorderStyle2.Thin;
                    if (lineWidth == 2)
                        return BorderStyle2.Medium;
                    if (lineWidth == 3)
                        return BorderStyle2.Thick;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Shrink-to-fit flag, passed straight through to the format.
        /// </summary>
        public bool Shrink
        {
            get { return Native.IsShrinkToFit(); }
            set { Native.SetShrinkToFit(value); }
        }

        /// <summary>
        /// Indent level, passed through unchanged; no bounds are checked here.
        /// </summary>
        public int Indent
        {
            get { return Native.GetIndent(); }
            set { Native.SetIndent(value); }
        }

        /// <summary>
        /// Text rotation value, passed through unchanged; no range is enforced here.
        /// </summary>
        public int Rotation
        {
            get { return Native.GetRotation(); }
            set { Native.SetRotation(value); }
        }

        /// <summary>
        /// Maps each of the eight stored horizontal alignments one-to-one to the public enum; any
        /// other stored value throws ArgumentException whose message ends with that value's name.
        /// </summary>
        public HorizontalAlignmentType HAlignment
        {
            get
            {
                switch (Native.GetHorizontalAlignment())
                {
                    case Alignment8.Left:
                        return HorizontalAlignmentType.Left;
                    case Alignment8.Right:
                        return HorizontalAlignmentType.Right;
                    case Alignment8.Fill:
                        return HorizontalAlignmentType.Filled;
                    case Alignment8.Distributed:
                        return HorizontalAlignmentType.Distributed;
                    case Alignment8.General:
                        return HorizontalAlignmentType.General;
                    case Alignment8.Center:
                        return HorizontalAlignmentType.Centred;
                    case Alignment8.Justify:
                        return HorizontalAlignmentType.Justified;
                    case Alignment8.CenterAcross:
                        return HorizontalAlignmentType.CentredAcross;
                }
                string message = StringPool.Lookup(-187769523);
                Alignment8 current = Native.GetHorizontalAlignment();
                throw new ArgumentException(message + current.ToString());
            }
            set
            {
                // Each public value sets exactly one stored alignment; values outside the eight
                // listed throw ArgumentException carrying the rejected value.
                switch (value)
                {
                    case HorizontalAlignmentType.General:
                        Native.SetHorizontalAlignment(Alignment8.General);
                        return;
                    case HorizontalAlignmentType.Left:
                        Native.SetHorizontalAlignment(Alignment8.Left);
                        return;
                    case HorizontalAlignmentType.Centred:
                        Native.SetHorizontalAlignment(Alignment8.Center);
                        return;
                    case HorizontalAlignmentType.Right:
                        Native.SetHorizontalAlignment(Alignment8.Right);
                        return;
                    case HorizontalAlignmentType.Filled:
                        Native.SetHorizontalAlignment(Alignment8.Fill);
                        return;
                    case HorizontalAlignmentType.Justified:
                        Native.SetHorizontalAlignment(Alignment8.Justify);
                        return;
                    case HorizontalAlignmentType.CentredAcross:
                        Native.SetHorizontalAlignment(Alignment8.CenterAcross);
                        return;
                    case HorizontalAlignmentType.Distributed:
                        Native.SetHorizontalAlignment(Alignment8.Distributed);
                        return;
                }
                throw new ArgumentException(StringPool.Lookup(-187769523) + value.ToString());
            }
        }

        /// <summary>
        /// Maps the five stored vertical alignments to the public enum; a stored value without a
        /// counterpart throws ArgumentException naming the stored value.
        /// </summary>
        public VerticalAlignmentType VAlignment
        {
            get
            {
                switch (Native.GetVerticalAlignment())
                {
                    case Alignment8.Top:
                        return VerticalAlignmentType.Top;
                    case Alignment8.Bottom:
                        return VerticalAlignmentType.Bottom;
                    case Alignment8.Center:
                        return VerticalAlignmentType.Centred;
                    case Alignment8.Justify:
                        return VerticalAlignmentType.Justified;
                    case Alignment8.Distributed:
                        return VerticalAlignmentType.Distributed;
                }
                string message = StringPool.Lookup(-187769549);
                Alignment8 current = Native.GetVerticalAlignment();
                throw new ArgumentException(message + current.ToString());
            }
            set
            {
                // Only the five listed values are accepted; anything else throws ArgumentException
                // carrying the rejected value.
                switch (value)
                {
                    case VerticalAlignmentType.Top:
                        Native.SetVerticalAlignment(Alignment8.Top);
                        return;
                    case VerticalAlignmentType.Centred:
                        Native.SetVerticalAlignment(Alignment8.Center);
                        return;
                    case VerticalAlignmentType.Bottom:
                        Native.SetVerticalAlignment(Alignment8.Bottom);
                        return;
                    case VerticalAlignmentType.Justified:
                        Native.SetVerticalAlignment(Alignment8.Justify);
                        return;
                    case VerticalAlignmentType.Distributed:
                        Native.SetVerticalAlignment(Alignment8.Distributed);
                        return;
                }
                throw new ArgumentException(StringPool.Lookup(-187769549) + value.ToString());
            }
        }

        /// <summary>
        /// Three-way mapping between the stored text direction and the public enum; an unmatched
        /// stored value throws ArgumentException with that value appended.
        /// </summary>
        public TextDirectionType TextDirection
        {
            get
            {
                switch (Native.GetTextDirection())
                {
                    case TextDirection2.Context:
                        return TextDirectionType.Context;
                    case TextDirection2.LeftToRight:
                        return TextDirectionType.LeftToRight;
                    case TextDirection2.RightToLeft:
                        return TextDirectionType.RightToLeft;
                }
                string message = StringPool.Lookup(-187769369);
                TextDirection2 current = Native.GetTextDirection();
                throw new ArgumentException(message + current.ToString());
            }
            set
            {
                // Any value other than Context, LeftToRight or RightToLeft throws
                // ArgumentException with the value appended.
                switch (value)
                {
                    case TextDirectionType.Context:
                        Native.SetTextDirection(TextDirection2.Context);
                        return;
                    case TextDirectionType.LeftToRight:
                        Native.SetTextDirection(TextDirection2.LeftToRight);
                        return;
                    case TextDirectionType.RightToLeft:
                        Native.SetTextDirection(TextDirection2.RightToLeft);
                        return;
                }
                throw new ArgumentException(StringPool.Lookup(-187769369) + value.ToString());
            }
        }

        /// <summary>
        /// Same value the Custom getter returns.
        /// </summary>
        internal string GetCustomFormat()
        {
            return Native.GetCustom();
        }

        /// <summary>
        /// Creates a deep copy of the style.
        /// </summary>
        /// <returns>A new style holding a copy of this style's format.</returns>
        public Style Clone()
        {
            // The copy gets a new format tied to the same owner, filled by CopyFrom, so later
            // edits to the clone do not write into this style's Native object; rangeContext is not
            // carried over, so GetRecord on the clone returns null.
            CellFormat7 format = new CellFormat7(Native.GetOwner());
            format.CopyFrom(Native);
            Style copy = new Style(format);
            return copy;
        }

        #region Old StyleInfo Compatible Methods
        /// <summary>
        /// Converts the <see cref="CellFormatState"/> to <see cref="Style"/>.
        /// </summary>
        internal Style FromSnapshot(CellFormatState info)
        {
            // Builds a fresh style on a new format with the same owner, then assigns snapshot
            // values through the public setters so the usual enum checks and alpha stripping
            // apply; an unsupported alignment in the snapshot throws here.
            Style temp = new Style(new CellFormat7(Native.GetOwner()));
            temp.NumberType = info.IndentLevel;
            temp.Custom = info.CustomFormat;
            temp.TextWrapped = info.WrapText;
            temp.HAlignment = info.HorizontalAlignment;
            temp.VAlignment = info.VerticalAlignment;
            // Pattern is set to Solid before Color is assigned because the Color setter routes by
            // pattern: with Solid in place the color lands in the foreground, which the Color
            // getter reads back. An empty ForeColor leaves the pattern as it was on the new
            // format.
            if (info.ForeColor != Color.Empty)
                temp.Pattern = GridBackgroundType.Solid;
            temp.Color = info.ForeColor;
            temp.Shrink = info.Locked;
            // Borders are applied last, by the snapshot itself, onto the already populated style.
            info.ApplyBorders(temp);
            return temp;
        }

        /// <summary>
        /// Clones this <see cref="Style"/> instance.
        /// </summary>
        internal Style DuplicateStyle()
        {
            // Same outcome as Clone, reached through CopyFrom on a new format with this style's
            // owner; rangeContext is not copied, so the result's GetRecord returns null.
            Style temp = new Style(new CellFormat7(Native.GetOwner()));
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
