/*
 * Approximates a Gaussian blur by applying three box blurs in a row to each ARGB channel. The
 * constructor splits a bitmap's pixels into four per-channel planes. Blur blurs copies of those
 * planes, clamps each value to 0..255, and packs the result into a new 32bpp ARGB bitmap. The
 * planes themselves are never modified, so Blur can be called repeatedly with different radii.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

internal sealed class GaussianBlurFilter
{
    /// <summary>
    /// Each plane has one value per pixel in row-major order, at index y * width + x.
    /// </summary>
    private readonly int[] alpha;
    private readonly int[] red;
    private readonly int[] green;
    private readonly int[] blue;
    private readonly int width;
    private readonly int height;

    public GaussianBlurFilter(Bitmap bitmap)
    {
        this.width = bitmap.Width;
        this.height = bitmap.Height;
        // Subtracting one and adding one leaves width * height. The checked multiply throws
        // OverflowException on very large images.
        int[] buffer = new int[checked(this.width * this.height) - 1 + 1];
        Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        // For 32bpp every row is exactly width * 4 bytes. One copy of width * height ints
        // therefore reads the image row by row, each int holding A, R, G and B from high byte to
        // low.
        BitmapData bitmapdata = bitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
        Marshal.Copy(bitmapdata.Scan0, buffer, 0, buffer.Length);
        bitmap.UnlockBits(bitmapdata);
        this.alpha = new int[checked(this.width * this.height) - 1 + 1];
        this.red = new int[checked(this.width * this.height) - 1 + 1];
        this.green = new int[checked(this.width * this.height) - 1 + 1];
        this.blue = new int[checked(this.width * this.height) - 1 + 1];
        checked
        {
            int lastIndex = buffer.Length - 1;
            for (int i = 0; i <= lastIndex; i++)
            {
                // Masking with a long constant widens the int first, so a pixel with the top bit
                // set, such as 0x80FF0000, still gives an alpha of 128 instead of a negative
                // value.
                this.alpha[i] = (int)((buffer[i] & 0xff000000L) >> 0x18);
                this.red[i] = ((int)Math.Round((double)((buffer[i] & 0xff0000) >> 0x10)));
                this.green[i] = (buffer[i] & 0xff00) >> 8;
                this.blue[i] = buffer[i] & 0xff;
            }
        }
    }

    public Bitmap Blur(int radius)
    {
        int[] alphaBlurred = new int[checked(this.width * this.height) - 1 + 1];
        int[] redBlurred = new int[checked(this.width * this.height) - 1 + 1];
        int[] greenBlurred = new int[checked(this.width * this.height) - 1 + 1];
        int[] blueBlurred = new int[checked(this.width * this.height) - 1 + 1];
        int[] pixels = new int[checked(this.width * this.height) - 1 + 1];
        // BlurChannel writes into the source arrays too, so it is given copies and these channel
        // planes stay intact for later Blur calls.
        this.BlurChannel((int[])this.alpha.Clone(), alphaBlurred, radius);
        this.BlurChannel((int[])this.red.Clone(), redBlurred, radius);
        this.BlurChannel((int[])this.green.Clone(), greenBlurred, radius);
        this.BlurChannel((int[])this.blue.Clone(), blueBlurred, radius);
        checked
        {
            int lastIndex = pixels.Length - 1;
            for (int i = 0; i <= lastIndex; i++)
            {
                // Clamping keeps every channel within one byte, so the shifts below cannot spill
                // into a neighboring channel.
                if (alphaBlurred[i] > 0xff)
                {
                    alphaBlurred[i] = 0xff;
                }
                if (redBlurred[i] > 0xff)
                {
                    redBlurred[i] = 0xff;
                }
                if (greenBlurred[i] > 0xff)
                {
                    greenBlurred[i] = 0xff;
                }
                if (blueBlurred[i] > 0xff)
                {
                    blueBlurred[i] = 0xff;
                }
                if (alphaBlurred[i] < 0)
                {
                    alphaBlurred[i] = 0;
                }
                if (redBlurred[i] < 0)
                {
                    redBlurred[i] = 0;
                }
                if (greenBlurred[i] < 0)
                {
                    greenBlurred[i] = 0;
                }
                if (blueBlurred[i] < 0)
                {
                    blueBlurred[i] = 0;
                }
                // Alpha above 127 makes the packed int negative. That is fine, because shifts are
                // not overflow-checked even inside a checked block.
                pixels[i] = ((alphaBlurred[i] << 0x18) | (redBlurred[i] << 0x10)) | (greenBlurred[i] << 8) | blueBlurred[i];
            }
            Bitmap bitmap = new Bitmap(this.width, this.height);
            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData bitmapdata = bitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
            Marshal.Copy(pixels, 0, bitmapdata.Scan0, pixels.Length);
            bitmap.UnlockBits(bitmapdata);
            return bitmap;
        }
    }

    private void BlurChannel(int[] source, int[] target, int radius)
    {
        // The radius is used as sigma to choose three box widths whose combined effect
        // approximates that Gaussian.
        int[] sizes = this.BoxSizes(radius, 3);
        // A box width converts to a half-width here, for example 5 becomes 2. The three passes
        // swap buffers (source to target, target to source, source to target), so the result ends
        // in target and source is overwritten.
        this.BoxBlur(source, target, this.width, this.height, (sizes[0] - 1) / 2);
        this.BoxBlur(target, source, this.width, this.height, (sizes[1] - 1) / 2);
        this.BoxBlur(source, target, this.width, this.height, (sizes[2] - 1) / 2);
    }

    private int[] BoxSizes(int sigma, int count)
    {
        // This is the ideal width sqrt(12σ²/n + 1), using integer division before the +1, rounded
        // down to an odd number. For sigma 2 and count 3: 48/3 + 1 = 17, sqrt ≈ 4.12, floor 4,
        // which is even, so lower becomes 3 and upper becomes 5.
        int lower = (int)Math.Floor(Math.Sqrt((double)(((12 * sigma) * sigma) / count + 1)));
        if ((lower % 2) == 0)
        {
            lower--;
        }
        int upper = lower + 2;
        // This is how many boxes use the lower width. Continuing the example: (48 - 27 - 36 - 9) /
        // (-16) = 1.5, which rounds to 2, giving sizes [3, 3, 5].
        double split = Math.Round((double)checked(((12 * sigma) * sigma) - (count * lower) * lower - (4 * count * lower) - (3 * count)) / (double)(-4 * lower - 4));
        int[] sizes = new int[checked(count - 1 + 1)];
        checked
        {
            int lastIndex = count - 1;
            for (int i = 0; i <= lastIndex; i++)
            {
                sizes[i] = (double)i < split ? lower : upper;
            }
            return sizes;
        }
    }

    /// <summary>
    /// The source is copied into target. The horizontal pass then writes back into source, and the
    /// vertical pass writes the final values into target, overwriting source along the way.
    /// </summary>
    private void BoxBlur(int[] source, int[] target, int width, int height, int radius)
    {
        checked
        {
            int lastIndex = source.Length - 1;
            for (int i = 0; i <= lastIndex; i++)
            {
                target[i] = source[i];
            }
            this.BoxBlurHorizontal(target, source, width, height, radius);
            this.BoxBlurVertical(source, target, width, height, radius);
        }
    }

    /// <summary>
    /// Each row uses a running sum over a window of 2r+1 values, extending the row edges by
    /// repeating the first and last pixel. Every step adds the entering value and subtracts the
    /// leaving one, so the cost per pixel does not grow with the radius.
    /// </summary>
    private void BoxBlurHorizontal(int[] source, int[] target, int width, int height, int radius)
    {
        checked
        {
            // This is the average weight, for example 0.2 when the radius is 2.
            double scale = 1.0 / (radius + radius + 1);
            for (int row = 0; row < height; row++)
            {
                int offset = row * width;
                int left = offset;
                int right = offset + radius;
                int rowEnd = offset + width - 1;
                int first = source[offset];
                int last = source[(offset + width) - 1];
                // The sum is seeded with r+1 copies of the first pixel plus the row's first r
                // values before any output is written.
                int sum = (radius + 1) * first;
                for (int i = 0; i < radius; i++)
                {
                    sum += source[Math.Min(offset + i, rowEnd)];
                }
                // Left edge: the value leaving the window is the repeated first pixel. The guard
                // stops early on rows narrower than the window.
                for (int i = 0; i <= radius; i++)
                {
                    if (i >= width || offset > (target.Length - 1))
                    {
                        break;
                    }
                    sum += source[Math.Min(right, rowEnd)] - first;
                    right++;
                    target[offset] = (int)Math.Round(sum * scale);
                    offset++;
                }
                // Middle: both the entering and leaving pixels lie inside the row.
                for (int i = radius + 1; i < width - radius; i++)
                {
                    if (right > (source.Length - 1) || left > (source.Length - 1) || offset > (target.Length - 1))
                    {
                        break;
                    }
                    sum += source[right] - source[left];
                    right++;
                    left++;
                    target[offset] = (int)Math.Round(sum * scale);
                    offset++;
                }
                // Right edge: the entering value is the repeated last pixel. Starting at the
                // larger bound avoids rewriting pixels the left-edge phase already produced on
                // narrow rows.
                for (int i = Math.Max(width - radius, radius + 1); i < width; i++)
                {
                    if (left > (source.Length - 1) || offset > (target.Length - 1))
                    {
                        break;
                    }
                    sum += last - source[left];
                    left++;
                    target[offset] = (int)Math.Round(sum * scale);
                    offset++;
                }
            }
        }
    }

    /// <summary>
    /// Applies the same running-sum scheme down each column, stepping by width between rows and
    /// repeating the top and bottom pixels at the edges.
    /// </summary>
    private void BoxBlurVertical(int[] source, int[] target, int width, int height, int radius)
    {
        checked
        {
            double scale = 1.0 / (radius + radius + 1);
            for (int column = 0; column < width; column++)
            {
                int offset = column;
                int top = offset;
                int bottom = offset + (radius * width);
                int first = source[offset];
                // This is the bottom pixel of the column, the value that enters the window once it
                // passes the last row.
                int last = source[offset + (width * (height - 1))];
                int sum = (radius + 1) * first;
                for (int i = 0; i < radius; i++)
                {
                    int position = offset + (i * width);
                    if (position > (source.Length - 1))
                    {
                        break;
                    }
                    sum += source[position];
                }
                for (int i = 0; i <= radius; i++)
                {
                    if (bottom > (source.Length - 1))
                    {
                        break;
                    }
                    sum += source[bottom] - first;
                    target[offset] = (int)Math.Round(sum * scale);
                    bottom += width;
                    offset += width;
                }
                for (int i = radius + 1; i < height - radius; i++)
                {
                    if (bottom > (source.Length - 1) || top > (source.Length - 1))
                    {
                        break;
                    }
                    sum += source[bottom] - source[top];
                    target[offset] = (int)Math.Round(sum * scale);
                    top += width;
                    bottom += width;
                    offset += width;
                }
                for (int i = height - radius; i < height; i++)
                {
                    if (top > (source.Length - 1))
                    {
                        break;
                    }
                    sum += last - source[top];
                    target[offset] = (int)Math.Round(sum * scale);
                    top += width;
                    offset += width;
                }
            }
        }
    }
}
