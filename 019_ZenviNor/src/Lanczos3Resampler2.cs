/*
 * Resamples an image with a 7×7 Lanczos (a = 3) weight table. Each output pixel is a weighted
 * average of the source pixels within three rows and columns of the mapped source point,
 * renormalized and then clamped. FillRegion either wraps a whole-image pixel array directly or
 * streams strips of rows into a seven-row ring. That ring is held in memory or, when that
 * allocation runs out of memory, in a cache stream. As rows arrive, it requests resampling of the
 * row three behind the newest one. Both ring kinds share the kernel and their bookkeeping (write
 * position and last row), which GetValue and SetValue snapshot and restore through ResamplerState.
 */
using ZenviNor;
using System;
using System.IO;

internal sealed partial class Lanczos3Resampler2 : ResamplerBase, IValueHolder {
    /// <summary>
    /// The source dimensions serve FillRegion's whole-image test and are passed to every buffer it
    /// creates.
    /// </summary>
    private readonly int sourceWidth;
    private readonly int sourceHeight;
    /// <summary>
    /// Weights are indexed [x offset + 3, y offset + 3], built once from the scales and shared
    /// read-only with every buffer.
    /// </summary>
    private readonly double[,] kernel;
    /// <summary>
    /// Created on the first partial-region call and reused for every later strip; it stays null
    /// when only whole images are filled.
    /// </summary>
    private ResampleBuffer buffer;

    public Lanczos3Resampler2(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IRegionFiller filler, CacheNode cache) : base(sourceWidth, sourceHeight, targetWidth, targetHeight, filler, cache) {
        this.sourceWidth = sourceWidth;
        this.sourceHeight = sourceHeight;
        kernel = BuildKernel(GetScaleX(), GetScaleY());
    }

    /// <summary>
    /// Returns null until a strip buffer exists; otherwise returns a fresh ResamplerState holding
    /// that buffer's ring position and last written row.
    /// </summary>
    public object GetValue() {
        ResamplerState state = null;

        if (buffer != null) {
            state = new ResamplerState();
            buffer.SaveState(state);
        }

        return state;
    }

    /// <summary>
    /// Ignored when no strip buffer exists yet or the value is not a ResamplerState, so restoring a
    /// null snapshot from GetValue does nothing.
    /// </summary>
    public void SetValue(object value) {
        if (buffer != null && value is ResamplerState) {
            buffer.LoadState((ResamplerState)value);
        }
    }

    public override void FillRegion(ZenviNor.Rectangle rectangle, int[] pixels, ZenviNor.Point sourcePoint, ZenviNor.Point targetPoint) {
        int row, line, extra;

        // A rectangle at the origin that covers the whole source already holds every row, so the
        // array is wrapped without copying and each row is resampled in one pass.
        if (rectangle.Width == sourceWidth && rectangle.Height == sourceHeight && rectangle.Left == 0 && rectangle.Top == 0) {
            MemoryResampleBuffer wholeImage = new MemoryResampleBuffer(sourceWidth, sourceHeight, kernel);
            // Attach treats the array as a full ring ending at the last row, so SampleAt's
            // backward walk never needs to wrap.
            wholeImage.Attach(pixels);

            for (line = 0; line < rectangle.Height; line++) {
                ResampleRow(wholeImage, line);
            }
        } else {
            if (buffer == null) {
                // Seven rows: the sampled row plus the three above and the three below, which is
                // the kernel's full height.
                int size = 7 * sourceWidth;

                buffer = new MemoryResampleBuffer(sourceWidth, sourceHeight, kernel);

                bool allocated = false;

                // Running out of memory on the int array switches to a stream-backed buffer of the
                // same pixel count at four bytes each; other exceptions propagate.
                try {
                    buffer.Allocate(size);
                    allocated = true;
                } catch (System.OutOfMemoryException) {
                }

                if (!allocated) {
                    buffer = new StreamResampleBuffer(sourceWidth, sourceHeight, kernel);
                    buffer.Allocate(size);
                }
            }

            for (row = 0; row < rectangle.Height; row++) {
                // Rows are appended in order, and once seven are held the ring overwrites the
                // oldest one.
                buffer.WriteRow(pixels, row * rectangle.Width, rectangle.Width, rectangle.Top + row);

                // Resampling happens only when a strip reaches the right edge of the source (Right
                // is a multiple of the width), so the rows being read are complete.
                if (rectangle.Right % sourceWidth == 0) {
                    // On the image's last row no more rows will come, so four rows, from three
                    // above through the last, are requested to flush the window. Example:
                    // sourceHeight 10 and final row 9 request rows 6, 7, 8 and 9.
                    if (rectangle.Bottom != sourceHeight ? false : row == rectangle.Height - 1) {
                        for (extra = 0; extra <= 3; extra++) {
                            ResampleRow(buffer, rectangle.Top + row + extra - 3);
                        }
                    } else {
                        // Otherwise the row three above the one just written is requested, because
                        // its three lower neighbors are now in the ring.
                        ResampleRow(buffer, rectangle.Top + row - 3);
                    }
                }
            }
        }

        GetSettings().CollectGarbage();
    }

