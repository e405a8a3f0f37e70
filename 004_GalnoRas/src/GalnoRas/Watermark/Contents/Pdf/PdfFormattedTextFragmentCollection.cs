/*
 * Orders, positions and removes PDF text segments within a fragment collection. Two segments count
 * as being on the same line when their vertical extents overlap by more than half the smaller
 * height. That test drives sorting, shifting a segment past an inserted one, and closing the gap
 * when a fragment is removed. PositionSegment places a new segment either at an existing item's
 * position or after the last item. It aligns the new segment's baseline with the previous one's
 * using a font descent factor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DraneZo.Text;
using GalnoRas.Watermark.Exceptions;
using GalnoRas.Watermark.Search;
using Color = GalnoRas.Watermark.Watermarks.Color;
using Font = GalnoRas.Watermark.Watermarks.Font;
using FontFamily = System.Drawing.FontFamily;
using FontStyle = System.Drawing.FontStyle;
using Position = DraneZo.Text.Position;

namespace GalnoRas.Watermark.Contents.Pdf
{
    /// <summary>
    /// Represents collection of fragments for PDF document.
    /// </summary>
    [ComVisible(false)]
    public partial class PdfFormattedTextFragmentCollection : FormattedTextFragmentCollection
    {
        internal static TextSegment CreateTextSegment(string text, Font font, Color color, Color backgroundColor)
        {
            // The font is looked up by family name; the color converter is called with true for
            // the foreground and false for the background.
            var textSegment = new TextSegment(text)
            {
                TextState =
                {
                    Font = FontRepository.FindFont(font.FamilyName),
                    FontSize = font.Size,
                    ForegroundColor = ColorConverter.ConvertColor(color, true),
                    BackgroundColor = ColorConverter.ConvertColor(backgroundColor, false),
                    FontStyle = font.Style,
                }
            };

            return textSegment;
        }

        internal static bool AreOnSameLine(TextSegment textSegment1, TextSegment textSegment2)
        {
            // Example: with heights 10 and 12, deltaY is 5. For segment 1 spanning Y 100–110 and
            // segment 2 spanning 104–116, the overlaps are 6 and 16, both above 5, so they share a
            // line. If segment 2 starts at 106, the first overlap is 4 and they do not.
            double deltaY = Math.Min(textSegment1.Rectangle.Height, textSegment2.Rectangle.Height) * 0.5;

            return (textSegment1.Rectangle.URY - textSegment2.Rectangle.LLY) > deltaY &&
                (textSegment2.Rectangle.URY - textSegment1.Rectangle.LLY) > deltaY;
        }

        internal static void ShiftSegmentAfter(TextSegment current, TextSegment next)
        {
            if (AreOnSameLine(current, next))
            {
                // Allows one unit of tolerance: with current LLX 99.5 and next LLX 100 the
                // difference is -0.5, so current moves right by next's width.
                if (current.Rectangle.LLX - next.Rectangle.LLX >= -1)
                {
                    current.Position = new Position(
                        current.Position.XIndent + next.Rectangle.Width,
                        current.Position.YIndent);
                }
            }
        }

        internal override void OnItemRemoving(FormattedTextFragment item)
        {
            FormattedTextFragment previousFragment = null;
            PdfFormattedTextFragment reference = (PdfFormattedTextFragment)item;

            // Every other item on the removed item's line that starts to its right moves left by
            // the removed segment's width. The removed item itself is skipped by reference.
            foreach (FormattedTextFragment element in GetItems())
            {
                previousFragment = element;
                if (previousFragment == reference)
                {
                    continue;
                }

                PdfFormattedTextFragment prevFragment = (PdfFormattedTextFragment)previousFragment;

                if (AreOnSameLine(prevFragment.GetTextSegment(), reference.GetTextSegment()) && prevFragment.GetTextSegment().Position.XIndent > reference.GetTextSegment().Position.XIndent)
                {
                    prevFragment.GetTextSegment().Position = new Position(
                        prevFragment.GetTextSegment().Position.XIndent - reference.GetTextSegment().Rectangle.Width,
                        prevFragment.GetTextSegment().Position.YIndent);
                }
            }

            // The segment stays in the PDF with empty text.
            reference.GetTextSegment().Text = string.Empty;
        }

        internal void AddSegments(TextFragment fragment)
        {
            foreach (TextSegment currentSegment in fragment.Segments)
            {
                // Segments with null or empty text are not wrapped; every wrapper made here refers
                // to the same parent fragment.
                if (string.IsNullOrEmpty(currentSegment.Text))
                {
                    continue;
                }

                GetItems().Add(new PdfFormattedTextFragment(fragment, currentSegment));
            }
        }

        internal void PositionSegment(int index, TextSegment segment, Watermarks.Font font)
        {
            TextSegment prevSegment;
            double xPosition;
            // An index inside the list takes that item's X indent, placing the new segment where
            // the item starts. Any other index places it at the last item's right edge, which
            // needs at least one item.
            if (index < GetItems().Count)
            {
                prevSegment = ((PdfFormattedTextFragment)GetItems()[index]).GetTextSegment();
                xPosition = prevSegment.Position.XIndent;
            }
            else
            {
                prevSegment = ((PdfFormattedTextFragment)GetItems()[GetItems().Count - 1]).GetTextSegment();
                xPosition = prevSegment.Rectangle.URX;
            }

            double yPosition = prevSegment.Position.YIndent;
            double yBaselinePosition = prevSegment.BaselinePosition.YIndent;
            double factor;
            factor = GetFontFactor(font);
            if (factor > 0)
            {
                // Example: previous Y 100, baseline 103 and factor 2.4 give Y 100.6 and baseline
                // 103, so the baseline matches the previous segment. With a factor of 0 or no
                // positive gap, the previous Y values are copied.
                double lineY = prevSegment.BaselinePosition.YIndent - prevSegment.Position.YIndent;
                if (lineY > 0)
                {
                    yPosition = prevSegment.Position.YIndent + lineY - factor;
                    yBaselinePosition = yPosition + factor;
                }
            }

            segment.Position = new Position(xPosition, yPosition);
            segment.BaselinePosition = new Position(xPosition, yBaselinePosition);
        }

        internal void SortFragments()
        {
            // Puts same-line fragments in left-edge order and separate lines in vertical order, as
            // decided by PositionComparer.
            GetItems().Sort(new PositionComparer());
        }

        private static double GetFontFactor(Watermarks.Font font)
        {
            try
            {
                // By the calls made, emHeight holds the cell descent and cellDescent holds the em
                // height, so the result is size times descent divided by em height.
                using (FontFamily family = new FontFamily(font.FamilyName))
                {
                    // Masking with 3 keeps only the Bold and Italic bits of
                    // System.Drawing.FontStyle.
                    FontStyle fontStyle = (FontStyle)((int)font.Style & 3);
                    int emHeight = family.GetCellDescent(fontStyle);
                    int cellDescent = family.GetEmHeight(fontStyle);
                    return font.Size * emHeight / cellDescent;
                }
            }
            catch (ArgumentException)
            {
                // cannot get font height for this type of fonts
                return 0;
            }
        }

        internal sealed partial class PositionComparer : IComparer<FormattedTextFragment>
        {
            /// <summary>
            /// Null items throw. Same-line segments are compared by left edge in argument order,
            /// and other segments by bottom edge with the arguments swapped, which reverses the
            /// vertical order.
            /// </summary>
            public int Compare(FormattedTextFragment itemLeft, FormattedTextFragment itemRight)
            {
                if (itemLeft == null || itemRight == null)
                {
                    throw new UnexpectedDocumentStructureException();
                }

                TextSegment textSegment1 = ((PdfFormattedTextFragment)itemLeft).GetTextSegment();
                TextSegment textSegment2 = ((PdfFormattedTextFragment)itemRight).GetTextSegment();
                return AreOnSameLine(textSegment1, textSegment2) ? CompareFormattedTextFragments(textSegment1.Rectangle.LLX, textSegment2.Rectangle.LLX) : 
                CompareFormattedTextFragments(textSegment2.Rectangle.LLY, textSegment1.Rectangle.LLY);
            }
        }
    }
}
