/*
 * Chooses one in-place resampler for each component of the current scan, based on how that
 * component's sampling factors compare with the frame's Hmax and Vmax. The choice is made once, in
 * the constructor, and GetResampler later looks it up by component Id. Each resampler works on a
 * flat list of shorts. Position (x, y) sits at y times the block size plus x, so the right
 * neighbour is at +1 and the one below is at +block size. The averaging resamplers write results
 * only into some of the cells they read.
 */
using System.Collections.Generic;

using SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// Provides the components upsampling functionality.
/// </summary>
internal sealed class JpegComponentResamplers
{
    private readonly Dictionary<int, BlockProcessor> upsampleFactorDictionary;

    public JpegComponentResamplers(EncoderState jpegFrame)
    {
        this.upsampleFactorDictionary = new Dictionary<int, BlockProcessor>();
        // Only the scan header at index ausp is used, so only components that appear in that scan
        // get a resampler.
        var scanHeader = jpegFrame.GetItems()[jpegFrame.ausp];

        for (var i = 0; i < scanHeader.Components.Length; i++)
        {
            var componentIndex = scanHeader.Components[i];
            // Components holds indexes into ComponentInfos, but the dictionary is keyed by
            // component.Id. GetResampler must therefore be called with the Id, not the index. A
            // duplicate Id replaces the earlier entry.
            var component = jpegFrame.GetColorMap().ComponentInfos[componentIndex];

            // A component that already has both maximum factors needs no change. For example, with
            // Hmax 2 and Vmax 2, a component sampled 2x2 gets the no-op resampler.
            if (component.HorizontalSamplingFactor == jpegFrame.GetColorMap().Hmax)
            {
                if (component.VerticalSamplingFactor == jpegFrame.GetColorMap().Vmax)
                {
                    this.upsampleFactorDictionary[component.Id] = new NoOpResampler();
                    continue;
                }
            }

            // The branches test half-resolution cases in order. With both maxima at 2, factors 1x2
            // pick the horizontal pair, 2x1 pick the vertical pair, and 1x1 fall through to the
            // 2x2 average.
            if (component.HorizontalSamplingFactor * 2 == jpegFrame.GetColorMap().Hmax && component.VerticalSamplingFactor == jpegFrame.GetColorMap().Vmax)
            {
                this.upsampleFactorDictionary[component.Id] = new HorizontalPairResampler(jpegFrame);
            }
            else if (component.HorizontalSamplingFactor == jpegFrame.GetColorMap().Hmax && component.VerticalSamplingFactor * 2 == jpegFrame.GetColorMap().Vmax)
            {
                this.upsampleFactorDictionary[component.Id] = new VerticalPairResampler(jpegFrame);
            }
            else if (component.HorizontalSamplingFactor * 2 == jpegFrame.GetColorMap().Hmax && component.VerticalSamplingFactor * 2 == jpegFrame.GetColorMap().Vmax)
            {
                this.upsampleFactorDictionary[component.Id] = new Average2x2Resampler(jpegFrame);
            }
            else
            {
                // Any other ratio, such as factor 1 against a maximum of 3 or 4, throws from the
                // constructor, so no half-built resampler set is returned.
                throw new JpegException("Sampling factor isn't supported.", new System.NotSupportedException("Only sampling factor 1 is supported"));
            }
        }
    }

    /// <summary>
    /// Gets the resampler for the specified component.
    /// </summary>
    /// <param name="componentId">Component index.</param>
    /// <returns>The resampler of the component.</returns>
    public BlockProcessor GetResampler(int componentId)
    {
        // The Dictionary indexer throws KeyNotFoundException for an Id that was not part of the
        // scan.
        var upsampleStrategy = this.upsampleFactorDictionary[componentId];
        return upsampleStrategy;
    }

    /// <summary>
    /// Compute the output when the vertical and horizontal sampling factors are both 2.
    /// </summary>
    internal sealed class Average2x2Resampler : BlockProcessor
    {
        private readonly EncoderState jpegFrame;

        public Average2x2Resampler(EncoderState jpegFrame)
        {
            this.jpegFrame = jpegFrame;
        }

        public void Resample(IList<short> componentDataUnit, int x, int y)
        {
            var bx = this.jpegFrame.GetBlockSize();
            // Example: block size 8, x 2, y 3 gives cells 26, 27, 34 and 35. x must stay below the
            // block size minus 1, and y must leave a row below, or the neighbour reads go out of
            // range.
            var startPosition = (y * bx) + x;
            var startPositionNeighbor = startPosition + 1;
            var bottomPosition = startPosition + bx;
            var bottomPositionNeighbor = bottomPosition + 1;
            // The four shorts are summed as int, so the sum cannot overflow before the shift. The
            // >> 2 is an arithmetic shift that rounds toward negative infinity: a sum of -1 gives
            // -1. Only the top-left cell is written; the other three keep their values.
            componentDataUnit[startPosition] = (short)((componentDataUnit[startPosition] + componentDataUnit[startPositionNeighbor] + componentDataUnit[bottomPosition] + componentDataUnit[bottomPositionNeighbor]) >> 2);
        }
    }

    /// <summary>
    /// Compute the output when the vertical factor is 2 and the horizontal is 1.
    /// </summary>
    internal sealed class VerticalPairResampler : BlockProcessor
    {
        private readonly EncoderState jpegFrame;

        public VerticalPairResampler(EncoderState jpegFrame)
        {
            this.jpegFrame = jpegFrame;
        }

        public void Resample(IList<short> componentDataUnit, int x, int y)
        {
            var bx = this.jpegFrame.GetBlockSize();
            var startPosition = (y * bx) + x;
            var startPositionNeighbor = startPosition + 1;
            var bottomPosition = startPosition + bx;
            var bottomPositionNeighbor = bottomPosition + 1;
            // Each of the two columns is averaged with the cell below it, and the result goes into
            // the top row. The bottom row is left unchanged.
            componentDataUnit[startPosition] = (short)((componentDataUnit[startPosition] + componentDataUnit[bottomPosition]) >> 1);
            componentDataUnit[startPositionNeighbor] = (short)((componentDataUnit[startPositionNeighbor] + componentDataUnit[bottomPositionNeighbor]) >> 1);
        }
    }

    /// <summary>
    /// Compute the output when the vertical and horizontal sampling factors are both 1.
    /// The same data.
    /// </summary>
    internal sealed class NoOpResampler : BlockProcessor
    {
        public void Resample(IList<short> componentDataUnit, int x, int y)
        {
            // Full-resolution data is already correct, so the block is left as it is.
            return;
        }
    }

    /// <summary>
    /// Compute the output when the vertical factors is 1 and the horizontal sampling factors is 2.
    /// </summary>
    internal sealed class HorizontalPairResampler : BlockProcessor
    {
        private readonly EncoderState jpegFrame;

        public HorizontalPairResampler(EncoderState jpegFrame)
        {
            this.jpegFrame = jpegFrame;
        }

        public void Resample(IList<short> componentDataUnit, int x, int y)
        {
            var bx = this.jpegFrame.GetBlockSize();
            var startPosition = (y * bx) + x;
            var startPositionNeighbor = startPosition + 1;
            var bottomPosition = startPosition + bx;
            // Each of the two rows is averaged with its right neighbour, and the result goes into
            // the left cell. The right cells are left unchanged.
            componentDataUnit[startPosition] = (short)((componentDataUnit[startPosition] + componentDataUnit[startPositionNeighbor]) >> 1);
            componentDataUnit[bottomPosition] = (short)((componentDataUnit[bottomPosition] + componentDataUnit[bottomPosition + 1]) >> 1);
        }
    }
}
