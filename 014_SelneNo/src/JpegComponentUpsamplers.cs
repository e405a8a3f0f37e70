/*
 * Chooses, for each component in a JPEG scan, an upsampler from how its sampling factors compare
 * with the frame's maximums Hmax and Vmax, and stores it by component ID. All upsamplers share one
 * row stride, derived from the frame width and Hmax. Each upsampler copies samples inside a flat
 * buffer indexed as row * width + column. GetUpsampler then returns the stored upsampler for a
 * component.
 */
using System;
using System.Collections.Generic;

using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;

internal sealed class JpegComponentUpsamplers
{
    private readonly Dictionary<int, IResamplingFactors> resamplingsPool;

    public JpegComponentUpsamplers(JpegDecodeState image)
    {
        resamplingsPool = new Dictionary<int, IResamplingFactors>();

        int totalWidth = IntMath.RoundUpToMultiple(image.JpegFrame.X, image.JpegFrame.Hmax);
        
        for (int compIndex = 0; compIndex < image.JpegScan.Components.Length; compIndex++)
        {
            int compId = image.JpegScan.Components[compIndex];

            ComponentInfo compInfo = null;
            // Linear search over the frame's components; when IDs repeat, the first match wins.
            for (int compInfoIndex = 0; compInfoIndex < image.JpegFrame.ComponentInfos.Length; compInfoIndex++)
            {
                if (image.JpegFrame.ComponentInfos[compInfoIndex].Id == compId)
                {
                    compInfo = image.JpegFrame.ComponentInfos[compInfoIndex];
                    break;
                }
            }

            if (compInfo == null)
            {
                throw new FrameworkException(string.Empty, new ImageLoadException("Unknown component id."));
            }

            // Only ratios of 1 or 2 per axis are handled. With Hmax = 2 and Vmax = 2, a component
            // with H = 1 and V = 1 gets FullUpsampler, H = 1 and V = 2 gets HorizontalUpsampler,
            // and H = 2 and V = 1 gets VerticalUpsampler. A ratio such as Hmax 4 to H 1 throws
            // JpegException.
            if (compInfo.HorizontalSamplingFactor == image.JpegFrame.Hmax && compInfo.VerticalSamplingFactor == image.JpegFrame.Vmax)
                resamplingsPool[compId] = new NoUpsampler();
            else if (compInfo.HorizontalSamplingFactor * 2 == image.JpegFrame.Hmax && compInfo.VerticalSamplingFactor == image.JpegFrame.Vmax)
                resamplingsPool[compId] = new HorizontalUpsampler(totalWidth);
            else if (compInfo.HorizontalSamplingFactor == image.JpegFrame.Hmax && compInfo.VerticalSamplingFactor * 2 == image.JpegFrame.Vmax)
                resamplingsPool[compId] = new VerticalUpsampler(totalWidth);
            else if (compInfo.HorizontalSamplingFactor * 2 == image.JpegFrame.Hmax && compInfo.VerticalSamplingFactor * 2 == image.JpegFrame.Vmax)
                resamplingsPool[compId] = new FullUpsampler(totalWidth);
            else
            {
                throw new JpegException("Unsupported resampling factor.", new NotSupportedException("Unsupported resampling factor."));
            }
        }
    }

    public IResamplingFactors GetUpsampler(int componentId)
    {
        // An ID that was not in the scan components throws KeyNotFoundException from the
        // dictionary indexer.
        return resamplingsPool[componentId];
    }

    // x2y1
    internal sealed class HorizontalUpsampler : IResamplingFactors
    {
        private readonly int width;

        public HorizontalUpsampler(int width)
        {
            this.width = width;
        }

        /// <summary>
        /// Copies the sample at (row, column) to its right neighbour, and does the same one row
        /// down. With width 8, column 2 and row 0, buffer[3] takes buffer[2] and buffer[11] takes
        /// buffer[10]. The caller must keep column + 1 and the next row inside the buffer.
        /// </summary>
        public void Upsample(IList<short> buffer, int column, int row)
        {
            int rowWidth = row * width + column;
            int bufferIndex = rowWidth + 1;

            int resRowWidth = rowWidth + width;
            int resBufferIndex = resRowWidth + 1;

            buffer[bufferIndex] = buffer[rowWidth];
            buffer[resBufferIndex] = buffer[resRowWidth];
        }
    }

    // x1y2
    internal sealed class VerticalUpsampler : IResamplingFactors
    {
        private readonly int width;

        public VerticalUpsampler(int width)
        {
            this.width = width;
        }

        /// <summary>
        /// Copies the pair at (row, column) and (row, column + 1) into the next row. With width 8,
        /// column 2 and row 0, buffer[10] takes buffer[2] and buffer[11] takes buffer[3].
        /// </summary>
        public void Upsample(IList<short> buffer, int column, int row)
        {
            int rowWidth = row * width + column;
            int nextIndex = rowWidth + 1;
            int bufferIndex = rowWidth + width;
            int bufferIndex1 = bufferIndex + 1;

            buffer[bufferIndex] = buffer[rowWidth];
            buffer[bufferIndex1] = buffer[nextIndex];
        }
    }

    // x1y1 def condition
    internal sealed class NoUpsampler : IResamplingFactors
    {
        /// <summary>
        /// Components already at full resolution need no copying, so the buffer is left as it is.
        /// </summary>
        public void Upsample(IList<short> buffer, int column, int row)
        {
            // Do nothing
        }
    }

    // x2y2
    internal sealed class FullUpsampler : IResamplingFactors
    {
        private readonly int width;

        public FullUpsampler(int width)
        {
            this.width = width;
        }

        /// <summary>
        /// Fills a 2x2 block from its top-left sample. With width 8, column 2 and row 0, buffer[3],
        /// buffer[10] and buffer[11] all take buffer[2].
        /// </summary>
        public void Upsample(IList<short> buffer, int column, int row)
        {

            int rowWidth = row * width + column;
            int bufferIndex = rowWidth + 1;

            int bufferRowWidth = rowWidth + width;
            int bufferRowWidthIndex = bufferRowWidth + 1; 

            buffer[bufferIndex] = buffer[rowWidth];
            buffer[bufferRowWidth] = buffer[rowWidth];
            buffer[bufferRowWidthIndex] = buffer[rowWidth];
        }
    }
}
