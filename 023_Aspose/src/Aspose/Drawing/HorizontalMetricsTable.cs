/*
 * Parses per-glyph advance widths and left side bearings from data and answers lookups by glyph
 * index, reusing the last entry for indexes past the stored count.
 */
using Aspose.GlobalCS;

namespace Aspose.Drawing
{
    internal sealed class HorizontalMetricsTable : TableBase
    {
        /// <summary>
        /// Public and writable, but lookups rely on it matching the array lengths set in the
        /// constructor.
        /// </summary>
        public int NumberOfMetrics;
        private ushort[] advanceWidths;
        private short[] leftSideBearings;

        /// <summary>
        /// Reads count pairs in order, putting the first value of each pair into the widths and the
        /// second into the bearings. A count of zero or less throws ArgumentException.
        /// </summary>
        public HorizontalMetricsTable(int count, byte[] data) : base(TableFormat.n, data)
        {
            if (count <= 0)
            {
                throw new System.ArgumentException(ResourceStrings.GetString(-1405636178));
            }
            ByteCursor2 cursor = new ByteCursor2(data);
            NumberOfMetrics = count;
            this.advanceWidths = new ushort[count];
            this.leftSideBearings = new short[count];
            for (int i = 0; i < count; i++)
            {
                this.advanceWidths[i] = cursor.kxn();
                this.leftSideBearings[i] = cursor.kxo();
            }
        }

        /// <summary>
        /// With 3 metrics, glyph 7 gets the width of glyph 2. A negative index still goes to the
        /// array and throws.
        /// </summary>
        public ushort GetAdvanceWidth(int glyphIndex)
        {
            if (glyphIndex < NumberOfMetrics)
            {
                return this.advanceWidths[glyphIndex];
            }
            return this.advanceWidths[NumberOfMetrics - 1];
        }

        public short GetLeftSideBearing(int glyphIndex)
        {
            if (glyphIndex < NumberOfMetrics)
            {
                return this.leftSideBearings[glyphIndex];
            }
            return this.leftSideBearings[NumberOfMetrics - 1];
        }
    }
}
