/*
 * Turns ARGB32 source pixels into output rows using a weight table built for the destination size.
 * A call that covers the whole source at the origin runs one buffered kernel over the given
 * pixels. Any other call feeds rows into a kernel kept between calls. That kernel tries an
 * in-memory buffer first and falls back to a stream-backed one on OutOfMemoryException. Every
 * Process call ends by calling Complete on the output loader.
 */
using System;
using Aspose.PSD;

internal sealed partial class CubicResamplingLoader : PixelLoaderBase2, IPartialArgb32PixelLoader2
{
    private readonly int sourceWidth;
    private readonly int sourceHeight;
    private readonly double[,] weights;
    private RowKernelBase rowKernel;

    public CubicResamplingLoader(int srcWidth, int srcHeight, int destWidth, int destHeight, IPartialArgb32PixelLoader pixelLoader, Cache cache) : base(srcWidth, srcHeight, destWidth, destHeight, pixelLoader, cache)
    {
        sourceWidth = srcWidth;
        sourceHeight = srcHeight;
        weights = BuildWeights(GetDestinationWidth(), GetDestinationHeight());
    }

    public override void Process(Rectangle sourceRectangle, int[] pixels, Point sourceTopLeft, Point destinationTopLeft)
    {
        if (sourceRectangle.Width == sourceWidth && sourceRectangle.Height == sourceHeight && sourceRectangle.Left == 0 && sourceRectangle.Top == 0)
        {
            BufferedRowKernel kernel = new BufferedRowKernel(sourceWidth, sourceHeight, weights);
            kernel.SetPixels(pixels);
            for (int row = 0; row < sourceRectangle.Height; row++)
            {
                ProcessOutputRow(kernel, row);
            }
        }
        else
        {
            // The kernel is created on the first partial call and then reused, so rows fed in
            // earlier calls remain available for later output rows.
            if (rowKernel == null)
            {
                int bufferSize = 7 * sourceWidth;
                rowKernel = new BufferedRowKernel(sourceWidth, sourceHeight, weights);
                bool prepared = false;
                try
                {
                    rowKernel.Prepare(bufferSize);
                    prepared = true;
                }
                catch (OutOfMemoryException)
                {
                }

                // Only an OutOfMemoryException from the buffered Prepare triggers this fallback.
                // Failures in the stream kernel's Prepare propagate.
                if (!prepared)
                {
                    rowKernel = new StreamRowKernel(sourceWidth, sourceHeight, weights);
                    rowKernel.Prepare(bufferSize);
                }
            }

            for (int row = 0; row < sourceRectangle.Height; row++)
            {
                rowKernel.ProcessRow(pixels, row * sourceRectangle.Width, sourceRectangle.Width, sourceRectangle.Top + row);
                // Output rows are requested only when the rectangle's right edge lies on the
                // image's right edge (or at 0). A row therefore produces output only once its
                // rightmost segment has arrived.
                if (sourceRectangle.Right % sourceWidth == 0)
                {
                    if (sourceRectangle.Bottom == sourceHeight && row == sourceRectangle.Height - 1)
                    {
                        // Output lags input by three rows, and the lag is flushed at the last
                        // image row. For example, with source height 10 and a rectangle over rows
                        // 8 and 9, row 8 requests output row 5 and row 9 requests rows 6, 7, 8 and
                        // 9.
                        for (int offset = 0; offset <= 3; offset++)
                        {
                            ProcessOutputRow(rowKernel, sourceRectangle.Top + row + offset - 3);
                        }
                    }
                    else
                    {
                        // For the first three image rows this index is negative, so row 0 gives
                        // -3.
                        ProcessOutputRow(rowKernel, sourceRectangle.Top + row - 3);
                    }
                }
            }
        }

        GetOutputLoader().Complete();
    }

    protected override void ReleaseManagedResources()
    {
        // The rowKernel field is set only after a partial Process call, hence the null check.
        if (rowKernel != null)
        {
            rowKernel.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Holds the weight table and source dimensions shared by the buffered kernel and the
    /// stream-backed kernel.
    /// </summary>
    private abstract class RowKernelBase : DisposableObject
    {
        protected readonly double[,] kernel;
        protected readonly int width;
        protected readonly int height;

        protected RowKernelBase(int width, int height, double[,] kernel)
        {
            this.kernel = kernel;
            this.width = width;
            this.height = height;
        }

        public abstract void Prepare(int bufferSize);

        public abstract void ProcessRow(int[] pixels, int offset, int count, int row);

        public abstract int SampleAt(int x, int y);

        public abstract void Accumulate(RowCursor cursor);

        public abstract void Flush(RowCursor cursor);
    }

    private sealed class RowCursor
    {
        private int row;
        private int column;
    }

    private sealed partial class StreamRowKernel : RowKernelBase
    {
        private StreamContainer stream;
        private int rowCount;
        private int firstRow;

        public StreamRowKernel(int width, int height, double[,] kernel) : base(width, height, kernel)
        {
        }

        protected override void ReleaseManagedResources()
        {
            stream.Dispose();
            base.ReleaseManagedResources();
        }
    }

    private sealed partial class BufferedRowKernel : RowKernelBase
    {
        private int[] pixels;
        private int rowCount;
        private int firstRow;

        public BufferedRowKernel(int width, int height, double[,] kernel) : base(width, height, kernel)
        {
        }
    }
}