    /// <summary>
    /// Disposes the strip buffer (closing its stream when it is stream-backed) before the base
    /// cleanup.
    /// </summary>
    protected override void ReleaseManagedResources() {
        if (buffer != null) {
            buffer.Dispose();
        }

        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Builds a separable table. Each entry is the product of a horizontal and a vertical weight
    /// L(d) = 3·sin(πd)·sin(πd/3)/(π²d²), where d is the integer offset from −3 to 3 times the
    /// scale; 9.869604401089358 is π².
    /// </summary>
    private static double[,] BuildKernel(double scaleX, double scaleY) {
        int row, column;
        double distanceY, distanceX, weightY, weightX;

        double[,] weights = new double[7, 7];

        for (row = -3; row <= 3; row++) {
            distanceY = row * scaleY;
            weightY = 3d * System.Math.Sin(distanceY * 3.141592653589793) * System.Math.Sin(distanceY * 3.141592653589793 / 3d) / (9.869604401089358 * distanceY * distanceY);

            // At offset 0 the formula is 0/0, which yields NaN; the kernel's limit there is 1, so
            // that value is used instead.
            if (double.IsNaN(weightY)) {
                weightY = 1d;
            }

            for (column = -3; column <= 3; column++) {
                distanceX = column * scaleX;
                weightX = 3d * System.Math.Sin(distanceX * 3.141592653589793) * System.Math.Sin(distanceX * 3.141592653589793 / 3d) / (9.869604401089358 * distanceX * distanceX);

                if (double.IsNaN(weightX)) {
                    weightX = 1d;
                }

                double weight = weightX * weightY;

                weights[column + 3, row + 3] = weight;
            }
        }

        return weights;
    }

    /// <summary>
    /// As filled by both buffers' SaveState, SavedCount carries the last written row and SavedIndex
    /// the ring write position.
    /// </summary>
    private sealed class ResamplerState {
        private int savedIndex;
        private int savedCount;

        public int GetSavedIndex() {
            return savedIndex;
        }

        public void SetSavedIndex(int value) {
            savedIndex = value;
        }

        public int GetSavedCount() {
            return savedCount;
        }

        public void SetSavedCount(int value) {
            savedCount = value;
        }
    }

    /// <summary>
    /// WriteRow appends one source row, SampleAt returns one filtered ARGB pixel centered on (x,
    /// y), and SaveState and LoadState expose the ring bookkeeping.
    /// </summary>
    private abstract class ResampleBuffer : ZenviNor.DisposableObject {
        protected readonly double[,] kernel;
        protected readonly int sourceWidth;
        protected readonly int sourceHeight;

        public abstract void Allocate(int size);

        public abstract void WriteRow(int[] pixels, int offset, int count, int row);

        public abstract int SampleAt(int x, int y);

        public abstract void SaveState(ResamplerState state);

        public abstract void LoadState(ResamplerState state);

        protected ResampleBuffer(int sourceWidth, int sourceHeight, double[,] kernel) {
            this.kernel = kernel;
            this.sourceWidth = sourceWidth;
            this.sourceHeight = sourceHeight;
        }
    }

    private sealed class ResampleContext {
        public ResampleBuffer sampler;
        public double scaleX;
        public int startX;
        public int originX;
        public double scaleY;
        public int startY;
        public int originY;
        public int stride;
        public int columns;
        public int rows;
        public UnmanagedMemoryHelper.IntPointerCallback format;

        /// <summary>
        /// For each output pixel, maps the pixel center through the scale into source coordinates
        /// and stores the filtered sample at column + row × stride. Example: scaleX 2, column 0 and
        /// zero start and origin give x = (int)(2 × 0.5) = 1.
        /// </summary>
        internal unsafe void FillPixels(int* pixels, int* pixelsEnd) {
            for (int row = 0; row < rows; row++) {
                int column = 0;

                while (column < columns) {
                    int x = (int)(scaleX * (column + startX + originX + 0.5));
                    int y = (int)(scaleY * (row + startY + originY + 0.5));
                    pixels[column + row * stride] = sampler.SampleAt(x, y);
                    column++;
                }
            }
        }
    }

    private sealed partial class MemoryResampleBuffer : ResampleBuffer {
        /// <summary>
        /// The ring is a multiple of sourceWidth ints, with whole rows stored in write order.
        /// </summary>
        private int[] data;
        /// <summary>
        /// Index just past the most recently written row.
        /// </summary>
        private int position;
        private int lastRow;

        public void Attach(int[] pixels) {
            data = pixels;
            lastRow = pixels.Length / sourceWidth - 1;
            position = data.Length;
        }

        public override void Allocate(int size) {
            data = new int[size];
        }

        public override void WriteRow(int[] pixels, int offset, int count, int row) {
            // The wrap lands exactly on data.Length only because each write is one whole row of
            // sourceWidth pixels and the ring size is a multiple of that.
            if (position == data.Length) {
                position = 0;
            }

            System.Array.Copy((System.Array)pixels, offset, (System.Array)data, position, count);
            position += count;
            lastRow = row;
        }

        public override int SampleAt(int x, int y) {
            double weightSum;
            int offset, column;
            double weight;
            int red, green, blue, alpha, row, pixel;
            double alphaSum, redSum, greenSum, blueSum;
            int bottom;
            int[] pixels;
            // The window is clipped to the image, so edge pixels use fewer taps; dividing by
            // weightSum below renormalizes for the missing ones.
            int left = System.Math.Max(0, x - 3);
            int right = System.Math.Min(sourceWidth - 1, x + 3);
            int top = System.Math.Max(0, y - 3);
            bottom = System.Math.Min(sourceHeight - 1, y + 3);
            // Starts one row past row 'bottom', because the last written row ends at position; the
            // loop subtracts a row before reading. Example: width 10, ring 70, position 20,
            // lastRow 8, bottom 8 give offset 20. Row 8 is then read at 10, row 7 at 0, and row 6
            // at −10, which wraps to 60.
            offset = position - (lastRow - bottom) * sourceWidth;
            alphaSum = 0d;
            redSum = 0d;
            greenSum = 0d;
            blueSum = 0d;
            weightSum = 0d;
            pixels = data;
            double[,] weights = kernel;
            int rowShift = -y + 3;
            int columnShift = -x + 3;

            for (row = bottom; row >= top; row--) {
                offset -= sourceWidth;

                // Stepping below the start of the ring wraps to its last row slot.
                if (offset < 0) {
                    offset = pixels.Length - sourceWidth;
                }

                // The shifts turn image coordinates into kernel indices 0..6; for example column x
                // − 3 maps to index 0.
                int kernelRow = row + rowShift;

                for (column = left; column <= right; column++) {
                    weight = weights[column + columnShift, kernelRow];
                    pixel = pixels[column + offset];
                    // Channels are unpacked from 0xAARRGGBB and summed separately.
                    alphaSum += weight * (pixel >> 24 & 255);
                    redSum += weight * (pixel >> 16 & 255);
                    greenSum += weight * (pixel >> 8 & 255);
                    blueSum += weight * (pixel & 255);
                    weightSum += weight;
                }
            }

            // Adding 0.5 before truncation rounds each channel. The kernel's negative lobes can
            // push a result outside 0..255, hence the clamps below.
            red = (int)(redSum / weightSum + 0.5);
            green = (int)(greenSum / weightSum + 0.5);
            blue = (int)(blueSum / weightSum + 0.5);
            alpha = (int)(alphaSum / weightSum + 0.5);

            if (red < 0) {
                red = 0;
            }

            if (green < 0) {
                green = 0;
            }

            if (blue < 0) {
                blue = 0;
            }

            if (alpha < 0) {
                alpha = 0;
            }

            if (red > 255) {
                red = 255;
            }

            if (green > 255) {
                green = 255;
            }

            if (blue > 255) {
                blue = 255;
            }

            if (alpha > 255) {
                alpha = 255;
            }

            // Repacks the clamped channels in the same ARGB order they were read.
            return alpha << 24 | red << 16 | green << 8 | blue;
        }

        public override void SaveState(ResamplerState state) {
            state.SetSavedCount(lastRow);
            state.SetSavedIndex(position);
        }

        public override void LoadState(ResamplerState state) {
            lastRow = state.GetSavedCount();
            position = state.GetSavedIndex();
        }
    }

    private sealed partial class StreamResampleBuffer : ResampleBuffer {
        /// <summary>
        /// The stream holds four bytes per pixel, so its Length is in bytes while position and
        /// lastRow work in pixels and rows.
        /// </summary>
        private ZenviNor.StreamContainer stream;
        private int position;
        private int lastRow;

        public override void Allocate(int size) {
            // Size is in pixels, so the stream is given four bytes for each one.
            stream = StreamCache.CreateStream((long)(size * 4));
        }

        public override void WriteRow(int[] pixels, int offset, int count, int row) {
            // The position counts pixels and the length bytes, so the length is divided by 4.
            if (position == stream.Length / 4) {
                position = 0;
            }

            stream.Seek(position * 4, ZenviNor.SeekOrigin.Begin);

            byte[] bytes = new byte[4];

            for (int index = 0; index < count; index++) {
                int pixel = pixels[offset++];
                // Bytes are stored alpha, red, green, blue, most significant first; SampleAt reads
                // them back in that order.
                bytes[0] = (byte)(pixel >> 24);
                bytes[1] = (byte)(pixel >> 16);
                bytes[2] = (byte)(pixel >> 8);
                bytes[3] = (byte)pixel;
                stream.Write(bytes);
                position++;
            }

            lastRow = row;
        }

        public override int SampleAt(int x, int y) {
            double weightSum;
            long offset;
            byte[] bytes;
            double weight;
            int red, green, blue, alpha, row, column;
            double alphaSum, redSum, greenSum, blueSum;
            int left = System.Math.Max(0, x - 3);
            int bottom;
            int right = System.Math.Min(sourceWidth - 1, x + 3);
            int top = System.Math.Max(0, y - 3);
            bottom = System.Math.Min(sourceHeight - 1, y + 3);
            // Same ring walk as the in-memory buffer, counted in pixels and multiplied by four on
            // each seek.
            offset = position - (lastRow - bottom) * sourceWidth;
            alphaSum = 0d;
            redSum = 0d;
            greenSum = 0d;
            blueSum = 0d;
            weightSum = 0d;

            for (row = bottom; row >= top; row--) {
                offset -= sourceWidth;

                if (offset < 0L) {
                    offset = stream.Length / 4 - sourceWidth;
                }

                // One seek per source row, after which the window's pixels are read one after
                // another.
                stream.Seek((offset + left) * 4L, ZenviNor.SeekOrigin.Begin);

                bytes = new byte[4];

                for (column = left; column <= right; column++) {
                    weight = kernel[column - x + 3, row - y + 3];
                    stream.Read(bytes);

                    byte alphaByte = bytes[0];
                    byte redByte = bytes[1];
                    byte greenByte = bytes[2];
                    byte blueByte = bytes[3];

                    alphaSum += weight * alphaByte;
                    redSum += weight * redByte;
                    greenSum += weight * greenByte;
                    blueSum += weight * blueByte;
                    weightSum += weight;
                }
            }

            red = (int)(redSum / weightSum + 0.5);
            green = (int)(greenSum / weightSum + 0.5);
            blue = (int)(blueSum / weightSum + 0.5);
            alpha = (int)(alphaSum / weightSum + 0.5);

            if (red < 0) {
                red = 0;
            }

            if (green < 0) {
                green = 0;
            }

            if (blue < 0) {
                blue = 0;
            }

            if (alpha < 0) {
                alpha = 0;
            }

            if (red > 255) {
                red = 255;
            }

            if (green > 255) {
                green = 255;
            }

            if (blue > 255) {
                blue = 255;
            }

            if (alpha > 255) {
                alpha = 255;
            }

            return alpha << 24 | red << 16 | green << 8 | blue;
        }

        public override void SaveState(ResamplerState state) {
            state.SetSavedCount(lastRow);
            state.SetSavedIndex(position);
        }

        public override void LoadState(ResamplerState state) {
            lastRow = state.GetSavedCount();
            position = state.GetSavedIndex();
        }

        /// <summary>
        /// The stream exists only after Allocate, which FillRegion calls right after it constructs
        /// this buffer.
        /// </summary>
        protected override void ReleaseManagedResources() {
            stream.Dispose();
            base.ReleaseManagedResources();
        }
    }
}
