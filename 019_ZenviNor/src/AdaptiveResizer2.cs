/*
 * Resizes a pixel array by choosing one of two resamplers from the target-to-source scale and
 * handing the work to it. The source width splits the flat pixel array into rows and columns,
 * which gives a scale factor for each axis.
 */
using System;
using ZenviNor.CadExceptions;

    internal sealed class AdaptiveResizer2 : ResamplerBase3
    {
        public int[] Filter(int[] pixels, int width, int newWidth, int newHeight)
        {
            if (pixels == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923332136));
            }

            if (width == 0 && pixels.Length != 0)
            {
                throw new ImageException(ResourceStrings2.GetString(-923332179));
            }

            PlaneSplitter plane = new PlaneSplitter(pixels, width);
            double scaleX = (double)newWidth / plane.ColumnCount();
            double scaleY = (double)newHeight / plane.RowCount();

            ResamplerBase3 resampler;
            // An enlargement below three times on either axis uses Lanczos3, and anything else
            // uses Wbrf. For example, going from 100 to 250 columns gives 2.5, so Lanczos3 is
            // used.
            if (scaleX < 3d || scaleY < 3d)
            {
                resampler = new ImageResamplerFactory().CreateResampler(ResamplingFilter2.Lanczos3);
            }
            else
            {
                resampler = new ImageResamplerFactory().CreateResampler(ResamplingFilter2.Wbrf);
            }

            if (resampler == null)
            {
                return null;
            }

            return resampler.Filter(pixels, width, newWidth, newHeight);
        }
    }
