/*
 * Gathers wjs text items that form one block of lines. It keeps the union of their etpf and etpg
 * rectangles, the running mean of their etpe heights, and whether any etpl entry differs from
 * amg.mj. It also keeps a vertical line gap. Items arrive through AddItem, either one at a time or
 * through MergeFrom from another accumulator. GetLineCount derives the number of lines from the
 * bounds height, the mean height and the gap.
 */
namespace ZenbeMex.Internal
{
    using ZenbeMex.Drawing;
    using System.Collections.Generic;
    using System.Drawing;
    using System;
    using System.Linq;

    internal sealed class TextLineAccumulator
    {
        private RectangleF lineBounds;
        private RectangleF spanBounds;
        /// <summary>
        /// Running mean over every item added so far.
        /// </summary>
        private float averageHeight;
        private bool containsSpecial;
        /// <summary>
        /// Meaningful only once gapsMeasured is true; until then it stays 0.
        /// </summary>
        private float minimumGap;
        private bool gapsMeasured;
        private readonly List<wjs> items = new List<wjs>();

        /// <summary>
        /// The first item meets empty bounds, so it never sets the gap.
        /// </summary>
        internal TextLineAccumulator(wjs item)
        {
            AddItem(item);
        }

        internal RectangleF LineBounds()
        {
            return lineBounds;
        }

        private void SetLineBounds(RectangleF value)
        {
            lineBounds = value;
        }

        internal RectangleF SpanBounds()
        {
            return spanBounds;
        }

        private void SetSpanBounds(RectangleF value)
        {
            spanBounds = value;
        }

        internal float AverageHeight()
        {
            return averageHeight;
        }

        private void SetAverageHeight(float value)
        {
            averageHeight = value;
        }

        internal bool ContainsSpecial()
        {
            return containsSpecial;
        }

        private void SetContainsSpecial(bool value)
        {
            containsSpecial = value;
        }

        internal float MinimumGap()
        {
            return minimumGap;
        }

        private void SetMinimumGap(float value)
        {
            minimumGap = value;
        }

        internal bool GapsMeasured()
        {
            return gapsMeasured;
        }

        private void SetGapsMeasured(bool value)
        {
            gapsMeasured = value;
        }

        internal IEnumerable<wjs> GetItems()
        {
            return items;
        }

        internal int GetLineCount()
        {
            if (!GapsMeasured())
            {
                return 1;
            }
            // The gap is the centre-to-centre line pitch, so the lines past the first are the
            // height less one line over the pitch; height 40, average 10 and gap 15 give 3.
            return (int)Math.Round((LineBounds().Height - AverageHeight()) / MinimumGap()) + 1;
        }

        internal void AddItem(wjs item)
        {
            // The gap is measured against the first item that lies off the line of the items
            // before it, while the bounds still hold just those items.
            if (!GapsMeasured())
            {
                // RectangleF.IsEmpty is true when the width or the height is 0 or less. Such
                // bounds are treated as holding no items, so no gap is measured against them.
                if (!LineBounds().IsEmpty)
                {
                    MeasureGap(item);
                }
            }
            // Bounds that count as empty are replaced by the item's rectangle rather than joined
            // with it.
            SetLineBounds(LineBounds().IsEmpty ? item.etpf() : RectangleF.Union(LineBounds(), item.etpf()));
            SetSpanBounds(SpanBounds().IsEmpty ? item.etpg() : RectangleF.Union(SpanBounds(), item.etpg()));
            // The count is read before the item is added. A mean of 10 over 2 items plus a height
            // of 16 gives (20 + 16) / 3 = 12.
            SetAverageHeight((AverageHeight() * items.Count + item.etpe()) / (items.Count + 1));
            // The OR keeps the flag set once any item has set it.
            SetContainsSpecial(ContainsSpecial() | item.etpl().Any(entry => entry.akfj != amg.mj));
            items.Add(item);
        }

        internal void MergeFrom(TextLineAccumulator other)
        {
            // If only the other accumulator has a gap, it is copied. If both have one, the smaller
            // is kept. If neither has one, the gap is left for AddItem to measure.
            if (!GapsMeasured() && other.GapsMeasured())
            {
                SetMinimumGap(other.MinimumGap());
                SetGapsMeasured(true);
            }
            else if (GapsMeasured() && other.GapsMeasured())
            {
                SetMinimumGap(Math.Min(MinimumGap(), other.MinimumGap()));
            }
            // Enumerates a copy, so the loop is not reading the list that AddItem appends to, even
            // when other is this accumulator. Each added item can still set the gap if none is set
            // yet.
            foreach (wjs item in other.items.ToArray())
            {
                AddItem(item);
            }
            return;
        }

        private void MeasureGap(wjs item)
        {
            PointF center = GeometryHelper2.ehzp(LineBounds());
            // The item's etph Y and the line centre Y go to ztq, with half of the item's etpe as
            // the third argument. When ztq returns false, their distance becomes the gap.
            if (!FloatComparer.ztq(center.Y, item.etph().Y, item.etpe() / 2f))
            {
                // A centre Y of 20 and an item Y of 35 give a gap of 15. Once it is set, only
                // MergeFrom can lower it.
                SetMinimumGap(Math.Abs(center.Y - item.etph().Y));
                SetGapsMeasured(true);
            }
            return;
        }
    }
}
