/*
 * Chooses, for every component id in the decoder's pixel data, a filter that expands that
 * component's samples to full resolution, by comparing its sampling pair with the header's maximum
 * horizontal and vertical sampling. A component at full sampling gets a filter that leaves data
 * alone, half horizontal gets width doubling, half vertical gets height doubling, half both gets a
 * 2x2 repeat, and any other ratio throws. Every filter works on a row-major short buffer whose
 * stride is the value computed from the width and the maximum horizontal sampling, writing the 2x2
 * cell whose top-left is index * stride + x.
 */
using System;
using System.Collections.Generic;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;

internal sealed class PixelFilterMap
{
    private readonly Dictionary<int, IShortBuffer> filters;

    public PixelFilterMap(DecoderState2 hud)
    {
        filters = new Dictionary<int, IShortBuffer>();
        // Computed once and shared as the row stride by every resampling filter.
        int verticalAlignFactor = IntMath2.RoundUpToMultiple(
            hud.GetHeader().GetWidth(),
            hud.GetHeader().GetMaxHorizontalSampling()
        );

        for (int i = 0; i < hud.GetPixelData().ComponentIds.Length; i++)
        {
            int ci = hud.GetPixelData().ComponentIds[i];
            PngHeader3 mcu = null;
            // Takes the first header component whose GetBitDepth equals the id; no match throws.
            for (int j = 0; j < hud.GetHeader().GetComponents().Length; j++)
            {
                if (hud.GetHeader().GetComponents()[j].GetBitDepth() == ci)
                {
                    mcu = hud.GetHeader().GetComponents()[j];
                    break;
                }
            }

            if (mcu == null)
            {
                throw new FrameworkException(string.Empty, new ImageLoadException(ResourceStrings2.GetString(-923677280)));
            }

            // With maximum sampling 2 by 2, a 1-by-1 component matches the last branch, and a
            // 1-by-2 component (GetPairHigh 1, GetPairLow 2) gets DoubleWidthFilter.
            if (mcu.GetPairHigh() == hud.GetHeader().GetMaxHorizontalSampling() && mcu.GetPairLow() == hud.GetHeader().GetMaxVerticalSampling())
            {
                // Repeated ids overwrite the earlier filter.
                filters[ci] = new CopyFilter();
            }
            else if (mcu.GetPairHigh() * 2 == hud.GetHeader().GetMaxHorizontalSampling() && mcu.GetPairLow() == hud.GetHeader().GetMaxVerticalSampling())
            {
                filters[ci] = new DoubleWidthFilter(verticalAlignFactor);
            }
            else if (mcu.GetPairHigh() == hud.GetHeader().GetMaxHorizontalSampling() && mcu.GetPairLow() * 2 == hud.GetHeader().GetMaxVerticalSampling())
            {
                filters[ci] = new DoubleHeightFilter(verticalAlignFactor);
            }
            else if (mcu.GetPairHigh() * 2 == hud.GetHeader().GetMaxHorizontalSampling() && mcu.GetPairLow() * 2 == hud.GetHeader().GetMaxVerticalSampling())
            {
                filters[ci] = new DoubleSizeFilter(verticalAlignFactor);
            }
            else
            {
                throw new JpegException(ResourceStrings2.GetString(-923673945), new NotSupportedException(ResourceStrings2.GetString(-923673927)));
            }
        }
    }

    public IShortBuffer GetFilter(int ci)
    {
        // An id not seen in the constructor throws KeyNotFoundException.
        return filters[ci];
    }

    internal sealed class DoubleWidthFilter : IShortBuffer
    {
        private readonly int stride;

        public DoubleWidthFilter(int stride)
        {
            this.stride = stride;
        }

        public void Fill(IList<short> imageData, int x, int index)
        {
            // With stride 14, index 3 and x 4, idx is 46; it copies 46 into 47 and 60 into 61,
            // repeating each row's left sample to its right.
            int idx = index * stride + x;
            int y0 = idx + 1;
            int y1 = idx + stride;
            int y2 = y1 + 1;
            imageData[y0] = imageData[idx];
            imageData[y2] = imageData[y1];
        }
    }

    internal sealed class CopyFilter : IShortBuffer
    {
        /// <summary>
        /// The component is already at full resolution, so the buffer is left as it is.
        /// </summary>
        public void Fill(IList<short> imageData, int x, int index)
        {
        }
    }

    internal sealed class DoubleHeightFilter : IShortBuffer
    {
        private readonly int stride;

        public DoubleHeightFilter(int stride)
        {
            this.stride = stride;
        }

        public void Fill(IList<short> imageData, int x, int index)
        {
            // Copies the top row of the cell into the row below: idx into idx + stride and idx + 1
            // into the one after.
            int idx = index * stride + x;
            int y0 = idx + 1;
            int y1 = idx + stride;
            int y2 = y1 + 1;
            imageData[y1] = imageData[idx];
            imageData[y2] = imageData[y0];
        }
    }

    internal sealed class DoubleSizeFilter : IShortBuffer
    {
        private readonly int stride;

        public DoubleSizeFilter(int stride)
        {
            this.stride = stride;
        }

        public void Fill(IList<short> imageData, int x, int index)
        {
            // Copies the top-left sample into the other three positions of the cell.
            int idx = index * stride + x;
            int y0 = idx + 1;
            int y1 = idx + stride;
            int y2 = y1 + 1;
            imageData[y0] = imageData[idx];
            imageData[y1] = imageData[idx];
            imageData[y2] = imageData[idx];
        }
    }
}
