/*
 * Resamples an image with a 7×7 separable kernel whose weights depend on the scale factors. A call
 * covering the whole image resamples every row from a temporary in-memory buffer. Smaller strips
 * are gathered in a long-lived seven-row buffer, which is memory-backed when possible and
 * stream-backed otherwise. Output lags three rows behind input, and GetValue and SetValue save and
 * restore that buffer's state.
 */
using System;
using Aspose.PSD;

internal sealed partial class GaussianResampler : PixelResampler, IValueHolder
{
    private const double PiSquared = 9.869604401089358;

    private readonly int _width;
    private readonly int _height;
    private readonly double[,] _kernel;
    private ResamplerBuffer _buffer;

    public GaussianResampler(int width, int height, int newWidth, int newHeight, IPartialArgb32PixelLoader pixelLoader, BlockKind blockKind)
        : base(width, height, newWidth, newHeight, pixelLoader, blockKind)
    {
        _width = width;
        _height = height;
        _kernel = BuildKernel(GetScaleX(), GetScaleY());
    }

    public object GetValue()
    {
        // Returns null while no strip buffer exists yet.
        ResamplerState state = null;
        if (_buffer != null)
        {
            state = new ResamplerState();
            _buffer.SaveState(state);
        }

        return state;
    }

    public void SetValue(object value)
    {
        if (_buffer != null && value is ResamplerState)
        {
            _buffer.RestoreState((ResamplerState)value);
        }
    }

    public override void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        // Only a rectangle at the origin with the full image size takes the one-shot path, and its
        // pixels array must then hold every row.
        if (rectangle.Width == _width && rectangle.Height == _height && rectangle.Left == 0 && rectangle.Top == 0)
        {
            MemoryResamplerBuffer wholeImage = new MemoryResamplerBuffer(_width, _height, _kernel);
            wholeImage.SetPixels(pixels);
            for (int row = 0; row < rectangle.Height; row++)
            {
                ResampleRow(wholeImage, row);
            }
        }
        else
        {
            if (_buffer == null)
            {
                // Seven rows of width pixels, matching the kernel's seven vertical taps.
                int capacity = 7 * _width;
                _buffer = new MemoryResamplerBuffer(_width, _height, _kernel);
                bool allocated = false;
                try
                {
                    _buffer.Allocate(capacity);
                    allocated = true;
                }
                catch (OutOfMemoryException)
                {
                }

                // An OutOfMemoryException from the memory buffer is swallowed, and the same
                // capacity is requested from a stream-backed buffer; a failure there propagates.
                if (!allocated)
                {
                    _buffer = new StreamResamplerBuffer(_width, _height, _kernel);
                    _buffer.Allocate(capacity);
                }
            }

            for (int row = 0; row < rectangle.Height; row++)
            {
                _buffer.AddRow(pixels, row * rectangle.Width, rectangle.Width, rectangle.Top + row);
                // Rows are resampled only once the strip's right edge is a multiple of the width,
                // as when it ends at the image's right side.
                if (rectangle.Right % _width == 0)
                {
                    bool isLastRow = rectangle.Bottom == _height && row == rectangle.Height - 1;
                    if (isLastRow)
                    {
                        // After the last image row arrives, the four pending rows are flushed. For
                        // height 10 and last row 9, shifts 0 to 3 resample rows 6, 7, 8 and 9.
                        for (int shift = 0; shift <= 3; shift++)
                        {
                            ResampleRow(_buffer, rectangle.Top + row + shift - 3);
                        }
                    }
                    else
                    {
                        // Row r arriving lets row r − 3 be resampled, since its three lower
                        // neighbours are now buffered.
                        ResampleRow(_buffer, rectangle.Top + row - 3);
                    }
                }
            }
        }

        GetResizeContext().aqzx();
    }

    protected override void ReleaseManagedResources()
    {
        if (_buffer != null)
        {
            _buffer.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private static double[,] BuildKernel(double scaleX, double scaleY)
    {
        double[,] kernel = new double[7, 7];
        for (int dy = -3; dy <= 3; dy++)
        {
            double y = dy * scaleY;
            // Weight w(t) = 3·sin(πt)·sin(πt/3)/(π²t²) at t = d·scale. For example, scale 0.5 and
            // d = 1 give 1.5/(π²/4) ≈ 0.608.
            double weightY = 3d * Math.Sin(y * Math.PI) * Math.Sin(y * Math.PI / 3d) / (PiSquared * y * y);
            // At d = 0 the formula is 0/0 and yields NaN, so the centre weight is set to 1.
            if (double.IsNaN(weightY))
            {
                weightY = 1d;
            }

            for (int dx = -3; dx <= 3; dx++)
            {
                double x = dx * scaleX;
                double weightX = 3d * Math.Sin(x * Math.PI) * Math.Sin(x * Math.PI / 3d) / (PiSquared * x * x);
                if (double.IsNaN(weightX))
                {
                    weightX = 1d;
                }

                // Indexed [x offset + 3, y offset + 3]; each entry is the product of the two
                // one-dimensional weights.
                kernel[dx + 3, dy + 3] = weightX * weightY;
            }
        }

        return kernel;
    }

    private abstract class ResamplerBuffer : DisposableObject
    {
        protected readonly double[,] _kernel;
        protected readonly int _width;
        protected readonly int _height;

        public abstract void Allocate(int capacity);

        /// <summary>
        /// Process passes the start offset of one strip row within its pixel array, the strip width
        /// and the absolute image row.
        /// </summary>
        public abstract void AddRow(int[] pixels, int offset, int length, int row);

        public abstract int GetPixel(int x, int y);

        public abstract void SaveState(ResamplerState state);

        public abstract void RestoreState(ResamplerState state);

        protected ResamplerBuffer(int width, int height, double[,] kernel)
        {
            _kernel = kernel;
            _width = width;
            _height = height;
        }
    }

    private sealed class ResamplerState
    {
        private int _offset;
        private int _row;
    }

    private sealed partial class StreamResamplerBuffer : ResamplerBuffer
    {
        private StreamContainer _stream;
        private int _firstRow;
        private int _rowCount;

        public StreamResamplerBuffer(int width, int height, double[,] kernel) : base(width, height, kernel)
        {
        }

        protected override void ReleaseManagedResources()
        {
            _stream.Dispose();
            base.ReleaseManagedResources();
        }
    }

    private sealed partial class MemoryResamplerBuffer : ResamplerBuffer
    {
        private int[] _pixels;
        private int _firstRow;
        private int _rowCount;

        public MemoryResamplerBuffer(int width, int height, double[,] kernel) : base(width, height, kernel)
        {
        }
    }
}
