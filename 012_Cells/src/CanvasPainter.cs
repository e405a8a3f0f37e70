/*
 * Turns cell formats and line styles into GDI+ brushes and outline pens, draws element labels
 * either rotated or stacked one character per cell in columns, measures text, and computes
 * bounding rectangles for lines, connectors and block arrows. DrawLabel remaps alignment for the
 * rotation and hands off to DrawRichLabel, DrawRotatedText or DrawWrappedText. DrawWrappedText
 * sizes its block with MeasureVerticalText and draws each character through DrawVerticalChar;
 * those two methods derive the cell size the same way and must stay in step. The bounds helpers
 * gather corner and arrowhead points, pass them through ToPointArray, turn them with a Matrix
 * where needed and reduce them with GetPointsBounds. State that outlives one call includes the
 * static DefaultLabelFont, the rkq and rkr points ComputeConnectorEnds stores, the item DrawLabel
 * can append to the rmk() list, and the values GetOffsetBounds writes back through rlq and rlr.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text.RegularExpressions;
/// <summary>
/// Has no instance fields and every member is static, so callers use the type name directly and the
/// one static font is shared by all of them.
/// </summary>
internal  struct CanvasPainter{

        /// <summary>
        /// Created once when the type is first used, at 8 points, with a family name taken from
        /// StringPool. Nothing here disposes it, and because the field is not readonly, assigning a
        /// new Font changes the default for every later caller.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static System.Drawing.Font DefaultLabelFont = new Font(StringPool.Lookup(-187699756), 8f);
        
        /// <summary>
        /// Chooses one of three brushes. A default format gets a transparent SolidBrush of
        /// Color.Empty, so callers can fill and dispose without a null check. A format with a fill
        /// gets the fill object's own brush built over the path. Any other format gets a solid
        /// brush of its tint. IsDefault is tested first, so it wins over HasFill. Each SolidBrush
        /// made here is returned undisposed, so the caller must dispose it.
        /// </summary>
        internal static System.Drawing.Brush CreateFillBrush(CellFormat4 format, System.Drawing.Drawing2D.GraphicsPath path)
        {
            if (format.IsDefault())
            {
                var emptyBrush = new SolidBrush(Color.Empty);
                return emptyBrush;
            }
            System.Drawing.Brush brush = null;
            if (format.HasFill())
            {
                brush = format.GetFill().bbmz(path, (OutlinePen)null, false, 1f);
                return brush;
            }
            brush = new SolidBrush(format.GetTint());
            return brush;
        }
        
        /// <summary>
        /// Makes the same three-way choice as CreateFillBrush, but the fill branch hands the format
        /// itself and both scale factors to a different bbmz overload. The tint fallback ignores
        /// scaleX and scaleY, so a plain tinted format looks the same at any scale.
        /// </summary>
        internal static System.Drawing.Brush CreateFillBrushAt(CellFormat4 format, System.Drawing.Drawing2D.GraphicsPath path, float scaleX, float scaleY)
        {
            if (format.IsDefault())
            {
                return new SolidBrush(Color.Empty);
            }
            Brush r = null;
           
            if (format.HasFill())
            {
                r = format.GetFill().bbmz(format, path, scaleX, scaleY);
            }
            else
            {
                r = new SolidBrush(format.GetTint());
            }
            return r;
        }
        
        /// <summary>
        /// This is the rectangle variant of the same choice: the fill object builds its brush from
        /// rect alone, with no path.
        /// </summary>
        internal static System.Drawing.Brush CreateFillBrushForRect(CellFormat4 format, System.Drawing.RectangleF rect)
        {
            if (format.IsDefault())
            {
                return new SolidBrush(Color.Empty);
            }
            System.Drawing.Brush brush = null;
            if (format.HasFill())
            {
                brush = format.GetFill().bbmz(rect);
                return brush;
            }
            brush = new System.Drawing.SolidBrush(format.GetTint());
            return brush;
        }
        
        /// <summary>
        /// Differs from CreateFillBrushForRect only in the tint fallback. The tint goes through
        /// ShadeColor with scaleX as the multiplier and scaleY as the per-channel delta, while a
        /// format with a fill ignores both. For a tint of (100, 150, 200) with scaleX 0.5 and
        /// scaleY 20, each channel becomes (value + 20), clamped to 255 and then halved, giving
        /// (60, 85, 110).
        /// </summary>
        internal static System.Drawing.Brush CreateFillBrushForRectOffset(CellFormat4 format, System.Drawing.RectangleF rect, float scaleX, float scaleY)
        {
            if (format.IsDefault())
            {
                return new SolidBrush(Color.Empty);
            }
            System.Drawing.Brush r = null;
            
            if (format.HasFill())
            {
                r = format.GetFill().bbmz(rect);
            }
            else
            {
                r = new SolidBrush(ShadeColor(format, scaleX, scaleY));
            }
            return r;
        }
        
        /// <summary>
        /// Builds an OutlinePen from a line style in stages. Color and width come from nzp() and
        /// nzt(). Then a dash style is set, then a band array from nzo(), and finally arrow caps on
        /// each end. When nzn() is true it returns at once with a Color.Empty pen and skips every
        /// later stage.
        /// </summary>
        internal static OutlinePen CreateOutlinePen(LineStyleInfo lineStyle)
        {
            if (lineStyle.nzn())
            {
                return new OutlinePen(Color.Empty);
            }
            OutlinePen pen = null;
            
            // nzs() is converted to a 16-bit integer and used as a flag. A nonzero value skips the
            // dash switch, so the pen keeps whatever dash the OutlinePen constructor gave it,
            // while the band array and caps below still apply.
            if (System.Convert.ToInt16(lineStyle.nzs()) != 0)
            {
                pen = new OutlinePen(lineStyle.nzp(), lineStyle.nzt());
            }
            else
            {
                pen = new OutlinePen(lineStyle.nzp(), lineStyle.nzt());
                // Maps each DashKind to pen settings through the aupl and aupk overloads. Dash and
                // DashDot pair DashStyle.Custom with an explicit float pattern, and a DashKind
                // with no case here leaves the pen's dash untouched.
                switch (lineStyle.nzr())
                {
                    case DashKind.Solid:
                        pen.aupl(DashStyle.Solid);
                        break;
                        
                    case DashKind.RoundDot:
                        pen.aupl(DashStyle.Dot);
                        pen.aupl(DashCap.Round);
                        break;
                        
                    case DashKind.SquareDot:
                        pen.aupl(DashStyle.Dot);
                        break;
                        
                    case DashKind.Dash:
                        pen.aupl(DashStyle.Custom);
                        pen.aupk(new float[] {4, 4});
                        break;
                        
                    case DashKind.DashDot:
                        pen.aupl(DashStyle.Custom);
                        pen.aupk(new float[]{4, 3, 1, 3});
                        break;
                        
                    case DashKind.DashDotDot:
                        pen.aupl(DashStyle.Dot);
                        break;
                        
                    case DashKind.LongDash:
                        pen.aupl(DashStyle.Dot);
                        break;
                        
                    case DashKind.LongDashDot:
                        pen.aupl(DashStyle.Dot);
                        break;
                }
            }

            // Each array rises from 0 to 1 and is read as start/end pairs across the line's width.
            // ThickThin {0, 0.2, 0.4, 1} gives a band 0.2 wide, a 0.2 gap and a band 0.6 wide, and
            // ThinThick mirrors it. ThinThin gives two bands a third wide with a third-wide gap.
            // ThickBetweenThin gives bands of 1/6, 1/3 and 1/6. Other kinds set no array.
            switch(lineStyle.nzo())
            {
                case GradientKind.ThinThin:
                      pen.aupl(new float[] {0f,0.333333343f,0.6666667f,1f}); 
                      break;

                case GradientKind.ThickThin:
                     pen.aupl(new float[] {0f,0.2f,0.4f,1f});
                     break;

                case GradientKind.ThinThick:
                     pen.aupl(new float[] {0f,0.6f,0.8f,1f});
                     break;

                case GradientKind.ThickBetweenThin:
                     pen.aupl(new float[] {0f,0.1666667f,0.333333343f,0.6666667f,0.8333333f,1f});
                     break;
            }
            
            // Runs for every pen that gets this far, including the nzs() branch, so arrowheads are
            // added whichever way the dash was handled.
            ApplyLineCaps(pen, lineStyle);
            return pen;
        }

        /// <summary>
        /// Configures the two ends independently. The start uses nzu() with width nzv() and length
        /// nzw(); the end uses nzx() with nzy() and nzz(). An arrow kind that converts to zero gets
        /// no ApplyArrowCap call for that end, using the same Convert.ToInt16 test as nzs() above.
        /// </summary>
        private static void ApplyLineCaps(OutlinePen pen, LineStyleInfo lineStyle)
        {
            if (System.Convert.ToInt16(lineStyle.nzu()) != 0)
            {
                ApplyArrowCap(pen, lineStyle.nzu(), lineStyle.nzv(), lineStyle.nzw(), true, lineStyle);
            }

            if (System.Convert.ToInt16(lineStyle.nzx()) != 0)
            {
                ApplyArrowCap(pen, lineStyle.nzx(), lineStyle.nzy(), lineStyle.nzz(), false, lineStyle);
            }
        }

        ///<summary>
        ///Draws a label with the given rotation.
        ///</summary>
        internal static void DrawLabel(Canvas canvas, ElementContext style, RectangleF x, string str, TextRotation rotation, Font font, Color color, AutoFitMode dhAligntype, AutoFitMode dvAligntype)
        {
            // TopToBottom bypasses both the alignment remapping and the rich-label path. The
            // bounds are swapped for the rls() angle, and the string is stacked in columns by
            // DrawWrappedText with OperateDhRight, which puts the first column at the right edge
            // and moves each later column left. Every other rotation first goes through the switch
            // below.
            if (rotation == TextRotation.TopToBottom)
            {
                x = SwapBoundsForAngle(style.rls(), x);
                DrawWrappedText(canvas, str, font, color, x.X, x.Y, x.Width, x.Height, dhAligntype, dvAligntype, Fill2.OperateDhRight);
            }
            else
            {
                // dh and dv keep the caller's original alignments. The switch overwrites
                // dhAligntype and dvAligntype, and each new value must be derived from the
                // unmodified value of the other axis.
                int ang2 = 0;
                AutoFitMode dh = dhAligntype;
                AutoFitMode dv = dvAligntype;

                switch (rotation)
                {
                    // Clockwise text gets ang2 = -90 and a remap. Horizontal Left becomes vertical
                    // Bottom and Right becomes Top; vertical Top becomes horizontal Left and
                    // Bottom becomes Right. Any other value, such as Center, is copied to the
                    // other axis unchanged. Left/Top input therefore yields horizontal Left and
                    // vertical Bottom.
                    case TextRotation.ClockWise:
                        canvas.lpw();
                        ang2 = -90;
                        if (dh == AutoFitMode.Left)
                            dvAligntype = AutoFitMode.Bottom;
                        else if (dh == AutoFitMode.Right)
                            dvAligntype = AutoFitMode.Top;
                        else
                            dvAligntype = dh;

                        if (dv == AutoFitMode.Top)
                            dhAligntype = AutoFitMode.Left;
                        else if (dv == AutoFitMode.Bottom)
                            dhAligntype = AutoFitMode.Right;
                        else
                            dhAligntype = dv;

                        break;

                    // Counterclockwise mirrors the clockwise remap with ang2 = 90. Horizontal Left
                    // becomes vertical Top and Right becomes Bottom; vertical Top becomes
                    // horizontal Right and Bottom becomes Left. Left/Top input yields horizontal
                    // Right and vertical Top.
                    case TextRotation.CounterClockWise:
                        canvas.lpw();
                        ang2 = 90;
                        if (dh == AutoFitMode.Left)
                            dvAligntype = AutoFitMode.Top;
                        else if (dh == AutoFitMode.Right)
                            dvAligntype = AutoFitMode.Bottom;
                        else
                            dvAligntype = dh;

                        if (dv == AutoFitMode.Top)
                            dhAligntype = AutoFitMode.Right;
                        else if (dv == AutoFitMode.Bottom)
                            dhAligntype = AutoFitMode.Left;
                        else
                            dhAligntype = dv;
                        break;

                    case TextRotation.NoRotation:
                        ang2 = 0;
                        break;

                    case TextRotation.TopToBottom:
                        ang2 = 0;
                        break;

                    default:
                        ang2 = 0;
                        break;
                }

                // A non-empty rmk() list wins over str. Its items are laid out with the already
                // remapped alignments, and the plain string is ignored even when it is null or
                // empty.
                if (style.rmk().Count > 0)
                {
                    DrawRichLabel(canvas, style, x, ang2, dhAligntype, dvAligntype);
                    return;
                }
                // Plain text stops here when it is null, empty or equal to a pooled string, so
                // nothing is drawn and the bounds are not swapped.
                if (str == null || str == string.Empty || str.Equals(StringPool.Lookup(-187721542)))
                    return;

                // The bounds are swapped for the rls() angle except when the element kind is
                // Vertical and the label is not turned. A ±90 turn therefore swaps them even for
                // Vertical elements.
                if (style.rln() != ElementKind4.Vertical || ang2 != 0)
                {
                    x = SwapBoundsForAngle(style.rls(), x);
                }

                // A string with a pooled prefix becomes a LabelItem with Image alignment, in an
                // opaque version of rly(), and is appended to the element's rmk() list before the
                // rich path runs. The item remains in that list after return, so later calls for
                // the same element take the rich branch above for as long as it stays there.
                if (str.StartsWith(StringPool.Lookup(-188065166)))
                {
                    LabelItem hyp = new LabelItem(str, font, Color.FromArgb(255, style.rly()), LabelAlignment.Image);
                    style.rmk().Add(hyp);
                    DrawRichLabel(canvas, style, x, ang2, dhAligntype, dvAligntype);
                }
                else
                {
                    // Ordinary strings are drawn through a StringFormat built from the remapped
                    // alignments, into the possibly swapped bounds.
                    DrawRotatedText(canvas, style, x, str, ang2, font, color, dhAligntype, dvAligntype);
                }
            }
        }
        
        /// <summary>
        /// For angles in [45, 135) or [225, 315), swaps the rectangle's width and height while
        /// keeping its center fixed; other angles return an unchanged copy. Angles are not
        /// normalised, so -90 or 450 leave the bounds as they are. Bounds (0, 0, 100, 40) at 90
        /// become (30, -30, 40, 100), still centered on (50, 20).
        /// </summary>
        private static RectangleF SwapBoundsForAngle(double angle, RectangleF bounds)
        {
            // Each edge must move by half the width-height difference for the swapped rectangle to
            // keep the same center. A square gives zero, so its identical sizes are simply
            // exchanged.
            float w = Math.Abs(bounds.Width - bounds.Height);
            RectangleF r = new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height);
            
            // The direction of the shift depends on which side is longer. A wide box moves right
            // and up as it becomes tall; a tall box moves left and down as it becomes wide.
            if (bounds.Width > bounds.Height)
            {
                if (angle >= 45 && angle < 135 || angle >= 225 && angle < 315)
                {
                    r.X += w / 2;
                    r.Y -= w / 2;
                    r.Width = bounds.Height;
                    r.Height = bounds.Width;
                }
            }
            else
            {
                if (angle >= 45 && angle < 135 || angle >= 225 && angle < 315)
                {
                    r.X -= w / 2;
                    r.Y += w / 2;
                    r.Width = bounds.Height;
                    r.Height = bounds.Width;
                }
            }
            return r;
        }


        /// <summary>
        /// Lays out the element's rmk() items in a TextLayout. PathMetrics receives rmb(), rmc()
        /// and the horizontal alignment through ajkw, and the vertical alignment through ajkx.
        /// Unturned labels use the axis-aligned bounds of x turned by rls() about its own center.
        /// Labels turned by ±90 when aldq().axqw() is false are drawn in a turned coordinate
        /// system, so the layout runs at angle 0. Any other angle goes to Render as -ang with x
        /// unchanged.
        /// </summary>
        private static void DrawRichLabel(Canvas canvas, ElementContext style, RectangleF x, int ang, AutoFitMode dhAligntype, AutoFitMode dvAligntype)
        {
            PathMetrics shpList = new PathMetrics();
            shpList.ajkw(style.rmb());
            shpList.ajkw(style.rmc());
            shpList.ajkw(ToStringAlignment(dhAligntype));
            shpList.ajkx(ToStringAlignment(dvAligntype));
            var rect = x;
            System.Drawing.Drawing2D.GraphicsState stat = null;
            if (ang == 0)
                rect = InflateBoundsBy(x, style.rls());
            else if (!style.rkp.aldq().axqw() && Math.Abs(ang) == 90)
            {
                // The state from lpx() is kept in stat and handed back to lpn(stat) after Render.
                // A non-null stat is also what selects that final step, so only this branch
                // performs it.
                stat = canvas.lpx();
                Point p = new Point((int)(x.Left + x.Width / 2), (int)(x.Top + x.Height / 2));
                canvas.lpt(p.X, p.Y);
                canvas.lpn(-ang);
                // The swapped rectangle is centered on the new origin: a box (10, 20, 100, 40)
                // becomes (-20, -50, 40, 100). ang is then zeroed so Render does not turn the text
                // a second time.
                rect = new RectangleF(-x.Height / 2, -x.Width / 2, x.Height, x.Width);
                ang = 0;
            }
            TextLayout hy = new TextLayout(rect, shpList, style.rmk(), style.rlx());
            hy.SetVisible(style.rkp.aldq().axru() == Alignment8.Center);
            hy.Render(canvas, -ang, style.rno());
            if (stat != null)
                canvas.lpn(stat);
        }

        /// <summary>
        /// Draws a single character of a vertically stacked text.
        /// </summary>
        private static void DrawVerticalChar(Canvas canvas, string ch, float x, float y, SizeF spaceSize, SizeF charSize, Font font, System.Drawing.Brush brush)
        {
            // Characters for which CharClassifier.bzxg is true are drawn turned by 90 degrees
            // inside their cell, with the state from lpx() handed back to lpn at the end. Code
            // 12290 gets a mirror, a turn about the cell center and a shift of one eighth of the
            // cell. The other characters in this group are turned about the cell center and drawn
            // from (-w/2, -h/2) so their box straddles it. Only the first character of ch is
            // tested, but the whole string is drawn.
            if (CharClassifier.bzxg(ch[0]))
            {
                System.Drawing.Drawing2D.GraphicsState state = canvas.lpx();
                if (ch[0] == 12290)
                {
                    PointF p = new PointF(x + spaceSize.Width / 2, y + spaceSize.Height / 2);
                    // The matrix (-1, 0, 0, 1, 2·p.X, 0) maps x to 2·p.X - x, a mirror about the
                    // vertical line through the cell center. RotateAt and Translate are combined
                    // with it before it is applied.
                    Matrix m = new Matrix(-1, 0, 0, 1, p.X * 2, 0);
                    m.RotateAt(90f, new PointF(p.X, p.Y));
                    m.Translate(-spaceSize.Height / 8, -spaceSize.Width / 8);
                    canvas.lpn(m);
                    canvas.lpn(ch, font, brush, x, y);
                }
                else
                {
                    canvas.lpt(x + spaceSize.Width / 2, y + spaceSize.Height / 2);
                    canvas.lpn(90);
                    canvas.lpn(ch, font, brush, -spaceSize.Width / 2, -spaceSize.Height / 2);
                }
                canvas.lpn(state);
            }
            else if (ch[0] == 12289)
            {
                // Code 12289 is drawn unturned, moved right by half a cell and up by five eighths
                // of the cell height. With a 10 by 16 cell it lands 5 right of and 10 above the
                // cell corner.
                canvas.lpn(ch, font, brush, x + spaceSize.Width / 2, y - spaceSize.Height * 5 / 8);
            }
            else
            {
                // Other characters are centered across the cell by moving the start left by half
                // the gap between the glyph's measured width and the cell width. A 14-wide glyph
                // in a 10-wide cell starts 2 units left of x.
                canvas.lpn(ch, font, brush, x - (charSize.Width - spaceSize.Width) / 2, y);
            }
        }

        ///<summary>
        ///Draws a string stacked vertically in columns.
        ///</summary>
        public static void DrawWrappedText(Canvas canvas, string str, Font font, Color color, float xx, float yy, float width, float height, AutoFitMode dhAligntype, AutoFitMode dvAligntype, Fill2 textAlignType)
        {
            // Sizes the whole block with MeasureVerticalText, using the box as the wrap limit,
            // then moves the start point so the block sits in the box according to the two
            // alignments. Afterwards width and height are replaced by the block's own size, so
            // every later overflow test wraps against the measured block rather than the original
            // box. The break tests below repeat the ones the measurement made, which is what lets
            // the measured block hold the drawn columns.
            Size size = MeasureVerticalText(canvas, str, font, new SizeF(width, height));

            // Center adds half the spare width and Right adds all of it, so a 100-wide box holding
            // a 30-wide block moves xx by 35 or 70; Left and other values leave it alone. The
            // vertical offsets work the same way. When the block is larger than the box, the spare
            // space is negative and the block moves left or up.
            if (dhAligntype == AutoFitMode.Center)
            {
                xx += (width - size.Width) / 2;
            }
            if (dhAligntype == AutoFitMode.Right)
            {
                xx += width - size.Width;
            }
            if (dvAligntype == AutoFitMode.Center)
            {
                yy += (height - size.Height) / 2;
            }
            else if (dvAligntype == AutoFitMode.Bottom)
            {
                yy += height - size.Height;
            }
            width = size.Width;
            height = size.Height;


            // The cell is the measured size of a pooled string. Its width is rounded up, and its
            // height is rounded up from half that measured height plus half of font.Height.
            // font.Height is an int, so its half is integer-divided: a measured height of 17 with
            // font.Height 15 gives 8.5 + 7 = 15.5, rounded up to 16. MeasureVerticalText uses the
            // same formula.
            SizeF _space = canvas.lpn(StringPool.Lookup(-187799251), font);
            _space.Width = CeilToInt(_space.Width);
            _space.Height = CeilToInt(_space.Height / 2 + font.Height / 2);

            // One brush serves the whole loop and is disposed in the finally block, even if a
            // measurement or a draw throws.
            Brush brush = new SolidBrush(color);
            try
            {
                float x = xx;
                // With OperateDhRight, the first column sits at the right edge of the block and
                // each later column steps left by one cell width. Otherwise the first column is at
                // xx and later ones step right.
                if (textAlignType == Fill2.OperateDhRight)
                {
                    x += width - _space.Width;
                }
                float y = yy;
                // The pooled pattern splits the text. The runs before, between and after matches
                // are drawn one character at a time. The characters of each match only move y down
                // a cell without being drawn, and a match containing '\n' also ends the column.
                Regex regex = new Regex(StringPool.Lookup(-188070403));
                MatchCollection matches = regex.Matches(str);
                // A string with no match takes the simpler per-character loop in the else branch.
                if (matches.Count > 0)
                {
                    // index2 holds the last match index already covered by a centering offset.
                    // While i is at or below it, the current run shares the offset computed
                    // earlier and no new one is added.
                    int index2 = -1;
                    for (int i = 0; i < matches.Count; i++)
                    {
                        string tmp = string.Empty;
                        // Run i is the text between the end of match i-1 and the start of match i.
                        // For i = 0 it is the text before the first match, and it stays empty when
                        // that match starts at index 0. With one match of length 1 at index 2 of a
                        // five-character string, run 0 is characters 0-1, and the trailing run
                        // handled after the last match is characters 3-4.
                        if (i == 0)
                        {
                            if (matches[i].Index != 0)
                            {
                                tmp = str.Substring(0, matches[i].Index);
                            }
                        }
                        else
                        {
                            tmp = str.Substring(matches[i - 1].Index + matches[i - 1].Length, matches[i].Index - (matches[i - 1].Index + matches[i - 1].Length));
                        }

                        // If the whole run will not fit below y and y is not at the top, the
                        // column advances before drawing. A run that fits a fresh column is
                        // therefore not split. A run longer than a column is still split by the
                        // per-character check below.
                        if (y != yy && y + _space.Height * tmp.Length > height + yy)
                        {
                            if (textAlignType == Fill2.OperateDhRight)
                            {
                                x -= _space.Width;
                            }
                            else
                            {
                                x += _space.Width;
                            }
                            y = yy;
                        }
                        if (dvAligntype == AutoFitMode.Center)
                        {
                            // Scans forward from match i, adding each run's cell height while the
                            // running total still fits in the block height. A match without '\n'
                            // also adds one cell per character, because its characters move y down
                            // too. The scan ends at the first run that does not fit.
                            if (index2 < i)
                            {
                                float columncheight = 0;
                                string tmp2 = null;
                                for (int j = i; j < matches.Count; j++)
                                {
                                    if (j == 0)
                                    {
                                        if (matches[j].Index != 0)
                                        {
                                            tmp2 = str.Substring(0, matches[j].Index);
                                        }
                                    }
                                    else
                                    {
                                        tmp2 = str.Substring(matches[j - 1].Index + matches[j - 1].Length, matches[j].Index - (matches[j - 1].Index + matches[j - 1].Length));
                                    }

                                    // tmp2 is null only when j is 0 and the first match starts at
                                    // index 0. The scan then stops at once with columncheight at
                                    // 0, so the offset below becomes half the block height.
                                    if (tmp2 != null && height - columncheight >= tmp2.Length * _space.Height)
                                    {
                                        index2 = j;
                                        columncheight += tmp2.Length * _space.Height;
                                        if (matches[j].Value.IndexOf('\n') == -1)
                                        {
                                            columncheight += matches[j].Value.Length * _space.Height;
                                        }
                                    }
                                    else
                                        break;
                                }
                                // The runs that fit are centered as a group: 60 units of text in a
                                // 100-unit block push y down by 20.
                                if (height > columncheight)
                                {
                                    y += (height - columncheight) / 2;
                                }
                            }
                        }
                        // Draws the run one character at a time. When the next cell would cross
                        // the bottom and y is not at the top, the column advances and y resets,
                        // plus a centering offset for the characters left in this run. j-- then
                        // retries the same character in the new column. The y != yy guard lets a
                        // character at the very top of a column be drawn even when one cell is
                        // taller than the block, so the retry cannot loop there.
                        for (int j = 0; j < tmp.Length; j++)
                        {
                            string strTmp = tmp.Substring(j, 1);
                            // Each character's own measured size is passed on so DrawVerticalChar
                            // can center it across the cell.
                            SizeF strsize = canvas.lpn(strTmp, font);

                            if (y + _space.Height > yy + height && y != yy)
                            {
                                if (textAlignType == Fill2.OperateDhRight)
                                {
                                    x -= _space.Width;
                                }
                                else
                                {
                                    x += _space.Width;
                                }
                                y = yy;

                                // Centering for a fresh column counts only the characters still
                                // left in this run, from j to its end. With 2 left, a 20-unit cell
                                // and a 100-unit block, y moves down by 30.
                                if (dvAligntype == AutoFitMode.Center)
                                {
                                    float columncheight = 0;
                                    for (int k = j; k < tmp.Length; k++)
                                    {
                                        columncheight += _space.Height;
                                    }

                                    if (columncheight < height)
                                    {
                                        y += (height - columncheight) / 2;
                                    }
                                }
                                j--;
                            }
                            else
                            {
                                DrawVerticalChar(canvas, strTmp, x, y, _space, strsize, font, brush);
                                y += _space.Height;
                            }
                        }

                        // For a match containing '\n', each character before the first newline
                        // moves y down a cell; an overflow ends that loop after advancing the
                        // column. The column then advances and y resets, and each character after
                        // the newline moves y down again.
                        int count = matches[i].Value.IndexOf('\n');
                        if (count >= 0)
                        {
                            for (int j = 0; j < count; j++)
                            {
                                if (y + _space.Height > yy + height && y != yy)
                                {
                                    if (textAlignType == Fill2.OperateDhRight)
                                    {
                                        x -= _space.Width;
                                    }
                                    else
                                    {
                                        x += _space.Width;
                                    }

                                    y = yy;
                                    break;
                                }
                                else
                                {
                                    y += _space.Height;
                                }
                            }

                            if (textAlignType == Fill2.OperateDhRight)
                            {
                                x -= _space.Width;
                            }
                            else
                            {
                                x += _space.Width;
                            }
                            y = yy;
                            for (int j = count + 1; j < matches[i].Length; j++)
                            {
                                if (y + _space.Height > yy + height && y != yy)
                                {
                                    if (textAlignType == Fill2.OperateDhRight)
                                    {
                                        x -= _space.Width;
                                    }
                                    else
                                    {
                                        x += _space.Width;
                                    }

                                    y = yy;
                                    break;
                                }
                                else
                                {
                                    y += _space.Height;
                                }
                            }
                        }
                        else
                        {
                            // A match without '\n' takes one cell per character without drawing.
                            // An overflow advances the column, resets y and stops consuming the
                            // match, so its remaining characters take no space.
                            for (int j = 0; j < matches[i].Length; j++)
                            {
                                if (y + _space.Height > yy + height && y != yy)
                                {
                                    if (textAlignType == Fill2.OperateDhRight)
                                    {
                                        x -= _space.Width;
                                    }
                                    else
                                    {
                                        x += _space.Width;
                                    }

                                    y = yy;
                                    break;
                                }
                                else
                                {
                                    y += _space.Height;
                                }
                            }
                        }
                        // After the last match, the trailing run is handled like the others.
                        // Centering applies only when y is back at the top and the run is shorter
                        // than the block, and it uses this run's length alone: 3 characters of 20
                        // units in a 100-unit block start 20 down.
                        if (i == matches.Count - 1)
                        {
                            tmp = str.Substring(matches[i].Index + matches[i].Length, str.Length - (matches[i].Index + matches[i].Length));

                            if (y != yy && y + _space.Height * tmp.Length > height + yy)
                            {
                                if (textAlignType == Fill2.OperateDhRight)
                                {
                                    x -= _space.Width;
                                }
                                else
                                {
                                    x += _space.Width;
                                }
                                y = yy;
                            }
                            if (y == yy && y + tmp.Length * _space.Height < yy + height)
                            {
                                if (dvAligntype == AutoFitMode.Center)
                                {
                                    y += (height - tmp.Length * _space.Height) / 2;
                                }
                            }

                            for (int j = 0; j < tmp.Length; j++)
                            {
                                string strTmp = tmp.Substring(j, 1);
                                SizeF strsize = canvas.lpn(strTmp, font);

                                // This is the same wrap-and-retry as for the runs between matches,
                                // with centering again counting only the characters left in the
                                // trailing run.
                                if (y + _space.Height > yy + height && y != yy)
                                {
                                    if (textAlignType == Fill2.OperateDhRight)
                                    {
                                        x -= _space.Width;
                                    }
                                    else
                                    {
                                        x += _space.Width;
                                    }
                                    y = yy;

                                    if (dvAligntype == AutoFitMode.Center)
                                    {
                                        float columncheight = 0;
                                        for (int k = j; k < tmp.Length; k++)
                                        {
                                            columncheight += _space.Height;
                                        }

                                        if (columncheight < height)
                                        {
                                            y += (height - columncheight) / 2;
                                        }
                                    }
                                    j--;
                                }
                                else
                                {
                                    DrawVerticalChar(canvas, strTmp, x, y, _space, strsize, font, brush);
                                    y += _space.Height;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without matches, every character is drawn. With a 20-unit cell and a
                    // 100-unit block, the first column holds five of seven characters. The sixth
                    // overflows and the column advances, and with Center the two remaining
                    // characters are pushed 30 down. The first column needs no offset of its own
                    // because yy was already moved by the block centering above.
                    for (int i = 0; i < str.Length; i++)
                    {
                        string strTmp = str.Substring(i, 1);
                        SizeF strsize = canvas.lpn(strTmp, font);

                        if (y + _space.Height > yy + height && y != yy)
                        {
                            if (textAlignType == Fill2.OperateDhRight)
                            {
                                x -= _space.Width;
                            }
                            else
                            {
                                x += _space.Width;
                            }

                            y = yy;

                            if (dvAligntype == AutoFitMode.Center)
                            {
                                float columncheight = 0;
                                for (int j = i; j < str.Length; j++)
                                {
                                    columncheight += _space.Height;
                                }

                                if (columncheight < height)
                                {
                                    y += (height - columncheight) / 2;
                                }
                            }
                            i--;
                        }
                        else
                        {
                            DrawVerticalChar(canvas, strTmp, x, y, _space, strsize, font, brush);
                            y += _space.Height;
                        }
                    }
                }
            }
            finally
            {
                brush.Dispose();
            }
        }



        /// <summary>
        /// Walks the text with the column rules DrawWrappedText uses, but only counts. totalWidth
        /// gains one cell width per column break, and totalHeight tracks the tallest column. The
        /// cell is computed before the empty check, which returns (0, 0). Seven characters with a
        /// 20-unit cell height, a 10-unit cell width and a 100-unit limit measure (20, 100).
        /// </summary>
        private static System.Drawing.Size MeasureVerticalText(Canvas canvas, string text, Font font, SizeF bounds)
        {
            SizeF space = canvas.lpn(StringPool.Lookup(-187799251), font);
            space.Width = CeilToInt(space.Width);
            space.Height = CeilToInt(space.Height / 2 + font.Height / 2);

            if (text == null || text.Length == 0)
            {
                return new Size(0, 0);
            }

            // The result starts at one column and one cell, so a single short character still
            // measures a full cell.
            float totalWidth = space.Width;
            float totalHeight = space.Height;
            bool isorigin = false;
            float height = 0;

            float columncheight = 0;
            Regex regex = new Regex(StringPool.Lookup(-188070403));
            MatchCollection mc = regex.Matches(text);
            if (mc.Count > 0)
            {
                for (int i = 0; i < mc.Count; i++)
                {
                    string tmp = string.Empty;
                    if (i == 0)
                    {
                        if (mc[i].Index != 0)
                        {
                            tmp = text.Substring(0, mc[i].Index);
                        }
                    }
                    else
                    {
                        tmp = text.Substring(mc[i - 1].Index + mc[i - 1].Length, mc[i].Index - (mc[i - 1].Index + mc[i - 1].Length));
                    }

                    // Mirrors the run-level break in DrawWrappedText: a run that will not fit
                    // below a non-empty column starts a new column before it is counted.
                    if (columncheight != 0 && columncheight + space.Height * tmp.Length > bounds.Height)
                    {
                        totalWidth += space.Width;
                        columncheight = 0;
                    }
                    for (int j = 0; j < tmp.Length; j++)
                    {
                        // A character that would pass the limit in a non-empty column opens a new
                        // column and is counted again there through j--. height and isorigin
                        // record that such a break happened and how tall the column was at that
                        // point.
                        if (columncheight + space.Height > bounds.Height && columncheight != 0)
                        {
                            totalWidth += space.Width;
                            height = columncheight;
                            columncheight = 0;
                            isorigin = true;
                            j--;
                        }
                        else
                        {
                            columncheight += space.Height;
                        }
                    }

                    if (columncheight > totalHeight)
                    {
                        totalHeight = columncheight;
                    }

                    // Match characters take cells without being drawn. A newline inside the match
                    // closes the column and adds a column width. These loops stop at their first
                    // overflow, as the drawing code does.
                    int count = mc[i].Value.IndexOf('\n');
                    if (count >= 0)
                    {
                        for (int j = 0; j < count; j++)
                        {
                            if (columncheight + space.Height > bounds.Height && columncheight != 0)
                            {
                                totalWidth += space.Width;
                                columncheight = 0;
                                break;
                            }
                            else
                            {
                                columncheight += space.Height;
                            }
                        }

                        totalWidth += space.Width;
                        columncheight = 0;
                        for (int j = count + 1; j < mc[i].Length; j++)
                        {
                            if (columncheight + space.Height > bounds.Height && columncheight != 0)
                            {
                                totalWidth += space.Width;
                                columncheight = 0;
                                break;
                            }
                            else
                            {
                                columncheight += space.Height;
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < mc[i].Length; j++)
                        {
                            if (columncheight + space.Height > bounds.Height && columncheight != 0)
                            {
                                totalWidth += space.Width;
                                columncheight = 0;
                                break;
                            }
                            else
                            {
                                columncheight += space.Height;
                            }
                        }
                    }

                    if (i == mc.Count - 1)
                    {
                        tmp = text.Substring(mc[i].Index + mc[i].Length, text.Length - (mc[i].Index + mc[i].Length));

                        if (columncheight != 0 && columncheight + space.Height * tmp.Length > bounds.Height)
                        {
                            totalWidth += space.Width;
                            columncheight = 0;
                        }
                        for (int j = 0; j < tmp.Length; j++)
                        {
                            if (columncheight + space.Height > bounds.Height && columncheight != 0)
                            {
                                totalWidth += space.Width;
                                height = columncheight;
                                columncheight = 0;
                                isorigin = true;
                                j--;
                            }
                            else
                            {
                                columncheight += space.Height;
                            }
                        }

                        if (columncheight > totalHeight)
                        {
                            totalHeight = columncheight;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < text.Length; i++)
                {
                    if (columncheight + space.Height > bounds.Height && columncheight != 0)
                    {
                        totalWidth += space.Width;
                        height = columncheight;
                        columncheight = 0;
                        isorigin = true;
                        i--;
                    }
                    else
                    {
                        columncheight += space.Height;
                    }
                }

                if (columncheight > totalHeight)
                {
                    totalHeight = columncheight;
                }
            }

            // A break forced inside a run overrides the running maximum: the block height becomes
            // the column height at the last such break. That height is at most the limit and
            // within one cell of it, so with a 100 limit and 20-unit cells it is 100 even when a
            // later column was shorter.
            if (isorigin)
            {
                totalHeight = height;
            }

            // Adding 0.5 before the int cast rounds these non-negative sizes to the nearest whole
            // pixel, so 29.5 becomes 30 and 29.4 becomes 29.
            return new Size((int)(totalWidth + 0.5), (int)(totalHeight + 0.5));
        }


        private static void DrawRotatedText(Canvas canvas, ElementContext style, RectangleF x, string str, int ang, Font font, Color color, AutoFitMode dhAligntype, AutoFitMode dvAligntype)
        {
            // Sets the alignments on a copy of GenericTypographic. Angle 0 draws straight into x.
            // ±90 turns about the center of x and draws into the swapped rectangle centered on the
            // new origin. Any other angle measures the text on one line and draws it centered on
            // the middle of x after the turn. The brush and the format are disposed at the end.
            StringFormat sf = new StringFormat(StringFormat.GenericTypographic);
            sf.Alignment = ToStringAlignment(dhAligntype);
            sf.LineAlignment = ToStringAlignment(dvAligntype);

            System.Drawing.Drawing2D.GraphicsState stat = null;
            Brush brush = new SolidBrush(color);
            int angflg = Math.Abs(ang);
            if (angflg == 0)
            {
                canvas.lpn(str, font, brush, x, sf);
            }
            else if (angflg == 90)
            {
                stat = canvas.lpx();
                Point mid = new Point((int)(x.Left + x.Width / 2), (int)(x.Top + x.Height / 2));
                canvas.lpt(mid.X, mid.Y);
                canvas.lpn(-ang);
                x = new RectangleF(-x.Height / 2, -x.Width / 2, x.Height, x.Width);
                canvas.lpn(str, font, brush, x, sf);
                canvas.lpn(stat);
            }
            else
            {
                stat = canvas.lpx();
                // For angles other than 0 and ±90, the measurement width is the diagonal of x, so
                // a 30 by 40 box allows 50 units. NoWrap keeps the text on one line, and the
                // measured size becomes a rectangle centered on the turned origin.
                double d = Math.Sqrt(Math.Pow(x.Width, 2) + Math.Pow(x.Height, 2));
                sf.FormatFlags = StringFormatFlags.NoWrap;
                SizeF size = canvas.lpn(str, font, (int)d, sf);
                canvas.lpt(x.Left + x.Width / 2, x.Top + x.Height / 2);
                canvas.lpn(-ang);
                RectangleF x1 = new RectangleF(-size.Width / 2, -size.Height / 2, size.Width, size.Height);
                canvas.lpn(str, font, brush, x1, sf);
                canvas.lpn(stat);
            }
            brush.Dispose();
            sf.Dispose();
        }

        /// <summary>
        /// Multiplies by msv() and divides by 72, the number of points per inch, so 12 points
        /// become 16 when msv() returns 96.
        /// </summary>
        private static double PointsToPixels(ElementContext element, double points)
        {
            double e = points;
            return e * (UnitConverter3.msv() / 72);
        }
        
        private static void DrawMultilineText(ElementContext element, Canvas canvas, string text, Font font, Color color, RectangleF bounds, StringFormat format)
        {
            // Draws text split into parts by a pooled pattern. The start is the bounds' left plus
            // an indent from GetWidth and the top plus an offset from GetOffsetX, both scaled by
            // PointsToPixels. A single part is drawn into the bounds with the given format;
            // several parts are drawn one below another from that start point.
            ItemWrapper styledata = element.rkp.cdgg;

            double textIndent = 0;

            textIndent = PointsToPixels(element, styledata.GetWidth());

            double x = bounds.Left + textIndent;

            double textY = styledata.GetOffsetX();

            textY = PointsToPixels(element, textY);
            double y = bounds.Top + textY;

            Regex regex = new Regex(StringPool.Lookup(-187705509));
            string[] array = regex.Split(text);
            int ilen = array.Length;
            Size[] tlist = new Size[ilen];

            int columncheight = 0;
            int i = 0;
            int rowheight = 20;
            Brush brush = new SolidBrush(color);
            // Each advance uses the rowheight left by the previous part. It starts at 20 and is
            // replaced by a part's measured height only after that part's advance, so the second
            // line starts 20 down and, with heights 14 and 18, the third starts at 34. A part
            // measured wider than rlo() is split by SplitToFit, and each chunk is drawn 16 below
            // the last.
            for (i = 0; i < ilen; i++)
            {
                tlist[i] = TextMeasurer4.MeasureString(font.Name, font.Size, array[i], font.Style);
                
                if (ilen > 1)
                {
                    int columnwidth = tlist[i].Width;

                    if (columnwidth > element.rlo())
                    {
                        ArrayList Letterlist = SplitToFit(array[i], canvas, font, columnwidth, element);
                        for (int k = 0; k < Letterlist.Count; k++)
                        {
                            canvas.lpn((string)Letterlist[k], font, brush, (float)x, (float)y + columncheight, format);
                            columncheight += 16;
                        }
                    }
                    else
                    {
                        canvas.lpn(array[i], font, brush, (float)x, (float)y + columncheight, format);
                    }
                }
                else
                {
                    canvas.lpn(array[i], font, brush, bounds, format);
                }

                columncheight += rowheight;

                // A zero measured height keeps the previous rowheight for the next advance.
                if (tlist[i].Height > 0)
                {
                    rowheight = tlist[i].Height;
                }
            }
            brush.Dispose();
        }

        /// <summary>
        /// Cuts text into chunks of equal character count. The first character is measured with the
        /// font from aldj().bich() and 0.75 is subtracted from its width; rlo() divided by that
        /// gives the count, which is at least 1. With rlo() 50 and a 10.75-wide character the count
        /// is 5, so a 12-character string becomes chunks of 5, 5 and 2. The text must be non-empty,
        /// because its first character is read.
        /// </summary>
        private static System.Collections.ArrayList SplitToFit(string text, Canvas canvas, Font font, float width, ElementContext element)
        {
            int _n = 0;
            StyledText cf = element.rkp.aldj();
            string _strLetter = text.Substring(0, 1);
            System.Drawing.Size _strLettersize = TextMeasurer4.MeasureString(cf.bich().tjc(), (float)cf.bich().tjf(), _strLetter, cf.bich().tjs());
            float _fontheight = _strLettersize.Width - 0.75f;
            ArrayList _List = new ArrayList();

            int _strWidth = text.Length;
            int m = (int)(element.rlo() / _fontheight);
            if (m < 1)
            {
                m = 1;
            }
            while (_n < _strWidth)
            {
                if ((_strWidth - _n) < m)
                {
                    m = (_strWidth - _n);
                }
                string _strCompare = text.Substring(_n, m);
                _List.Add(_strCompare);
                _n += m;
            }
            return _List;
        }


        /// <summary>
        /// Serves both axes: Center maps to Center, Left or Top to Near, Right or Bottom to Far,
        /// and any other value to Near.
        /// </summary>
        public static System.Drawing.StringAlignment ToStringAlignment(AutoFitMode alignment)
        {
            if (alignment == AutoFitMode.Center)
            {
                return StringAlignment.Center;
            }

            if (alignment == AutoFitMode.Left || alignment == AutoFitMode.Top)
                return StringAlignment.Near;

            if (alignment == AutoFitMode.Right || alignment == AutoFitMode.Bottom)
                return StringAlignment.Far;

            return StringAlignment.Near;
        }

        /// <summary>
        /// Rounds up and then casts: 2.1 gives 3 and -2.9 gives -2.
        /// </summary>
        internal static int CeilToInt(double value)
        {
            double _a = value;
            int _result = (int)Math.Ceiling(_a);
            return _result;
        }

        /// <summary>
        /// Rounds down and then casts: 2.9 gives 2 and -2.1 gives -3.
        /// </summary>
        internal static int FloorToInt(double value)
        {
            double _a = value;
            int _result = (int)Math.Floor(_a);
            return _result;
        }

        /// <summary>
        /// Adds 0.5 and truncates toward zero: 2.5 gives 3, 2.4 gives 2, -2.5 gives -2 and -2.6
        /// gives -2.
        /// </summary>
        internal static int RoundToInt(double value)
        {
            double _a = value;
            int _result = (int)(_a + 0.5);
            return _result;
        }

        ///<summary>
        ///Measures the size of a string.
        ///</summary>
        public static SizeF MeasureTextSize(Canvas canvas, string text, Font font, SizeF proposedSize)
        {
            // The line height pixelHeight comes from lpo().nus(font), rounded up; null or empty
            // text returns zero width with that height. Text matched by the pooled pattern, or
            // whose last character is matched, is measured by bracketing it with a marker. Other
            // text is measured and then trimmed by drawing its right end into a small bitmap and
            // scanning for the last inked column.
            int pixelHeight = CeilToInt(canvas.lpo().nus(font));
            if (text == null || text.Length == 0)
            {
                return new SizeF(0, pixelHeight);
            }

            StringFormat tempSF = new StringFormat(StringFormatFlags.MeasureTrailingSpaces);
            Regex regSpecial = new Regex(StringPool.Lookup(-188065760));
            if (regSpecial.IsMatch(text) || regSpecial.IsMatch(text.Substring(text.Length - 1)))
            {
                SizeF rangePlusSpace = canvas.lpn(text, font, new PointF(0, 0), tempSF);

                // A measurement taller than one and a half lines is treated as several lines and
                // returned as it is.
                if (rangePlusSpace.Height > pixelHeight * 1.5f)
                {
                    return rangePlusSpace;
                }

                // For a single line, the width is the measured width of marker + text + marker
                // minus twice the marker's own width, so 40 for the whole and 8 for the marker
                // give 24. If that is not positive, a fifth of the line height is used instead.
                // Both recursive calls re-enter this method and take whichever branch their own
                // content selects.
                string preStr = StringPool.Lookup(-188065743);
                string str = preStr + text + preStr;
                SizeF propSize = new SizeF(Int32.MaxValue, Int32.MaxValue);
                SizeF Atext = MeasureTextSize(canvas, preStr, font, propSize);
                SizeF newRange = MeasureTextSize(canvas, str, font, propSize);

                return new SizeF((newRange.Width - 2 * Atext.Width) > 0 ? newRange.Width - 2 * Atext.Width : pixelHeight / 5f, rangePlusSpace.Height);
            }
            else
            {
                StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
                stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                SizeF range = canvas.lpn(text, font, proposedSize, stringFormat);
                bool isppHappen = false;

                // Text that measures as a single line gets a pooled suffix and a proposed width
                // one line height wider. isppHappen then selects the single-row scan below.
                if (range.Height < pixelHeight * 1.5f)
                {
                    text = text + StringPool.Lookup(-187699752);

                    proposedSize.Width += pixelHeight;

                    range = canvas.lpn(text, font, proposedSize, stringFormat);

                    isppHappen = true;
                }
                int lineheight = CeilToInt(range.Height);

                // A line under one pixel high would give a zero-height bitmap, so such ranges, and
                // ones under a pixel wide, are returned as measured.
                if (lineheight < 1 || range.Width < 1)
                {
                    return range;
                }
                // The bitmap covers only the last tenth of the measured width, at least 10 pixels,
                // and the text is placed so its right end lands inside it. With a measured width
                // of 200.3, xx starts at 201, the bitmap is 20 wide, and the text starts at x =
                // -181.
                int width = (int)(range.Width * 0.1);
                if (width < 10)
                {
                    width = 10;
                }
                Bitmap bmp = new Bitmap(width, lineheight);
                Graphics temp = Graphics.FromImage(bmp);

                float xx = CeilToInt(range.Width);
                if (!isppHappen)
                {
                    temp.Clear(Color.White);
                    RectangleF r = new RectangleF(width - xx, 0, xx, lineheight);
                    temp.DrawString(text, font, Brushes.Black, r, stringFormat);

                    // Scans columns from the right, taking one pixel off xx for each blank column.
                    // A column counts as inked when any row's red channel is below 255, and xx
                    // then gets that pixel back. If columns 19, 18 and 17 are blank and 16 is
                    // inked, xx goes 200, 199, 198, 197 and back to 198.
                    for (int mm = width - 1; mm >= 0; mm--)
                    {
                        xx -= 1;
                        int nn = 0;
                        for (; nn < lineheight; nn++)
                        {
                            Color cc = bmp.GetPixel(mm, nn);
                            if (cc.R != 255)
                                break;
                        }
                        if (nn < lineheight)
                        {
                            xx += 1;
                            break;
                        }
                    }
                }
                else
                {
                    temp.Clear(Color.White);
                    temp.DrawString(text, font, Brushes.Black, width - xx, 0, stringFormat);

                    // The single-line scan tests only the row at pixelHeight / 2 (integer
                    // division). It stops at the first inked pixel with xx already decremented for
                    // that column.
                    for (int mm = width - 1; mm >= 0; mm--)
                    {
                        xx -= 1;

                        Color cc = bmp.GetPixel(mm, pixelHeight / 2);
                        if (cc.R != 255)
                            break;
                    }
                }

                if (bmp != null)
                    bmp.Dispose();

                if (temp != null)
                    temp.Dispose();

                // A negative xx falls back to the measured width. If every column is blank, xx
                // ends the bitmap width below its start, 201 - 20 = 181 in the example, and is
                // kept.
                if (xx < 0)
                {
                    xx = range.Width;
                }
                return new SizeF(xx, lineheight);
            }
        }

        /// <summary>
        /// Divides in float, so 10 gives 2.5.
        /// </summary>
        internal static float DivideByFour(float value)
        {
            float _n = value;
            float _result = (float)(_n / 4f);
            return _result;
        }

        internal static RectangleF GetConnectorBounds(ElementContext element)
        {
            // Collects candidate points and returns their bounds. The first four are built from
            // rlq()/rlr() and the right and bottom of rlu(). When the border exists, points the
            // start and end arrowheads can reach are added. The points are then turned by rls()
            // about the center of rlu() unless rkl is set, and reduced to one rectangle.
            LineStyleInfo _border = element.rlw();

            ArrayList _endPoint = new ArrayList();
            _endPoint.Add(new PointF(element.rlq(), element.rlr()));
            _endPoint.Add(new PointF(element.rlq(), element.rlu().Bottom));
            _endPoint.Add(new PointF(element.rlu().Right, element.rlr()));
            _endPoint.Add(new PointF(element.rlu().Right, element.rlu().Bottom));

            if (!_border.nzn())
            {
                float _newBorderWidth = _border.nzt();
                // Arrowhead sizes scale from the border width, raised to at least 3. With nzt() 1,
                // a Medium CapSize gives 9 and a Wide CapStyle2 gives 15; an Open arrow adds 6 to
                // both, giving 15 and 21. Values with no case leave a size at 0.
                if (_newBorderWidth < 3)
                {
                    _newBorderWidth = 3;
                }

                float _strSizeRect = 0;

                switch (_border.nzw())
                {
                    case CapSize.Medium:
                        _strSizeRect = 3 * _newBorderWidth;
                        break;

                    case CapSize.Short:
                        _strSizeRect = 2 * _newBorderWidth;
                        break;

                    case CapSize.Long:
                        _strSizeRect = 5 * _newBorderWidth;
                        break;
                }

                float _strSizeCot = 0;

                switch (_border.nzv())
                {
                    case CapStyle2.Medium:
                        _strSizeCot = 3 * _newBorderWidth;
                        break;

                    case CapStyle2.Narrow:
                        _strSizeCot = 2 * _newBorderWidth;
                        break;

                    case CapStyle2.Wide:
                        _strSizeCot = 5 * _newBorderWidth;
                        break;
                }

                if (_border.nzu() == ArrowKind.Open)
                {
                    _strSizeCot += 2 * _newBorderWidth;
                    _strSizeRect += 2 * _newBorderWidth;
                }

                // _elw is the length of the vector (rlo(), rlp()). For Arrow, Stealth and Open,
                // the head base is pulled back along that vector by _strSizeRect, split into x and
                // y parts: with rlo() 30, rlp() 40 and a size of 10, these are 6 and 8. When both
                // are zero the division gives NaN, which flows into the points.
                double _elw = Math.Sqrt(Math.Pow(element.rlo(), 2) + Math.Pow(element.rlp(), 2));
                double _sinRect = 0;
                double _cosRect = 0;

                switch (_border.nzu())
                {
                    case ArrowKind.Arrow:
                    case ArrowKind.Stealth:
                    case ArrowKind.Open:
                        {
                            _sinRect = element.rlo() * _strSizeRect / _elw;
                            _cosRect = element.rlp() * _strSizeRect / _elw;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                double _startPointx;
                double _starPointy;

                // rki picks the corner that holds the start. Values 1 or 2 put its x at rlq() and
                // move the base inward by adding; 3 or 4 put it at rlu().Right and subtract.
                // Values 1 or 4 do the same for y from rlr(), and 2 or 3 from rlu().Bottom.
                if (element.rki == 1 || element.rki == 2)
                {
                    _startPointx = element.rlq() + _sinRect;

                }
                else
                {
                    _startPointx = element.rlu().Right - _sinRect;
                }

                if (element.rki == 1 || element.rki == 4)
                {
                    _starPointy = element.rlr() + _cosRect;

                }
                else
                {
                    _starPointy = element.rlu().Bottom - _cosRect;
                }

                double _priPointx;
                double _priPointy;
                double _pubPointx;
                double _pubPointy;

                // pri is the start point and pub the opposite end for the same rki; the line
                // between them sets the direction the perpendicular is taken against. Any other
                // rki value falls back to the case 1 corners.
                switch (element.rki)
                {
                    case 1:
                        _priPointx = element.rlu().X;
                        _priPointy = element.rlu().Y;
                        _pubPointx = element.rlu().Right;
                        _pubPointy = element.rlu().Bottom;
                        break;

                    case 2:
                        _priPointx = element.rlu().X;
                        _priPointy = element.rlu().Bottom;
                        _pubPointx = element.rlu().Right;
                        _pubPointy = element.rlu().Y;
                        break;

                    case 3:
                        _priPointx = element.rlu().Right;
                        _priPointy = element.rlu().Bottom;
                        _pubPointx = element.rlu().X;
                        _pubPointy = element.rlu().Y;
                        break;

                    case 4:
                        _priPointx = element.rlu().Right;
                        _priPointy = element.rlu().Y;
                        _pubPointx = element.rlu().X;
                        _pubPointy = element.rlu().Bottom;
                        break;

                    default:
                        _priPointx = element.rlu().X;
                        _priPointy = element.rlu().Y;
                        _pubPointx = element.rlu().Right;
                        _pubPointy = element.rlu().Bottom;
                        break;
                }

                double _strHei = _strSizeCot;

                PointF[] _prjPoints;

                // With no start arrow, the perpendicular passes through the start point itself,
                // with the border width as its length, so the stroke's own thickness is covered.
                // With an arrow, it passes through the pulled-back base, with the head width
                // _strSizeCot as its length.
                if (_border.nzu() == ArrowKind.None)
                {
                    _prjPoints = GetPerpendicularPoints(_priPointx, _priPointy, _priPointx, _priPointy, (double)_border.nzt(), _pubPointx, _pubPointy);
                }
                else
                {
                    _prjPoints = GetPerpendicularPoints(_priPointx, _priPointy, _startPointx, _starPointy, _strHei, _pubPointx, _pubPointy);
                }

                _endPoint.AddRange(_prjPoints);

                // Diamond and Oval heads reach past the end. One extra point is placed half the
                // head length beyond the start, on the side opposite the pull-back, using the same
                // split along the vector.
                if (_border.nzu() == ArrowKind.Diamond)
                {
                    double a1 = _strSizeRect / 2;
                    _sinRect = element.rlo() * a1 / _elw;
                    _cosRect = element.rlp() * a1 / _elw;
                    double _dot1x;
                    double _dot1y;

                    if (element.rki == 1 || element.rki == 2)
                    {
                        _dot1x = element.rlq() - _sinRect;

                    }
                    else
                    {
                        _dot1x = element.rlu().Right + _sinRect;
                    }

                    if (element.rki == 1 || element.rki == 4)
                    {
                        _dot1y = element.rlr() - _cosRect;
                    }
                    else
                    {
                        _dot1y = element.rlu().Bottom + _cosRect;
                    }

                    _endPoint.Add(new PointF((float)_dot1x, (float)_dot1y));
                }
                else if (_border.nzu() == ArrowKind.Oval)
                {
                    double a2 = _strSizeRect / 2;
                    _sinRect = element.rlo() * a2 / _elw;
                    _cosRect = element.rlp() * a2 / _elw;
                    double _dot1x;
                    double _dot1y;

                    if (element.rki == 1 || element.rki == 2)
                    {
                        _dot1x = element.rlq() - _sinRect;

                    }
                    else
                    {
                        _dot1x = element.rlu().Right + _sinRect;
                    }


                    if (element.rki == 1 || element.rki == 4)
                    {
                        _dot1y = element.rlr() - _cosRect;
                    }
                    else
                    {
                        _dot1y = element.rlu().Bottom + _cosRect;
                    }

                    _endPoint.Add(new PointF((float)_dot1x, (float)_dot1y));
                }

                float _strCotSizeRect = 0;

                // The end cap repeats the calculation with nzx(), nzy() and nzz(). Its rki tests
                // are mirrored: 3 or 4 put its x at rlq(), and 3 or 2 put its y at rlr().
                switch (_border.nzz())
                {
                    case CapSize.Medium:
                        _strCotSizeRect = 3 * _newBorderWidth;
                        break;

                    case CapSize.Short:
                        _strCotSizeRect = 2 * _newBorderWidth;
                        break;

                    case CapSize.Long:
                        _strCotSizeRect = 5 * _newBorderWidth;
                        break;
                }

                float _strCotSizeCot = 0;

                switch (_border.nzy())
                {
                    case CapStyle2.Medium:
                        _strCotSizeCot = 3 * _newBorderWidth;
                        break;

                    case CapStyle2.Narrow:
                        _strCotSizeCot = 2 * _newBorderWidth;
                        break;

                    case CapStyle2.Wide:
                        _strCotSizeCot = 5 * _newBorderWidth;
                        break;
                }

                if (_border.nzx() == ArrowKind.Open)
                {
                    _strCotSizeCot += 2 * _newBorderWidth;
                    _strCotSizeRect += 2 * _newBorderWidth;
                }

                double _elw2 = Math.Sqrt(Math.Pow(element.rlo(), 2) + Math.Pow(element.rlp(), 2));
                double _sinCot = 0;
                double _cosCot = 0;

                switch (_border.nzx())
                {
                    case ArrowKind.Arrow:
                    case ArrowKind.Stealth:
                    case ArrowKind.Open:
                        {
                            _sinCot = element.rlo() * _strCotSizeRect / _elw2;
                            _cosCot = element.rlp() * _strCotSizeRect / _elw2;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }

                double _startPointx1;
                double _starPointy1;
                if (element.rki == 3 || element.rki == 4)
                {
                    _startPointx1 = element.rlq() + _sinCot;

                }
                else
                {
                    _startPointx1 = element.rlu().Right - _sinCot;
                }

                if (element.rki == 3 || element.rki == 2)
                {
                    _starPointy1 = element.rlr() + _cosCot;

                }
                else
                {
                    _starPointy1 = element.rlu().Bottom - _cosCot;
                }

                double _priPointx1;
                double _priPointy1;
                double _pubPointx1;
                double _pubPointy1;

                // For the end cap, pri is the end and pub the far start for each rki. The default
                // matches case 3.
                switch (element.rki)
                {
                    case 3:
                        _priPointx1 = element.rlq();
                        _priPointy1 = element.rlr();
                        _pubPointx1 = element.rlu().Right;
                        _pubPointy1 = element.rlu().Bottom;
                        break;

                    case 4:
                        _priPointx1 = element.rlq();
                        _priPointy1 = element.rlu().Bottom;
                        _pubPointx1 = element.rlu().Right;
                        _pubPointy1 = element.rlr();
                        break;

                    case 1:
                        _priPointx1 = element.rlu().Right;
                        _priPointy1 = element.rlu().Bottom;
                        _pubPointx1 = element.rlq();
                        _pubPointy1 = element.rlr();
                        break;

                    case 2:
                        _priPointx1 = element.rlu().Right;
                        _priPointy1 = element.rlr();
                        _pubPointx1 = element.rlq();
                        _pubPointy1 = element.rlu().Bottom;
                        break;

                    default:
                        _priPointx1 = element.rlq();
                        _priPointy1 = element.rlr();
                        _pubPointx1 = element.rlu().Right;
                        _pubPointy1 = element.rlu().Bottom;
                        break;
                }

                double _strHei1 = _strCotSizeCot;

                PointF[] _prjPoints1;

                if (_border.nzx() != ArrowKind.None)
                {
                    _prjPoints1 = GetPerpendicularPoints(_priPointx1, _priPointy1, _startPointx1, _starPointy1, _strHei1, _pubPointx1, _pubPointy1);
                }
                else
                {
                    _prjPoints1 = GetPerpendicularPoints(_priPointx1, _priPointy1, _priPointx1, _priPointy1, (double)_border.nzt(), _pubPointx1, _pubPointy1);
                }

                _endPoint.AddRange(_prjPoints1);

                if (_border.nzx() == ArrowKind.Diamond)
                {
                    double b1 = _strCotSizeRect / 2;
                    _sinCot = element.rlo() * b1 / _elw2;
                    _cosCot = element.rlp() * b1 / _elw2;
                    double _dot2x;
                    double _dot2y;
                    if (element.rki == 3 || element.rki == 4)
                    {
                        _dot2x = element.rlq() - _sinCot;

                    }
                    else
                    {
                        _dot2x = element.rlu().Right + _sinCot;
                    }

                    if (element.rki == 3 || element.rki == 2)
                    {
                        _dot2y = element.rlr() - _cosCot;
                    }
                    else
                    {
                        _dot2y = element.rlu().Bottom + _cosCot;
                    }

                    _endPoint.Add(new PointF((float)_dot2x, (float)_dot2y));
                }
                else if (_border.nzx() == ArrowKind.Oval)
                {
                    double b2 = _strCotSizeRect / 2;
                    _sinCot = element.rlo() * b2 / _elw2;
                    _cosCot = element.rlp() * b2 / _elw2;
                    double _dot2x;
                    double _dot2y;

                    if (element.rki == 3 || element.rki == 4)
                    {
                        _dot2x = element.rlq() - _sinCot;

                    }
                    else
                    {
                        _dot2x = element.rlu().Right + _sinCot;
                    }


                    if (element.rki == 3 || element.rki == 2)
                    {
                        _dot2y = element.rlr() - _cosCot;
                    }
                    else
                    {
                        _dot2y = element.rlu().Bottom + _cosCot;
                    }

                    _endPoint.Add(new PointF((float)_dot2x, (float)_dot2y));
                    // An Oval end also adds four points half its size to the left, right, above
                    // and below the end point, so the bounds include points on all four sides of
                    // it.
                    _endPoint.Add(new PointF((float)(_priPointx1 - _strCotSizeRect / 2), (float)_priPointy1));
                    _endPoint.Add(new PointF((float)(_priPointx1 + _strCotSizeRect / 2), (float)_priPointy1));
                    _endPoint.Add(new PointF((float)_priPointx1, (float)(_priPointy1 - _strCotSizeCot / 2)));
                    _endPoint.Add(new PointF((float)_priPointx1, (float)(_priPointy1 + _strCotSizeCot / 2)));
                }
            }


            // Null entries are removed before unboxing, although every entry added above is a
            // PointF.
            PointF[] _points = ToPointArray(_endPoint);

            // Matrix.RotateAt takes degrees and TransformPoints turns the points in place about
            // the center of rlu(). An angle of 0 or a set rkl skips the turn.
            if (!element.rkl && element.rls() != 0)
            {
                Matrix _rotate = new Matrix();
                PointF _pointMid = new PointF(element.rlu().X + element.rlu().Width / 2, element.rlu().Y + element.rlu().Height / 2);
                _rotate.RotateAt(element.rls(), _pointMid);
                _rotate.TransformPoints(_points);
            }

            RectangleF _borderNewRect = GetPointsBounds(_points);
            return _borderNewRect;

        }

        private static PointF[] GetPerpendicularPoints(double x1, double y1, double px, double py, double length, double x2, double y2)
        {
            // Returns the two points at distance length/2 from (px, py) on the line through it
            // perpendicular to the direction from (x1, y1) to (x2, y2). Horizontal and vertical
            // directions are handled directly. Otherwise the perpendicular y = kkSin·x + kkBei is
            // intersected with the circle of radius length/2 around (px, py) by the quadratic
            // formula. For the direction (0, 0)→(10, 10), p = (0, 0) and length 2√2, the
            // coefficients are 2, 0 and -2, giving x = ±1 and the points (-1, 1) and (1, -1).
            if (y2 == y1)
            {
                return new PointF[] { new PointF((float)px, (float)(py - length / 2)), new PointF((float)px, (float)(py + length / 2)) };

            }
            else if (x2 == x1)
            {
                return new PointF[] { new PointF((float)(px - length / 2), (float)(py)), new PointF((float)(px + length / 2), (float)py) };
            }
            else
            {
                double kk = (y2 - y1) / (x2 - x1);
                double kkSin = (-1) / kk;
                double kkBei = py - kkSin * px;
                double _intemp1 = 1 + kkSin * kkSin;
                double _intemp2 = 2 * kkSin * kkBei - 2 * px - 2 * py * kkSin;
                // length / 2 * length / 2 evaluates left to right as (length/2 · length)/2, which
                // equals (length/2)², the squared radius.
                double _intemp3 = px * px + py * py + kkBei * kkBei - length / 2 * length / 2 - 2 * py * kkBei;
                double _orx1 = (-_intemp2 - Math.Sqrt(_intemp2 * _intemp2 - 4 * _intemp1 * _intemp3)) / (2 * _intemp1);
                double _orx2 = (-_intemp2 + Math.Sqrt(_intemp2 * _intemp2 - 4 * _intemp1 * _intemp3)) / (2 * _intemp1);
                double _ory1 = kkSin * _orx1 + kkBei;
                double _ory2 = kkSin * _orx2 + kkBei;

                return new PointF[] { new PointF((float)_orx1, (float)_ory1), new PointF((float)_orx2, (float)_ory2) };
            }
        }

        internal static RectangleF GetPointsBounds(PointF[] points)
        {
            // The first point seeds the minimum and maximum. Later points equal to PointF.Empty,
            // (0, 0), are skipped, but the first point counts even when it is (0, 0). An empty
            // array gives (0, 0, 1, 1).
            float _minX = 0;
            float _maxX = 0;
            float _minY = 0;
            float _maxY = 0;

            if (points.Length != 0)
            {
                _minX = points[0].X;
                _maxX = points[0].X;
                _minY = points[0].Y;
                _maxY = points[0].Y;
            }
            for (int _i = 1; _i < points.Length; _i++)
            {
                PointF _p = points[_i];

                if (_p == PointF.Empty)
                    continue;

                if (_p.X < _minX)
                {
                    _minX = _p.X;
                }
                if (_p.X > _maxX)
                {
                    _maxX = _p.X;
                }
                if (_p.Y < _minY)
                {
                    _minY = _p.Y;
                }
                if (_p.Y > _maxY)
                {
                    _maxY = _p.Y;
                }
            }

            float _x = _minX;
            float _y = _minY;
            // Sizes are rounded up after subtracting 0.00001, so a span of exactly 10 stays 10
            // while 10.2 becomes 11. A size of zero becomes 1.
            float _wid = (float)Math.Ceiling(_maxX - _minX - 0.00001F);
            if (_wid == 0)
                _wid = 1;
            float _hei = (float)Math.Ceiling(_maxY - _minY - 0.00001F);
            if (_hei == 0)
                _hei = 1;
            return new RectangleF(_x, _y, _wid, _hei);
        }

        internal static PointF[] ToPointArray(ArrayList list)
        {
            int i;
            // Removes nulls from the caller's list in place, stepping i back after each removal so
            // the shifted item is checked. The remaining entries are then unboxed, and an entry
            // that is not a PointF throws InvalidCastException.
            for (i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                {
                    list.RemoveAt(i);
                    i--;
                }
            }

            PointF[] _points = new PointF[list.Count];

            for (int _i = 0; _i < (int)list.Count; _i++)
            {
                _points[_i] = (PointF)list[_i];
            }
            return _points;
        }

        internal static void ComputeConnectorEnds(ElementContext element)
        {
            // Stores inset end points on the element: rkq for the start, from nzu(), and rkr for
            // the end, from nzx(). Both are measured from corners of rmv() picked by rki as in
            // GetConnectorBounds. Without an arrow, an end moves in by half the border width,
            // split by the diagonal's angle; with one, it moves in along the diagonal by an amount
            // set by the arrow kind. Nothing is written when nzn() is true.
            RectangleF _bitem;

            if (!element.rlw().nzn())
            {
                float _btWidth = (float)element.rlw().nzt();

                _bitem = element.rmv();

                // This is the angle of the rmv() diagonal. For a 30 by 40 box it is atan(40/30),
                // about 53.13 degrees, and with a border width of 2 the half-width offsets are 0.8
                // in x and 0.6 in y. A zero width with a positive height gives atan(+∞) = π/2.
                double _btAgl = Math.Atan(_bitem.Height / _bitem.Width);

                double _btElw = Math.Sqrt(Math.Pow(element.rmv().Width, 2) + Math.Pow(element.rmv().Height, 2));


                double _btObliqueX = _btWidth / 2 * Math.Sin(_btAgl);
                double _btObliqueY = _btWidth / 2 * Math.Cos(_btAgl);

                double _btSelectHei = 0;

                // Sets the pull-back length per arrow kind: the border width for Arrow, Stealth,
                // Open and Diamond, √2 times it for Oval, and 0 for any other kind. On the 30 by
                // 40 box with width 2, an Arrow moves the end 1.2 in x and 1.6 in y along the
                // diagonal of length 50.
                switch (element.rlw().nzu())
                {
                    case ArrowKind.Arrow:
                    case ArrowKind.Stealth:
                    case ArrowKind.Open:
                        {
                            _btSelectHei = _btWidth;
                            break;
                        }

                    case ArrowKind.Oval:
                        {
                            _btSelectHei = Math.Sqrt(2) * _btWidth;
                            break;
                        }

                    case ArrowKind.Diamond:
                        {
                            _btSelectHei = _btWidth;
                            break;
                        }
                }

                _bitem = element.rmv();
                double _deltaBoX = _bitem.Width * _btSelectHei / _btElw;
                _bitem = element.rmv();
                double _deltaBoY = _bitem.Height * _btSelectHei / _btElw;
                double _s2x;
                double _s2y;
                if (element.rki == 1 || element.rki == 2)
                {
                    _bitem = element.rmv();
                    _s2x = _bitem.X + _btObliqueX;
                    _bitem = element.rmv();
                    _s2y = _bitem.X + _deltaBoX;
                }
                else
                {
                    _bitem = element.rmv();
                    _s2x = _bitem.Right - _btObliqueX;
                    _bitem = element.rmv();
                    _s2y = _bitem.Right - _deltaBoX;
                }

                double _s1y;
                double _s2y1;
                if (element.rki == 1 || element.rki == 4)
                {
                    _bitem = element.rmv();
                    _s1y = _bitem.Y + _btObliqueY;
                    _bitem = element.rmv();
                    _s2y1 = _bitem.Y + _deltaBoY;
                }
                else
                {
                    _bitem = element.rmv();
                    _s1y = _bitem.Bottom - _btObliqueY;
                    _bitem = element.rmv();
                    _s2y1 = _bitem.Bottom - _deltaBoY;
                }

                // The end without an arrow uses the half-width offsets; an arrowed end uses the
                // pull-back along the diagonal.
                if (element.rlw().nzu() == ArrowKind.None)
                {
                    element.rkq = new PointF((float)_s2x, (float)_s1y);
                }
                else
                {
                    element.rkq = new PointF((float)_s2y, (float)_s2y1);
                }

                _btSelectHei = 0;

                // The end point repeats the calculation for nzx(), reusing the angle and the
                // half-width offsets, with the rki tests mirrored as in GetConnectorBounds.
                switch (element.rlw().nzx())
                {
                    case ArrowKind.Arrow:
                    case ArrowKind.Stealth:
                    case ArrowKind.Open:
                        {
                            _btSelectHei = _btWidth;
                            break;
                        }

                    case ArrowKind.Oval:
                        {
                            _btSelectHei = Math.Sqrt(2) * _btWidth;
                            break;
                        }

                    case ArrowKind.Diamond:
                        {
                            _btSelectHei = _btWidth;
                            break;
                        }
                }

                _bitem = element.rmv();
                _deltaBoX = _bitem.Width * _btSelectHei / _btElw;
                _bitem = element.rmv();
                _deltaBoY = _bitem.Height * _btSelectHei / _btElw;
                double _s1x;

                double _s1y1;
                if (element.rki == 3 || element.rki == 4)
                {
                    _bitem = element.rmv();
                    _s1x = _bitem.X + _btObliqueX;
                    _bitem = element.rmv();
                    _s1y1 = _bitem.X + _deltaBoX;
                }
                else
                {
                    _bitem = element.rmv();
                    _s1x = _bitem.Right - _btObliqueX;
                    _bitem = element.rmv();
                    _s1y1 = _bitem.Right - _deltaBoX;
                }

                double _s2y2;
                double _s2y3;
                if (element.rki == 3 || element.rki == 2)
                {
                    _bitem = element.rmv();
                    _s2y2 = _bitem.Y + _btObliqueY;
                    _bitem = element.rmv();
                    _s2y3 = _bitem.Y + _deltaBoY;
                }
                else
                {
                    _bitem = element.rmv();
                    _s2y2 = _bitem.Bottom - _btObliqueY;
                    _bitem = element.rmv();
                    _s2y3 = _bitem.Bottom - _deltaBoY;
                }

                if (element.rlw().nzx() == ArrowKind.None)
                {
                    element.rkr = new PointF((float)_s1x, (float)_s2y2);
                }
                else
                {
                    element.rkr = new PointF((float)_s1y1, (float)_s2y3);
                }
            }
        }



        internal static RectangleF GetLabelBounds(ElementContext element, bool applyOffset)
        {
            // Reads two adjustments from rkv.amgj: an entry whose aygn() is 327 sets _nWidth and
            // one whose aygn() is 328 sets _nHeight. Later entries overwrite earlier ones, and
            // 1111 and 26041 stay when no entry matches. Each value is read as a fraction of 21600
            // of rlo() or rlp(); the constants used for an empty list are 1111/21600 and
            // 26041/21600 written out. The signs pick the rectangle's shape, and applyOffset moves
            // the origin back by the distance on each negative axis.
            float _nAdjDisX = 0;
            float _nAdjDisY = 0;
            float _nWidth = 1111;
            float _nHeight = 26041;
            ArrayList _datalist = element.rkv.amgj;
            if (_datalist.Count > 0)
            {
                IEnumerator enu = _datalist.GetEnumerator();
                try
                {
                    while (enu.MoveNext())
                    {
                        ShapeAdjustment tmpItem = (ShapeAdjustment)enu.Current;
                        if (tmpItem.aygn() == 327)
                        {
                            float fva = Convert.ToSingle(tmpItem.aygm());
                            _nWidth = fva;
                        }

                        if (tmpItem.aygn() == 328)
                        {
                            float fva = Convert.ToSingle(tmpItem.aygm());
                            _nHeight = fva;
                        }
                    }
                }
                finally
                {
                    IDisposable enumerator1 = enu as IDisposable;
                    if (enumerator1 != null)
                    {
                        enumerator1.Dispose();
                    }
                }

                // With rlo() 100 and 10800 for the 327 entry, the horizontal distance is 50.
                _nAdjDisX = Math.Abs(element.rlo() * (_nWidth / 21600f));
                _nAdjDisY = Math.Abs(element.rlp() * (_nHeight / 21600f));
            }
            else
            {
                _nWidth = 1111;
                _nHeight = 26041;

                _nAdjDisX = Math.Abs(element.rlo() * 0.051435184F);
                _nAdjDisY = Math.Abs(element.rlp() * 1.2056018F);
            }

            RectangleF _lvoStyle = new RectangleF();
            // With both values positive, each side takes the larger of its distance and rlu()'s
            // size, chosen by comparing the distances with rlo() and rlp(). If a distance equals
            // rlo() or rlp() exactly, none of the four tests passes and the rectangle stays empty
            // before inflation. With the defaults, rlo() 100 and rlp() 50 give distances of about
            // 5.14 and 60.28, so the result is rlu().Width by 60.28.
            if (_nWidth > 0 && _nHeight > 0)
            {
                if (_nAdjDisX > element.rlo() && _nAdjDisY > element.rlp())
                {
                    _lvoStyle = new RectangleF(element.rlq(), element.rlr(), _nAdjDisX, _nAdjDisY);
                }
                else if (_nAdjDisX > element.rlo() && _nAdjDisY < element.rlp())
                {
                    _lvoStyle = new RectangleF(element.rlq(), element.rlr(), _nAdjDisX, element.rlu().Height);
                }
                else if (_nAdjDisX < element.rlo() && _nAdjDisY > element.rlp())
                {
                    _lvoStyle = new RectangleF(element.rlq(), element.rlr(), element.rlu().Width, _nAdjDisY);
                }
                else if (_nAdjDisX < element.rlo() && _nAdjDisY < element.rlp())
                {
                    _lvoStyle = new RectangleF(element.rlq(), element.rlr(), element.rlu().Width, element.rlu().Height);
                }
            }
            else if (_nWidth < 0 && _nHeight > 0)
            {
                // A negative horizontal value makes the width the distance plus 1 plus
                // rlu().Width; with a positive vertical value, the height again takes the larger
                // of distance and size.
                if (_nAdjDisY > element.rlp())
                {
                    _lvoStyle = new RectangleF(element.rlq(), element.rlr(), _nAdjDisX + element.rlu().Width + 1, _nAdjDisY);
                }
                else
                {
                    _lvoStyle = new RectangleF(element.rlq(), element.rlr(), _nAdjDisX + element.rlu().Width + 1, element.rlu().Height);
                }

            }
            else if (_nWidth < 0 && _nHeight < 0)
            {
                _lvoStyle = new RectangleF(element.rlq(), element.rlr(), _nAdjDisX + element.rlu().Width + 1, _nAdjDisY + element.rlu().Height);
            }
            else if (_nAdjDisX > element.rlo())
            {
                _lvoStyle = new RectangleF(element.rlq(), element.rlr(), _nAdjDisX, _nAdjDisY + element.rlu().Height + 1);

            }
            else
            {
                _lvoStyle = new RectangleF(element.rlq(), element.rlr(), element.rlu().Width, _nAdjDisY + element.rlu().Height + 1);

            }

            if (applyOffset && _nWidth < 0)
            {
                _lvoStyle.X -= _nAdjDisX;
            }
            if (applyOffset && _nHeight < 0)
            {
                _lvoStyle.Y -= _nAdjDisY;
            }

            // Inflate adds nzt() to each side, so the rectangle grows by twice the border width in
            // each direction.
            _lvoStyle.Inflate(element.rlw().nzt(), element.rlw().nzt());

            return _lvoStyle;
        }

        internal static RectangleF GetOffsetBounds(ElementContext element, bool applyOffset)
        {
            // Measures spans through rli and rlj, with the argument order chosen by comparing
            // rnd() + 1 with rnb() and rne() with rnc(). Each span is padded by 5; one order adds
            // rlu()'s size, the other takes the larger of span and size. The spans are written
            // back through rlq(float) and rlr(float) before rlu() is read for the position, so the
            // returned X and Y reflect whatever those calls change.
            int _startCol = element.rnd();
            int _endCol = element.rne();
            int _startRow = element.rnb();
            int _endRow = element.rnc();

            RectangleF _pelnelin = new RectangleF();
            float _colsWidth;
            float _rowsHeight;
            float _newRectWidth;
            float _newRectHeight;

            // A span of 40 with an rlu().Width of 60 gives a width of 105 on this branch, but
            // max(40, 60) + 5 = 65 on the other.
            if (_startCol + 1 <= _startRow)
            {
                _colsWidth = element.rli(_startCol + 1, 0, _startRow, element.rnf());

                _pelnelin = element.rlu();
                _newRectWidth = _colsWidth + _pelnelin.Width + 5;
            }
            else
            {
                _colsWidth = element.rli(_startRow, element.rnf(), _startCol + 1, 0);
                _newRectWidth = _colsWidth + 5;

                _pelnelin = element.rlu();
                if (_pelnelin.Width > _colsWidth)
                {
                    _pelnelin = element.rlu();
                    _newRectWidth = _pelnelin.Width + 5;
                }
            }

            if (_endCol <= _endRow)
            {
                _rowsHeight = element.rlj(_endCol, 0, _endRow, element.rng());

                _pelnelin = element.rlu();
                _newRectHeight = _rowsHeight + _pelnelin.Height + 5;
            }
            else
            {
                _rowsHeight = element.rlj(_endRow, element.rng(), _endCol, 0);
                _newRectHeight = _rowsHeight + 5;

                _pelnelin = element.rlu();
                if (_pelnelin.Height > _rowsHeight)
                {
                    _pelnelin = element.rlu();
                    _newRectHeight = _pelnelin.Height + 5;
                }
            }

            element.rlq(_colsWidth);
            element.rlr(_rowsHeight);

            _pelnelin = element.rlu();
            RectangleF returnRectange = new RectangleF(_pelnelin.X, _pelnelin.Y, _newRectWidth, _newRectHeight);

            float _nAjustdegrx = 0, _nAjustdegry = 0;
            if (applyOffset)
            {
                // With rne() > rnc() alone, only X moves, by -rnh(). With rnd() + 1 > rnb() alone,
                // only Y moves, by -rni(). When both hold the origin stays, and when neither holds
                // both axes move.
                if (element.rne() > element.rnc() && element.rnd() + 1 <= element.rnb())
                {
                    _nAjustdegrx = -element.rnh();
                    _nAjustdegry = 0;
                }
                else if (element.rnd() + 1 > element.rnb() && element.rne() <= element.rnc())
                {
                    _nAjustdegrx = 0;
                    _nAjustdegry = -element.rni();
                }
                else if (element.rnd() + 1 > element.rnb() && element.rne() > element.rnc())
                {
                    _nAjustdegrx = 0;
                    _nAjustdegry = 0;
                }
                else
                {
                    _nAjustdegrx = -element.rnh();
                    _nAjustdegry = -element.rni();
                }
                returnRectange.X += _nAjustdegrx;
                returnRectange.Y += _nAjustdegry;
            }


            return returnRectange;
        }

        /// <summary>
        /// Shifts the tint of the format by a delta and scales it by a percentage.
        /// </summary>
        private static Color ShadeColor(CellFormat4 format, float strPercentage, float strChange)
        {
            // Each channel is shifted by the truncated delta, clamped to 0-255, then scaled and
            // truncated, and alpha is kept. A channel of 250 with a delta of 20 and a multiplier
            // of 0.8 becomes 204. A multiplier above 1 can push a channel past 255, which makes
            // Color.FromArgb throw ArgumentException.
            Color sc = format.GetTint();
            int alpha = sc.A;
            int red = sc.R + (int)strChange;
            red = (int)(Math.Max(0, Math.Min(red, 255)) * strPercentage);
            int green = sc.G + (int)strChange;
            green = (int)(Math.Max(0, Math.Min(green, 255)) * strPercentage);
            int blue = sc.B + (int)strChange;
            blue = (int)(Math.Max(0, Math.Min(blue, 255)) * strPercentage);
            Color newc = Color.FromArgb(alpha, red, green, blue);

            return newc;
        }

        private static void ApplyArrowCap(OutlinePen pen, ArrowKind arrow, CapStyle2 capWidth, CapSize capLength, bool isStart, LineStyleInfo lineStyle)
        {
            // Builds one cap of the given kind and installs it through aupk for the start or aupl
            // for the end. When nzt() is at or below 0, fixed sizes apply: a width of 4 for Arrow,
            // Diamond, Oval and Stealth and 8 for Open, whatever capWidth is. The length is 4 (8
            // for Open) when Short; 6 for Arrow, 4 for the others and 10 for Open when Medium; and
            // 6 (10) otherwise. A positive nzt() gives widths 2, 3 or 5 and lengths 3, 3 or 5,
            // which GDI+ scales by the pen width.
            float _btWidth = 0;

            float _btWidthHei = 0;

            if (lineStyle.nzt() <= 0)
            {
                if (capWidth == CapStyle2.Narrow)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Stealth:
                            _btWidth = 4;
                            break;

                        case ArrowKind.Open:
                            _btWidth = 8;
                            break;
                    }
                }
                else if (capWidth == CapStyle2.Medium)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Stealth:
                            _btWidth = 4;
                            break;

                        case ArrowKind.Open:
                            _btWidth = 8;
                            break;
                    }
                }
                else
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Stealth:
                            _btWidth = 4;
                            break;

                        case ArrowKind.Open:
                            _btWidth = 8;
                            break;
                    }
                }

                if (capLength == CapSize.Short)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Stealth:
                            _btWidthHei = 4;
                            break;

                        case ArrowKind.Open:
                            _btWidthHei = 8;
                            break;
                    }
                }
                else if (capLength == CapSize.Medium)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                            _btWidthHei = 6;
                            break;

                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Stealth:
                            _btWidthHei = 4;
                            break;

                        case ArrowKind.Open:
                            _btWidthHei = 10;
                            break;
                    }
                }
                else
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Stealth:
                            _btWidthHei = 6;
                            break;

                        case ArrowKind.Open:
                            _btWidthHei = 10;
                            break;
                    }
                }
            }
            else
            {
                if (capWidth == CapStyle2.Narrow)
                {
                    _btWidth = 2.0F;
                }
                else if (capWidth == CapStyle2.Medium)
                {
                    _btWidth = 3.0F;
                }
                else
                {
                    _btWidth = 5.0F;
                }

                if (capLength == CapSize.Short)
                {
                    _btWidthHei = 3.0F;
                }
                else if (capLength == CapSize.Medium)
                {
                    _btWidthHei = 3.0F;
                }
                else
                {
                    _btWidthHei = 5.0F;
                }
            }

            switch (arrow)
            {
                case ArrowKind.Arrow:
                    {
                        // A filled AdjustableArrowCap of the chosen width and height.
                        AdjustableArrowCap _lineCap = new AdjustableArrowCap(_btWidth, _btWidthHei);

                        if (isStart == true)
                        {
                            pen.aupk(_lineCap);
                        }
                        else
                        {
                            pen.aupl(_lineCap);
                        }
                        break;
                    }

                case ArrowKind.Diamond:
                    {
                        GraphicsPath _ExArrowPath = new GraphicsPath();
                        // The diamond is a four-point polygon with vertices at (±w/2, 0) and (0,
                        // ±h/2) around the line's end, passed as the first CustomCap argument.
                        PointF[] _DArrowPoints = new PointF[]{new PointF(-_btWidth / 2, 0),
                                                                     new PointF(0,-_btWidthHei / 2),
                                                                     new PointF(_btWidth / 2, 0),
                                                                     new PointF(0, _btWidthHei / 2)};
                        _ExArrowPath.AddPolygon(_DArrowPoints);
                        CustomLineCap _CustomCap = new CustomCap(_ExArrowPath, null);

                        if (isStart == true)
                        {
                            pen.aupk(_CustomCap);
                        }
                        else
                        {
                            pen.aupl(_CustomCap);
                        }

                        break;
                    }

                case ArrowKind.Open:
                    {
                        // The open arrow is two separate strokes from (±w/2, -h) meeting at the
                        // origin, with half a unit added to both sizes; StartFigure keeps the two
                        // lines from joining into one figure. The path is the second CustomCap
                        // argument and gets a flat base with round joins and caps.
                        _btWidth += 0.5F;
                        _btWidthHei += 0.5F;
                        GraphicsPath _ExArrowPath1 = new GraphicsPath();
                        _ExArrowPath1.AddLine(new PointF(_btWidth / 2, -_btWidthHei), new PointF(0, 0));
                        _ExArrowPath1.StartFigure();
                        _ExArrowPath1.AddLine(new PointF(-_btWidth / 2, -_btWidthHei), new PointF(0, 0));
                        CustomLineCap _CustomCap1 = new CustomCap(null, _ExArrowPath1);
                        _CustomCap1.BaseCap = LineCap.Flat;
                        _CustomCap1.StrokeJoin = LineJoin.Round;
                        _CustomCap1.SetStrokeCaps(LineCap.Round, LineCap.Round);

                        if (isStart == true)
                        {
                            pen.aupk(_CustomCap1);
                        }
                        else
                        {
                            pen.aupl(_CustomCap1);
                        }

                        break;
                    }

                case ArrowKind.Oval:
                    {
                        GraphicsPath _ExArrowPath2 = new GraphicsPath();
                        // The oval is an ellipse of the cap's width and length, centered on the
                        // origin.
                        RectangleF _cyStraightRect = new RectangleF(-_btWidth / 2, -_btWidthHei / 2, _btWidth, _btWidthHei);
                        _ExArrowPath2.AddEllipse(_cyStraightRect);

                        CustomLineCap _CustomCap2 = new CustomCap(_ExArrowPath2, null);

                        if (isStart == true)
                        {
                            pen.aupk(_CustomCap2);
                        }
                        else
                        {
                            pen.aupl(_CustomCap2);
                        }

                        break;
                    }

                case ArrowKind.Stealth:
                    {
                        AdjustableArrowCap _lineCap = new AdjustableArrowCap(_btWidth, _btWidthHei);
                        // MiddleInset 0.9 pulls the middle of the arrow's back edge toward its
                        // tip, giving the notched stealth shape.
                        _lineCap.MiddleInset = 0.9F;
                        if (isStart == true)
                        {
                            pen.aupk(_lineCap);
                        }
                        else
                        {
                            pen.aupl(_lineCap);
                        }

                        break;
                    }

                default:
                    {
                        break;
                    }
            }
        }
        
        internal static RectangleF GetLabelRectByKind(ElementContext element)
        {
            // Grows rlu() to leave room for arrowheads on thin lines. The arrow kind comes from
            // nzx() when set, otherwise from nzu(), and is Arrow when neither end has one; the two
            // flags record which ends carry arrows. When nzt() is above 1, every case skips its
            // body and the empty RectangleF is returned.
            bool _boderTopArrow = false;
            bool _boderBottomArrow = false;

            ArrowKind _borderArrow = ArrowKind.Arrow;

            if (element.rlw().nzu() != ArrowKind.None)
            {
                _borderArrow = element.rlw().nzu();
                _boderBottomArrow = true;
            }

            if (element.rlw().nzx() != ArrowKind.None)
            {
                _borderArrow = element.rlw().nzx();
                _boderTopArrow = true;
            }

            RectangleF _newBorderRect = new RectangleF();

            switch (_borderArrow)
            {
                case ArrowKind.Arrow:
                    {
                        // A box whose height is within the border width gets a height of 9 times
                        // the width, and its width grows by half the border plus 1; the mirror
                        // case applies when the width is within it. Otherwise rlu()'s height grows
                        // when rlo() > rlp() and its width when rlo() < rlp(), by 4 times the
                        // border width per arrowed end. A 100 by 50 line with arrows on both ends
                        // and width 1 gets a height of 58.
                        if (element.rlw().nzt() <= 1.0F)
                        {
                            RectangleF _oldBorderRect = element.rlu();

                            if (_oldBorderRect.Height <= element.rlw().nzt())
                            {
                                float _btHeight = 9 * element.rlw().nzt();
                                float _s = element.rlq();
                                float _t = element.rlr();

                                _newBorderRect = new RectangleF(_s, _t, _oldBorderRect.Width + element.rlw().nzt() / 2 + 1, _btHeight);
                            }
                            else
                            {
                                _oldBorderRect = element.rlu();

                                if (_oldBorderRect.Width <= element.rlw().nzt())
                                {
                                    float _btWidth = 9 * element.rlw().nzt();

                                    float _s = element.rlq();
                                    float _t = element.rlr();

                                    _newBorderRect = new RectangleF(_s, _t, _btWidth, _oldBorderRect.Height);
                                }
                                else if (element.rlo() > element.rlp())
                                {
                                    if (_boderTopArrow == true && _boderBottomArrow == true)
                                    {
                                        float _lftRight = element.rlq();
                                        float _topBottom = element.rlr();

                                        _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width, element.rlu().Height + 2 * (4 * element.rlw().nzt()));
                                    }
                                    else
                                    {
                                        float _lftRight = element.rlq();
                                        float _topBottom = element.rlr();

                                        _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width, element.rlu().Height + 4 * element.rlw().nzt());
                                    }
                                }
                                else if (element.rlo() < element.rlp())
                                {
                                    if (_boderTopArrow == true && _boderBottomArrow == true)
                                    {
                                        float _lftRight = element.rlq();
                                        float _topBottom = element.rlr();

                                        _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width + 2 * (4 * element.rlw().nzt()), element.rlu().Height);
                                    }
                                    else
                                    {
                                        float _lftRight = element.rlq();
                                        float _topBottom = element.rlr();

                                        _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width + 4 * element.rlw().nzt(), element.rlu().Height);
                                    }
                                }
                                else
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width, element.rlu().Height);
                                }
                            }
                        }
                        break;
                    }

                case ArrowKind.Stealth:
                    {
                        // Stealth differs from Arrow by growing 8 times the border width in the
                        // wide and tall cases, whether one or both ends carry an arrow.
                        if (element.rlw().nzt() <= 1.0F)
                        {
                            RectangleF _oldBorderRect = element.rlu();

                            if (_oldBorderRect.Height <= element.rlw().nzt())
                            {
                                float _btHeight = 9 * element.rlw().nzt();
                                float _s = element.rlq();
                                float _t = element.rlr();

                                _newBorderRect = new RectangleF(_s, _t, _oldBorderRect.Width + element.rlw().nzt() / 2 + 1, _btHeight);
                            }
                            else
                            {
                                _oldBorderRect = element.rlu();

                                if (_oldBorderRect.Width <= element.rlw().nzt())
                                {
                                    float _btWidth = 9 * element.rlw().nzt();
                                    float _s = element.rlq();
                                    float _t = element.rlr();

                                    _newBorderRect = new RectangleF(_s, _t, _btWidth, _oldBorderRect.Height);
                                }
                                else if (element.rlo() > element.rlp())
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width, element.rlu().Height + 2 * (4 * element.rlw().nzt()));
                                }
                                else if (element.rlo() < element.rlp())
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width + 2 * (4 * element.rlw().nzt()), element.rlu().Height);
                                }
                                else
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width, element.rlu().Height);
                                }
                            }
                        }
                        break;
                    }

                case ArrowKind.Diamond:
                    {
                        // Diamond and Oval use 12 times the width for the thin side and add 5
                        // times the width along the line, or 10 times with both ends. For other
                        // lines both sides grow, by 8 times the width for Diamond and 10 times for
                        // Oval.
                        if (element.rlw().nzt() <= 1.0F)
                        {
                            RectangleF _oldBorderRect = element.rlu();

                            if (_oldBorderRect.Height <= element.rlw().nzt())
                            {
                                float _btHeight = 12 * element.rlw().nzt();
                                if (_boderTopArrow == true && _boderBottomArrow == true)
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, _oldBorderRect.Width + element.rlw().nzt() * 5 * 2, _btHeight);
                                }
                                else
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, _oldBorderRect.Width + element.rlw().nzt() * 5, _btHeight);
                                }
                            }
                            else
                            {
                                _oldBorderRect = element.rlu();
                                if (_oldBorderRect.Width <= element.rlw().nzt())
                                {
                                    float _btWidth = 12 * element.rlw().nzt();
                                    if (_boderTopArrow == true && _boderBottomArrow == true)
                                    {
                                        float _lftRight = element.rlq();
                                        float _topBottom = element.rlr();

                                        _newBorderRect = new RectangleF(_lftRight, _topBottom, _btWidth, _oldBorderRect.Height + element.rlw().nzt() * 5 * 2);
                                    }
                                    else
                                    {
                                        float _lftRight = element.rlq();
                                        float _topBottom = element.rlr();

                                        _newBorderRect = new RectangleF(_lftRight, _topBottom, _btWidth, _oldBorderRect.Height + element.rlw().nzt() * 5);
                                    }
                                }
                                else
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width + 2 * (4 * element.rlw().nzt()), element.rlu().Height + 2 * (4 * element.rlw().nzt()));
                                }
                            }
                        }
                        break;
                    }
                case ArrowKind.Oval:
                    {
                        if (element.rlw().nzt() <= 1.0F)
                        {
                            RectangleF _oldBorderRect = element.rlu();

                            if (_oldBorderRect.Height <= element.rlw().nzt())
                            {
                                float _btHeight = 12 * element.rlw().nzt();
                                if (_boderTopArrow == true && _boderBottomArrow == true)
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, _oldBorderRect.Width + element.rlw().nzt() * 5 * 2, _btHeight);
                                }
                                else
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, _oldBorderRect.Width + element.rlw().nzt() * 5, _btHeight);
                                }
                            }
                            else
                            {
                                _oldBorderRect = element.rlu();
                                if (_oldBorderRect.Width <= element.rlw().nzt())
                                {
                                    float _btWidth = 12 * element.rlw().nzt();
                                    if (_boderTopArrow == true && _boderBottomArrow == true)
                                    {
                                        float _lftRight = element.rlq();
                                        float _topBottom = element.rlr();

                                        _newBorderRect = new RectangleF(_lftRight, _topBottom, _btWidth, _oldBorderRect.Height + element.rlw().nzt() * 5 * 2);
                                    }
                                    else
                                    {
                                        float _lftRight = element.rlq();
                                        float _topBottom = element.rlr();

                                        _newBorderRect = new RectangleF(_lftRight, _topBottom, _btWidth, _oldBorderRect.Height + element.rlw().nzt() * 5);
                                    }
                                }
                                else
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width + 2 * (5 * element.rlw().nzt()), element.rlu().Height + 2 * (5 * element.rlw().nzt()));
                                }
                            }
                        }
                        break;
                    }

                case ArrowKind.Open:
                    {
                        // Open uses 12 times the width for the thin side. For wide lines the width
                        // grows by a fixed 10 and the height by 2 plus 8 times the border width,
                        // while tall lines grow only in width.
                        if (element.rlw().nzt() <= 1.0F)
                        {
                            RectangleF _oldBorderRect = element.rlu();

                            if (_oldBorderRect.Height <= element.rlw().nzt())
                            {
                                float _btHeight = 12 * element.rlw().nzt();
                                float _s = element.rlq();
                                float _t = element.rlr();

                                _newBorderRect = new RectangleF(_s, _t, _oldBorderRect.Width + element.rlw().nzt() / 2 + 1, _btHeight);
                            }
                            else
                            {
                                _oldBorderRect = element.rlu();

                                if (_oldBorderRect.Width <= element.rlw().nzt())
                                {
                                    float _btWidth = 12 * element.rlw().nzt();

                                    float _s = element.rlq();
                                    float _t = element.rlr();

                                    _newBorderRect = new RectangleF(_s, _t, _btWidth, _oldBorderRect.Height + element.rlw().nzt() / 2 + 1);
                                }
                                else if (element.rlo() > element.rlp())
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width + 10, element.rlu().Height + 2 + 2 * (4 * element.rlw().nzt()));
                                }
                                else if (element.rlo() < element.rlp())
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width + 2 * (4 * element.rlw().nzt()), element.rlu().Height);
                                }
                                else
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width, element.rlu().Height);
                                }
                            }
                        }
                        break;
                    }

                // Any kind without its own case uses the same sizes as Arrow.
                default:
                    {
                        if (element.rlw().nzt() <= 1.0F)
                        {
                            RectangleF _oldBorderRect = element.rlu();

                            if (_oldBorderRect.Height <= element.rlw().nzt())
                            {
                                float _btHeight = 9 * element.rlw().nzt();
                                float _s = element.rlq();
                                float _t = element.rlr();

                                _newBorderRect = new RectangleF(_s, _t, _oldBorderRect.Width + element.rlw().nzt() / 2 + 1, _btHeight);
                            }
                            else
                            {
                                _oldBorderRect = element.rlu();

                                if (_oldBorderRect.Width <= element.rlw().nzt())
                                {
                                    float _btWidth = 9 * element.rlw().nzt();

                                    float _s = element.rlq();
                                    float _t = element.rlr();

                                    _newBorderRect = new RectangleF(_s, _t, _btWidth, _oldBorderRect.Height);
                                }
                                else if (element.rlo() > element.rlp())
                                {
                                    if (_boderTopArrow == true && _boderBottomArrow == true)
                                    {
                                        float _lftRight = element.rlq();
                                        float _topBottom = element.rlr();

                                        _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width, element.rlu().Height + 2 * (4 * element.rlw().nzt()));
                                    }
                                    else
                                    {
                                        float _lftRight = element.rlq();
                                        float _topBottom = element.rlr();

                                        _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width, element.rlu().Height + 4 * element.rlw().nzt());
                                    }
                                }
                                else if (element.rlo() < element.rlp())
                                {
                                    if (_boderTopArrow == true && _boderBottomArrow == true)
                                    {
                                        float _lftRight = element.rlq();
                                        float _topBottom = element.rlr();

                                        _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width + 2 * (4 * element.rlw().nzt()), element.rlu().Height);
                                    }
                                    else
                                    {
                                        float _lftRight = element.rlq();
                                        float _topBottom = element.rlr();

                                        _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width + 4 * element.rlw().nzt(), element.rlu().Height);
                                    }
                                }
                                else
                                {
                                    float _lftRight = element.rlq();
                                    float _topBottom = element.rlr();

                                    _newBorderRect = new RectangleF(_lftRight, _topBottom, element.rlu().Width, element.rlu().Height);
                                }
                            }
                        }
                        break;
                    }
            }

            return _newBorderRect;

        }
        
        private static void GetArrowSize(ArrowKind arrow, CapStyle2 capWidth, CapSize capLength, LineStyleInfo lineStyle, ref float width, ref float height)
        {
            // Looks up a head's width from capWidth and its height from capLength in two tables
            // split at a border width of 1, with Open heads larger. For thin lines Narrow is 4.5
            // and Medium 7; for thicker lines they are 4 and 8. Kinds missing from a switch leave
            // the ref values as passed in, so callers start them at 0.
            if (lineStyle.nzt() <= 1.0F)
            {
                if (capWidth == CapStyle2.Narrow)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Stealth:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                            width = 4.5f;
                            break;

                        case ArrowKind.Open:
                            width = 6.5f;
                            break;
                    }
                }
                else if (capWidth == CapStyle2.Medium)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Stealth:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                            width = 7f;
                            break;

                        case ArrowKind.Open:
                            width = 9f;
                            break;
                    }
                }
                else
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Stealth:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                            width = 12.5f;
                            break;

                        case ArrowKind.Open:
                            width = 13.5f;
                            break;
                    }
                }

                if (capLength == CapSize.Short)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Stealth:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                            height = 4.5f;
                            break;

                        case ArrowKind.Open:
                            height = 6f;
                            break;
                    }
                }
                else if (capLength == CapSize.Medium)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Stealth:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                            height = 7f;
                            break;

                        case ArrowKind.Open:
                            height = 8.5f;
                            break;
                    }
                }
                else
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Stealth:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Open:
                            height = 12.5f;
                            break;
                    }
                }
            }
            else
            {
                if (capWidth == CapStyle2.Narrow)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Stealth:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                            width = 4f;
                            break;

                        case ArrowKind.Open:
                            width = 10f;
                            break;
                    }
                }
                else if (capWidth == CapStyle2.Medium)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Stealth:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                            width = 8f;
                            break;

                        case ArrowKind.Open:
                            width = 14f;
                            break;
                    }
                }
                else
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Stealth:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                            width = 16f;
                            break;

                        case ArrowKind.Open:
                            width = 20f;
                            break;
                    }
                }

                if (capLength == CapSize.Short)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Stealth:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                            height = 4f;
                            break;

                        case ArrowKind.Open:
                            height = 10f;
                            break;
                    }
                }
                else if (capLength == CapSize.Medium)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Stealth:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                            height = 8f;
                            break;

                        case ArrowKind.Open:
                            height = 14f;
                            break;
                    }
                }
                else
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Stealth:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                            height = 16f;
                            break;

                        case ArrowKind.Open:
                            height = 20f;
                            break;
                    }
                }
            }
        }
        
        internal static RectangleF GetTopLabelBounds(ElementContext arg)
        {
            // Grows rlu() to cover both arrowheads and a bend from the first adjustment. _intElw
            // is that value's offset from 10800, as a fraction of 21600 of the longer of rlo() and
            // rlp(), and is used only when the entry's aygn() is 327: a longer side of 200 and a
            // value of 16200 give 50. The start head's size goes into _intRectWidth/_intRectHeight
            // and the end head's into _intSubWidth/_intSub.
            float _intWidth = 0;
            float _intHeight = 0;
            float _intElw = 0;
            float _intRectWidth = 0;
            float _intRectHeight = 0;
            float _intSubWidth = 0;
            float _intSub = 0;
            float _lineWidth;
            RectangleF _oldBorderRect;

            if (arg.rkv.amgj.Count > 0)
            {
                if (((ShapeAdjustment)arg.rkv.amgj[0]).aygn() == 327)
                {
                    _intElw = (arg.rlo() > arg.rlp() ? arg.rlo() : arg.rlp()) * (Convert.ToSingle(((ShapeAdjustment)arg.rkv.amgj[0]).aygm()) - 10800) / 21600f;
                }
                else
                {
                    _intElw = 0;
                }
            }
            else
            {
                _intElw = 0;
            }

            if (arg.rlw().nzu() != ArrowKind.None)
            {
                GetArrowSize(arg.rlw().nzu(), arg.rlw().nzv(), arg.rlw().nzw(), arg.rlw(), ref _intRectWidth, ref _intRectHeight);

            }
            if (arg.rlw().nzx() != ArrowKind.None)
            {
                GetArrowSize(arg.rlw().nzx(), arg.rlw().nzy(), arg.rlw().nzz(), arg.rlw(), ref _intSubWidth, ref _intSub);
            }

            _lineWidth = arg.rlw().nzt();

            // For a wide line, the height grows by the border plus twice the taller head when
            // rlp() is below either head, otherwise by both heads plus the border plus 1. The
            // width grows by how far the bend reaches past half of rlo() plus half the border, or
            // else by both head widths. Two thin Medium arrows with border 1 on a 200 by 50 line
            // with no bend add 16 to the height and 14 to the width.
            if (arg.rlo() > arg.rlp())
            {
                if (arg.rlp() < _intRectHeight || arg.rlp() < _intSub)
                {
                    _intHeight += _lineWidth + 2 * (_intRectHeight > _intSub ? _intRectHeight : _intSub);
                }
                else
                {
                    _intHeight = _intRectHeight + _intSub + _lineWidth + 1;
                }

                if (_intElw > arg.rlo() / 2 || _intElw < -arg.rlo() / 2)
                {
                    _intWidth += Math.Abs(_intElw) - arg.rlo() / 2 + _lineWidth / 2;
                }
                else
                {
                    _intWidth += _intRectWidth + _intSubWidth;
                }

            }
            else
            {
                // For a tall line, the width gains both head widths, plus the border when either
                // head exists or rlo() is not positive. The height grows by the bend's overhang
                // past half of rlp(), or else by both heads plus the border plus 1.
                _intWidth += _intRectWidth + _intSubWidth;

                if (_intRectWidth > 0 || _intSubWidth > 0 || arg.rlo() <= 0)
                {
                    _intWidth += _lineWidth;
                }


                if (_intElw > arg.rlp() / 2 || _intElw < -arg.rlp() / 2)
                {
                    _intHeight += Math.Abs(_intElw) - arg.rlp() / 2 + _lineWidth / 2;
                }
                else
                {
                    _intHeight = _intRectHeight + _intSub + _lineWidth + 1;
                }

            }

            RectangleF newRectange;

            // The origin moves back by half a head's size. At an rls() of exactly 180 with an end
            // head, it moves by the end head, but only when the start also has one. Otherwise it
            // moves by the start head when there is one, and does not move when neither end has a
            // head.
            if (arg.rls() == 180)
            {
                if (_intSub > 0 || _intSubWidth > 0)
                {
                    if (_intRectHeight == 0 && _intRectWidth == 0)
                    {
                        _oldBorderRect = arg.rlu();
                        newRectange = new RectangleF(arg.rlq(), arg.rlr(), _oldBorderRect.Width + _intWidth, _oldBorderRect.Height + _intHeight);
                    }
                    else
                    {
                        _oldBorderRect = arg.rlu();

                        newRectange = new RectangleF(arg.rlq() - _intSubWidth / 2, arg.rlr() - _intSub / 2, _oldBorderRect.Width + _intWidth, _oldBorderRect.Height + _intHeight);
                    }
                }
                else
                {
                    if (_intRectHeight > 0 || _intRectWidth > 0)
                    {
                        _oldBorderRect = arg.rlu();

                        newRectange = new RectangleF(arg.rlq() - _intRectWidth / 2, arg.rlr() - _intRectHeight / 2, _oldBorderRect.Width + _intWidth, _oldBorderRect.Height + _intHeight);
                    }
                    else
                    {
                        _oldBorderRect = arg.rlu();

                        newRectange = new RectangleF(arg.rlq(), arg.rlr(), _oldBorderRect.Width + _intWidth, _oldBorderRect.Height + _intHeight);
                    }
                }
            }
            else
            {
                if (_intRectHeight > 0 || _intRectWidth > 0)
                {
                    _oldBorderRect = arg.rlu();
                    newRectange = new RectangleF(arg.rlq() - _intRectWidth / 2, arg.rlr() - _intRectHeight / 2, _oldBorderRect.Width + _intWidth, _oldBorderRect.Height + _intHeight);
                }
                else
                {
                    _oldBorderRect = arg.rlu();
                    newRectange = new RectangleF(arg.rlq(), arg.rlr(), _oldBorderRect.Width + _intWidth, _oldBorderRect.Height + _intHeight);

                }
            }

            return newRectange;
        }

        internal static RectangleF GetBottomLabelBounds(ElementContext element)
        {
            // Works like GetTopLabelBounds but is sized through GetArrowExtent. The start's depth
            // goes into _intRectHeight and the end's into _intRectWidth, and the origin stays at
            // rlq(), rlr().
            float _intWidth;
            float _intHeight;
            float _intElw = 0;
            float _intSub = 0;
            float _intRectHeight;
            float _intRectWidth;
            float _intRectHei;
            float _intRectWid;
            RectangleF _oldBorderRect;

            _intRectHeight = 0;
            _intRectWidth = 0;
            _intWidth = 0;
            _intHeight = 0;

            _intElw = 0;

            if (element.rkv.amgj.Count > 0)
            {
                if (((ShapeAdjustment)element.rkv.amgj[0]).aygn() == 327)
                {
                    _intElw = (element.rlo() > element.rlp() ? element.rlo() : element.rlp()) * (Convert.ToSingle(((ShapeAdjustment)element.rkv.amgj[0]).aygm()) - 10800) / 21600f;
                }
                else
                {
                    _intElw = 0;
                }
            }
            else
            {
                _intElw = 0;
            }

            if (element.rlw().nzu() != ArrowKind.None)
            {
                GetArrowExtent(element.rlw().nzu(), element.rlw().nzv(), element.rlw().nzw(), element.rlw(), ref _intSub, ref _intRectHeight);

            }
            if (element.rlw().nzx() != ArrowKind.None)
            {
                GetArrowExtent(element.rlw().nzx(), element.rlw().nzy(), element.rlw().nzz(), element.rlw(), ref _intSub, ref _intRectWidth);
            }

            // A wide line's height grows by the border plus twice the deeper head when rlp() is
            // below either depth, otherwise by both depths plus the border plus 1; its width grows
            // only when the bend reaches past half of rlo(). A tall line's width always gains the
            // border and both depths. Two thin Medium arrows with border 1 on a 200 by 50 line add
            // 14 to the height.
            if (element.rlo() > element.rlp())
            {
                _intRectWid = element.rlw().nzt();

                if (element.rlp() < _intRectHeight || element.rlp() < _intRectWidth)
                {
                    _intHeight += _intRectWid + 2 * (_intRectHeight > _intRectWidth ? _intRectHeight : _intRectWidth);
                }
                else
                {
                    _intHeight += _intRectWid + _intRectHeight + _intRectWidth + 1;
                }

                if (_intElw > element.rlo() / 2 || _intElw < -element.rlo() / 2)
                {
                    _intWidth += Math.Abs(_intElw) - element.rlo() / 2 + _intRectWid / 2;
                }
            }
            else
            {
                _intRectHei = element.rlw().nzt();

                _intWidth += _intRectHei + _intRectHeight + _intRectWidth;

                if (_intElw > element.rlp() / 2 || _intElw < -element.rlp() / 2)
                {
                    _intHeight += Math.Abs(_intElw) - element.rlp() / 2 + _intRectHei / 2;
                }
            }

            _oldBorderRect = element.rlu();

            RectangleF _newBorderRect = new RectangleF(element.rlq(), element.rlr(), _oldBorderRect.Width + _intWidth, _oldBorderRect.Height + _intHeight);

            return _newBorderRect;
        }

        internal static RectangleF GetRotatedBounds(ElementContext element)
        {
            // Computes the axis-aligned size of an rlo() by rlp() box turned by rls(). With a and
            // b the values AngleMath.bkbq returns for rls() and 90 - rls(), which Math.Sin and
            // Math.Cos take as radians, the width is |rlo()·cos a| + |rlp()·cos b| and the height
            // is |rlo()·sin a| + |rlp()·sin b|. The origin is rlq(), rlr(), and Inflate then adds
            // nzt() to every side.
            float _intWidth;
            float _intHeight;
            double _intOwnAdgValueX;
            double _intOwnAdgValueY;
            RectangleF returnRectange = new RectangleF();
            _intWidth = 0;
            _intHeight = 0;

            _intOwnAdgValueX = AngleMath.bkbq(element.rls());
            _intOwnAdgValueY = AngleMath.bkbq(90 - element.rls());

            float x = (float)(element.rlo() * Math.Sin(_intOwnAdgValueX));
            float _ElwCosX = (float)(element.rlo() * Math.Cos(_intOwnAdgValueX));
            _intWidth = (float)(element.rlp() * Math.Cos(_intOwnAdgValueY));
            _intHeight = (float)(element.rlp() * Math.Sin(_intOwnAdgValueY));
            float _intElwWidth = 0;
            float _intElwHeight = 0;
            _intElwWidth = Math.Abs(_ElwCosX) + Math.Abs(_intWidth);
            _intElwHeight = Math.Abs(x) + Math.Abs(_intHeight);

            returnRectange = new RectangleF(element.rlq(), element.rlr(), _intElwWidth, _intElwHeight);

            returnRectange.Inflate(element.rlw().nzt(), element.rlw().nzt());
            return returnRectange;
         
        }

        internal static RectangleF GetCenteredBounds(ElementContext element)
        {
            // Unlike the other bend readers, this one takes the first adjustment whatever its
            // aygn() value. With no adjustments, or with no rkv, it assumes 10800, which is half
            // the longer side. The start's depth from GetArrowExtent goes into _intRectHeight and
            // the end's into _intRectWidth.
            float _intWidth, _intHeight;
            float _intElw = 0;
            float _intRectWidth;
            float _intRectHeight;
            float _intSub;
            float _lineWidth;
            RectangleF returnRectange = new RectangleF();

            _intSub = 0;
            _intHeight = 0;
            _intRectWidth = 0;
            _intRectHeight = 0;

            _intWidth = 0;

            _intElw = 0;
            _lineWidth = element.rlw().nzt();

            if (element.rkv != null)
            {
                if (element.rkv.amgj.Count > 0)
                {
                    _intElw = (element.rlo() > element.rlp() ? element.rlo() : element.rlp()) * (Convert.ToSingle(((ShapeAdjustment)element.rkv.amgj[0]).aygm()) - 10800) / 21600f;
                }
                else
                {
                    _intElw = (element.rlo() > element.rlp() ? element.rlo() : element.rlp()) * 10800 / 21600f;
                }
            }
            else
            {
                _intElw = (element.rlo() > element.rlp() ? element.rlo() : element.rlp()) * 10800 / 21600f;
            }

            if (element.rlw().nzu() != ArrowKind.None)
            {
                GetArrowExtent(element.rlw().nzu(), element.rlw().nzv(), element.rlw().nzw(), element.rlw(), ref _intSub, ref _intRectHeight);

            }
            if (element.rlw().nzx() != ArrowKind.None)
            {
                GetArrowExtent(element.rlw().nzx(), element.rlw().nzy(), element.rlw().nzz(), element.rlw(), ref _intSub, ref _intRectWidth);
            }

            // A wide line's height gains the border and both depths. Its width grows by half the
            // border plus the bend's overhang when |_intElw| reaches half of rlo(). With the
            // default bend on a 200 by 50 line, _intElw is 100, exactly half, so the width gains
            // only half the border width.
            if (element.rlo() > element.rlp())
            {
                _intHeight += _lineWidth + _intRectHeight + _intRectWidth;

                if (Math.Abs(_intElw) >= element.rlo() / 2)
                {
                    _intWidth += _lineWidth / 2 + Math.Abs(_intElw) - element.rlo() / 2;
                }
            }
            else
            {
                // A tall line's width is set, not added to, as the border plus both depths.
                _intWidth = _lineWidth + _intRectHeight + _intRectWidth;

                if (Math.Abs(_intElw) >= element.rlp() / 2)
                {
                    _intHeight += _lineWidth / 2 + Math.Abs(_intElw) - element.rlp() / 2;
                }
            }

            RectangleF _oldBitemRect = element.rlu();

            returnRectange = new RectangleF(element.rlq(), element.rlr(), _oldBitemRect.Width + _intWidth, _oldBitemRect.Height + _intHeight);

            return returnRectange;
        }

        private static void GetArrowExtent(ArrowKind arrow, CapStyle2 capWidth, CapSize capLength, LineStyleInfo lineStyle, ref float extent, ref float depth)
        {
            // Fills extent from capWidth and depth from capLength. For border widths up to 1,
            // Narrow and Medium give an extent of 4 (8 for Open). The depth is 4 (8) for Short;
            // for Medium it is 6 for Arrow, 4 for Diamond, Oval and Stealth, and 10 for Open; for
            // Long it is 6 (10). Thicker borders give an extent of 3, 3 or 5 and a depth of 3, 3
            // or 5. Kinds not listed leave the values as passed in.
            if (lineStyle.nzt() <= 1.0F)
            {
                if (capWidth == CapStyle2.Narrow)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Stealth:
                            extent = 4;
                            break;

                        case ArrowKind.Open:
                            extent = 8;
                            break;
                    }
                }
                else if (capWidth == CapStyle2.Medium)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Stealth:
                            extent = 4;
                            break;

                        case ArrowKind.Open:
                            extent = 8;
                            break;
                    }
                }
                else
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Stealth:
                            depth = 4;
                            break;

                        case ArrowKind.Open:
                            depth = 8;
                            break;
                    }
                }

                if (capLength == CapSize.Short)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Stealth:
                            depth = 4;
                            break;

                        case ArrowKind.Open:
                            depth = 8;
                            break;
                    }
                }
                else if (capLength == CapSize.Medium)
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                            depth = 6;
                            break;

                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Stealth:
                            depth = 4;
                            break;

                        case ArrowKind.Open:
                            depth = 10;
                            break;
                    }
                }
                else
                {
                    switch (arrow)
                    {
                        case ArrowKind.Arrow:
                        case ArrowKind.Diamond:
                        case ArrowKind.Oval:
                        case ArrowKind.Stealth:
                            depth = 6;
                            break;

                        case ArrowKind.Open:
                            depth = 10;
                            break;
                    }
                }
            }
            else
            {
                if (capWidth == CapStyle2.Narrow)
                {
                    extent = 3;
                }
                else if (capWidth == CapStyle2.Medium)
                {
                    extent = 3;
                }
                else
                {
                    extent = 5;
                }

                if (capLength == CapSize.Short)
                {
                    depth = 3;
                }
                else if (capLength == CapSize.Medium)
                {
                    depth = 3;
                }
                else
                {
                    depth = 5;
                }
            }
        }
        
        /// <summary>
        /// With four adjustments, each is read as a fraction of 21600 of the width or height. When
        /// all four are positive and both vertical ones reach below the shape, the height becomes
        /// the first vertical reach and both sides grow by the pen width. Otherwise the element's
        /// own size is used.
        /// </summary>
        internal static RectangleF GetSliceBounds(ElementContext element)
        {

            float _intWidth, _intHeight;
            float _intRectWidth = 0;
            float _intRectHeight = 0;
            float _intSub = 0;
            float _intRectSub = 0;

            _intWidth = element.rlo();
            _intHeight = element.rlp();
            float tmpBorderWidth = element.rlw().nzt();
            // Fewer than four adjustments leave all four reaches at 0, so the size test below
            // fails.
            if (element.rkv.amgj.Count > 3)
            {
                _intRectWidth = ((ShapeAdjustment)element.rkv.amgj[0]).aygm() / 21600f * _intWidth;
                _intRectHeight = ((ShapeAdjustment)element.rkv.amgj[1]).aygm() / 21600f * _intHeight;
                _intSub = ((ShapeAdjustment)element.rkv.amgj[2]).aygm() / 21600f * _intWidth;
                _intRectSub = ((ShapeAdjustment)element.rkv.amgj[3]).aygm() / 21600f * _intHeight;
            }

            float intLeft = element.rlq();
            float intTop = element.rlr();

            // With rlp() 50, a second adjustment of 32400 reaches 75 and a fourth of 27000 reaches
            // 62.5, both past the height. With positive first and third values and a border of 2,
            // the result is (rlo() + 2) by 77.
            if (_intRectWidth > 0 && _intRectHeight > 0 && _intSub > 0 && _intRectSub > 0 && _intRectHeight > _intHeight && _intRectSub > _intHeight)
            {
                _intWidth = _intWidth + tmpBorderWidth;
                _intHeight = _intRectHeight + tmpBorderWidth;
            }
            return new RectangleF(intLeft, intTop, _intWidth, _intHeight);
        }

        internal static RectangleF InflateBoundsBy(RectangleF horzRect, float horzAng)
        {
            // Returns the axis-aligned bounds of horzRect turned by horzAng degrees about its own
            // center, or horzRect itself when the angle is 0. A 100 by 40 box at (0, 0) turned 90
            // degrees gives about (30, -30, 40, 100).
            if (horzAng == 0)
                return horzRect;

            return RotateRectAround(horzRect, horzAng, horzRect);
        }

        internal static RectangleF RotateRectAround(RectangleF centerRect, float angle, RectangleF rect)
        {
            // Turns the four corners of rect about the center of centerRect, which need not be the
            // same rectangle, and returns the bounds of the turned corners.
            PointF center = new PointF(centerRect.X + centerRect.Width / 2, centerRect.Y + centerRect.Height / 2);
            PointF[] psSrc = new PointF[]{new PointF(rect.X, rect.Y),
                new PointF(rect.Right, rect.Y),
                new PointF(rect.X, rect.Bottom),
                new PointF(rect.Right, rect.Bottom)
            };

            return RotatePointsAround(psSrc, center, angle);
        }

        internal static RectangleF RotatePointsAround(PointF[] psSrc, PointF rpc, float len)
        {
            // TransformPoints writes into the array it is given, and psPrj is the same array as
            // psSrc, so the caller's points are turned in place. len is the angle in degrees
            // passed to RotateAt.
            Matrix mat = new Matrix();
            mat.RotateAt(len, rpc);
            PointF[] psPrj = psSrc;
            mat.TransformPoints(psPrj);
            return GetPointsBounds(psPrj);
        }

        /// <summary>
        /// Gets the bounds of a block arrow polygon, rotated about the center of the rectangle.
        /// </summary>
        internal static RectangleF GetArrowPolygonBounds(RectangleF rect, ValueList adjustments, int direction, int angle)
        {
            // Adjustments are fractions of 21600. The head width is the neck's distance from the
            // left edge for directions 1 and 2 and from the right edge for 3 and 4, and the body
            // is inset from top and bottom. With one adjustment, an aygn() of 327 makes it the
            // head width and the inset uses 5047; any other aygn() makes it the inset and the head
            // uses 16136. Two adjustments set both, and none or more than two use both defaults.
            float full = 21600f;
            float bodyHeight = 1f;
            float headWidth = 1f;
            ArrayList outline = new ArrayList();

            switch (adjustments.amgj.Count)
            {
                case 1:
                    if (((ShapeAdjustment)adjustments.amgj[0]).aygn() == 327)
                    {
                        headWidth = Convert.ToSingle(((ShapeAdjustment)adjustments.amgj[0]).aygm()) / full * rect.Width;
                        bodyHeight = rect.Height - 2 * (rect.Height * (5047f / full));
                    }
                    else
                    {
                        headWidth = rect.Width * (16136f / full);
                        bodyHeight = rect.Height - 2 * (Convert.ToSingle(((ShapeAdjustment)adjustments.amgj[0]).aygm()) / full * rect.Height);
                    }
                    break;

                case 2:
                    headWidth = Convert.ToSingle(((ShapeAdjustment)adjustments.amgj[0]).aygm()) / full * rect.Width;
                    bodyHeight = rect.Height - 2 * (Convert.ToSingle(((ShapeAdjustment)adjustments.amgj[1]).aygm()) / full * rect.Height);
                    break;

                default:
                    // With the defaults on a 216 by 100 rectangle, the neck is 161.36 from the
                    // edge and the body is 100 - 2·23.37 = 53.27 tall, leaving a gap of about
                    // 23.37 above and below it.
                    bodyHeight = rect.Height - 2 * (rect.Height * (5047f / full));
                    headWidth = rect.Width * (16136f / full);
                    break;
            }

            float middle = rect.Y + rect.Height / 2;
            float gap = (rect.Height - bodyHeight) / 2;

            // Two shapes skip the direction switch. No body with the neck at the far edge gives a
            // four-point outline; no body and no head gives a triangle across the whole rectangle.
            if (bodyHeight <= 0 && headWidth == rect.Width)
            {
                outline.Add(new PointF(rect.X, middle));
                outline.Add(new PointF(rect.X + rect.Width, rect.Y));
                outline.Add(new PointF(rect.X + rect.Width, middle));
                outline.Add(new PointF(rect.X + rect.Width, rect.Y + rect.Height));
            }
            else if (bodyHeight <= 0 && headWidth <= 0)
            {
                outline.Add(new PointF(rect.X, rect.Y));
                outline.Add(new PointF(rect.X + rect.Width, middle));
                outline.Add(new PointF(rect.X, rect.Y + rect.Height));
            }
            else
            {
                // Directions 1 and 2 build a seven-point arrow pointing right, and 3 and 4 one
                // pointing left. Any other direction adds no points, and the empty outline reduces
                // to (0, 0, 1, 1) in GetPointsBounds.
                switch (direction)
                {
                    case 1:
                    case 2:
                        {
                            float neck = rect.X + headWidth;
                            outline.Add(new PointF(rect.X, rect.Y + gap));
                            outline.Add(new PointF(neck, rect.Y + gap));
                            outline.Add(new PointF(neck, rect.Y));
                            outline.Add(new PointF(rect.X + rect.Width, middle));
                            outline.Add(new PointF(neck, rect.Y + rect.Height));
                            outline.Add(new PointF(neck, rect.Y + (rect.Height - gap)));
                            outline.Add(new PointF(rect.X, rect.Y + (rect.Height - gap)));
                            break;
                        }

                    case 3:
                    case 4:
                        {
                            float neck = rect.X + (rect.Width - headWidth);
                            outline.Add(new PointF(rect.X, middle));
                            outline.Add(new PointF(neck, rect.Y));
                            outline.Add(new PointF(neck, rect.Y + gap));
                            outline.Add(new PointF(rect.X + rect.Width, rect.Y + gap));
                            outline.Add(new PointF(rect.X + rect.Width, rect.Y + (gap + bodyHeight)));
                            outline.Add(new PointF(neck, rect.Y + (rect.Height - gap)));
                            outline.Add(new PointF(neck, rect.Y + rect.Height));
                            break;
                        }
                }
            }

            PointF[] polygon = ToPointArray(outline);
            PointF center = new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
            // The outline is turned in place about the rectangle's center by angle degrees before
            // its bounds are taken.
            return RotatePointsAround(polygon, center, angle);
        }
    }
