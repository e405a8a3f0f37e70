/*
 * Holds an item's positions and labels as KeySet2<int> sets, its counts and values arrays and a
 * bounding Rectangle, each behind a plain get/set pair; Duplicate builds a copy.
 */
using System.Drawing;

namespace SelneNo
{
    internal class ItemGeometry
    {
        internal KeySet2<int> GetPositions() { return this.positions; }

        internal void SetPositions(KeySet2<int> values) { this.positions = values; }

        internal KeySet2<int> GetLabels() { return this.labels; }

        internal void SetLabels(KeySet2<int> values) { this.labels = values; }

        internal int[] GetCounts() { return this.counts; }

        internal void SetCounts(int[] values) { this.counts = values; }

        internal int[] GetValues() { return this.values; }

        internal void SetValues(int[] values) { this.values = values; }

        internal Rectangle GetBounds() { return this.bounds; }

        internal void SetBounds(Rectangle value) { this.bounds = value; }

        private KeySet2<int> positions;

        private KeySet2<int> labels;

        private int[] counts;

        private int[] values;

        private Rectangle bounds;

        /// <summary>
        /// Creates a copy of the current <see cref="ItemGeometry" />.
        /// </summary>
        /// <returns>A copy of the current <see cref="ItemGeometry" />.</returns>
        internal ItemGeometry Duplicate()
        {
            // The copy shares the same values and counts arrays with the source, so element
            // changes show in both; the Rectangle is a struct and is copied.
            ItemGeometry backgroundResult = new ItemGeometry();
            backgroundResult.SetValues(GetValues());
            // Labels are rebuilt from values, and positions from counts, rather than taken from
            // the stored sets.
            backgroundResult.SetLabels(new KeySet2<int>(GetValues()));
            backgroundResult.SetCounts(GetCounts());
            backgroundResult.SetPositions(new KeySet2<int>(GetCounts()));
            backgroundResult.SetBounds(GetBounds());
            
            return backgroundResult;
        }
    }
}
