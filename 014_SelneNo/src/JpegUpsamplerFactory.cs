/*
 * Picks, for each component of the current JPEG scan, an IShortReader that merges samples of a 2×2
 * block according to how the component's sampling factors compare with the frame maximums, and
 * serves the readers by color index. The readers treat the span as a grid whose row width comes
 * from GetMaxComponents. Each one touches the cell at (column, row), its right neighbor, the cell
 * below and the cell below-right, so all four must lie inside the span.
 */
using System;
using System.Collections.Generic;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class JpegUpsamplerFactory
{
    private readonly Dictionary<int, IShortReader> upsamplers;

    /// <summary>
    /// The high nibble is matched against the maximum horizontal factor and the low nibble against
    /// the vertical one. In 4:2:0 with maxima 2/2, luma (2,2) gets NoUpsampler and chroma (1,1)
    /// gets BothAxesHalfUpsampler.
    /// </summary>
    public JpegUpsamplerFactory(JpegScanState2 header)
    {
        this.upsamplers = new Dictionary<int, IShortReader>();
        JpegScanHeader scan = header.GetScans()[header.currentScanIndex];
        for (int i = 0; i < scan.componentIds.Length; i++)
        {
            int componentId = scan.componentIds[i];
            NibbleRecord component = header.GetQuantizationTable().GetComponents()[componentId];
            if (component.NibblesHigh() == header.GetQuantizationTable().GetMaxHorizontalSampling() && component.NibblesLow() == header.GetQuantizationTable().GetMaxVerticalSampling())
            {
                // Readers are keyed by ColorIndex, not by the scan's component id, and a repeated
                // key replaces the earlier reader.
                this.upsamplers[component.ColorIndex()] = new JpegUpsamplerFactory.NoUpsampler();
            }
            else if (component.NibblesHigh() * 2 == header.GetQuantizationTable().GetMaxHorizontalSampling() && component.NibblesLow() == header.GetQuantizationTable().GetMaxVerticalSampling())
            {
                this.upsamplers[component.ColorIndex()] = new JpegUpsamplerFactory.HorizontalHalfUpsampler(header);
            }
            else if (component.NibblesHigh() == header.GetQuantizationTable().GetMaxHorizontalSampling() && component.NibblesLow() * 2 == header.GetQuantizationTable().GetMaxVerticalSampling())
            {
                this.upsamplers[component.ColorIndex()] = new JpegUpsamplerFactory.VerticalHalfUpsampler(header);
            }
            else if (component.NibblesHigh() * 2 == header.GetQuantizationTable().GetMaxHorizontalSampling() && component.NibblesLow() * 2 == header.GetQuantizationTable().GetMaxVerticalSampling())
            {
                this.upsamplers[component.ColorIndex()] = new JpegUpsamplerFactory.BothAxesHalfUpsampler(header);
            }
            else
            {
                // Any other ratio, such as a factor of 1 against a maximum of 4, is rejected.
                throw new JpegException(StringTable.GetString(1522707620), new NotSupportedException(StringTable.GetString(1522707610)));
            }
        }
    }

    public IShortReader GetDecoder(int componentId)
    {
        // A key the constructor did not fill makes the dictionary throw KeyNotFoundException.
        return this.upsamplers[componentId];
    }

    internal sealed class HorizontalHalfUpsampler : IShortReader
    {
        private JpegScanState2 state;

        public HorizontalHalfUpsampler(JpegScanState2 state)
        {
            this.state = state;
        }

        public void Read(IList<short> span, int column, int row)
        {
            int width = this.state.GetMaxComponents();
            int index = row * width + column;
            int right = index + 1;
            int below = index + width;
            int belowRight = below + 1;
            // Pairs are averaged into the left cell of this row and of the row below. The
            // arithmetic shift rounds down: 10 and 13 give 23 >> 1 = 11, and -3 and -4 give -4.
            span[index] = (short)(span[index] + span[right] >> 1);
            span[below] = (short)(span[below] + span[belowRight] >> 1);
        }
    }

    internal sealed class NoUpsampler : IShortReader
    {
        public NoUpsampler()
        {
        }

        public void Read(IList<short> span, int column, int row)
        {
        }
    }

    internal sealed class VerticalHalfUpsampler : IShortReader
    {
        private JpegScanState2 state;

        public VerticalHalfUpsampler(JpegScanState2 state)
        {
            this.state = state;
        }

        public void Read(IList<short> span, int column, int row)
        {
            int width = this.state.GetMaxComponents();
            int index = row * width + column;
            int right = index + 1;
            int below = index + width;
            int belowRight = below + 1;
            // The left and right columns each take the mean of themselves and the cell below.
            span[index] = (short)(span[index] + span[below] >> 1);
            span[right] = (short)(span[right] + span[belowRight] >> 1);
        }
    }

    internal sealed class BothAxesHalfUpsampler : IShortReader
    {
        private JpegScanState2 state;

        public BothAxesHalfUpsampler(JpegScanState2 state)
        {
            this.state = state;
        }

        public void Read(IList<short> span, int column, int row)
        {
            int width = this.state.GetMaxComponents();
            int index = row * width + column;
            int right = index + 1;
            int below = index + width;
            int belowRight = below + 1;
            // Only the top-left cell receives the mean of all four; 1, 2, 3 and 4 give 10 >> 2 =
            // 2.
            span[index] = (short)(span[index] + span[right] + span[below] + span[belowRight] >> 2);
        }
    }
}
