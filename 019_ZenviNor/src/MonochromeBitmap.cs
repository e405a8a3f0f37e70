/*
 * Holds a bitmap command's mode, its size and one 0 or 1 value per pixel. IndexOf parses these
 * from comma-separated text and marks the command enabled. Accept draws the bitmap into the
 * document body, and ToString writes it back out in the same text form. A width or height of -1
 * means no size was given.
 */
using System;
using System.Text;

internal sealed class MonochromeBitmap : NumericFormatBase
{
    internal byte[] pixels;
    /// <summary>
    /// Number of pixel values actually supplied, which can be fewer than width times height.
    /// </summary>
    internal int pixelCount;
    private int mode = 1;
    internal int width = -1;
    internal int height = -1;

    public MonochromeBitmap()
    {
    }

    public override string GetName()
    {
        return "Bitmap";
    }

    public int Mode()
    {
        return this.mode;
    }

    public void SetMode(int value)
    {
        this.mode = value;
    }

    public int Width()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int Height()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public byte[] Pixels()
    {
        return this.pixels;
    }

    public void SetPixels(byte[] value)
    {
        this.pixels = value;
        // Every element of value counts as supplied; a null value throws when its Length is read.
        this.pixelCount = value.Length;
    }

    public override int IndexOf(string text)
    {
        // Text of two characters or fewer is ignored and leaves the command disabled.
        if (text.Length > 2)
        {
            // Skips the first two characters, then reads the mode, an optional width and height,
            // and the pixel values. For example, "xx1,2,2,5,0,3" gives mode 1, a 2x2 bitmap,
            // pixels 1,0,1,0 and pixelCount 3.
            var tokenizer = new StringTokenizer(text.Substring(2), ",");
            this.mode = int.Parse(tokenizer.NextToken());
            if (tokenizer.HasMoreTokens())
            {
                this.width = int.Parse(tokenizer.NextToken());
                this.height = int.Parse(tokenizer.NextToken());
                // The product is computed as a long, so a size beyond int range is caught before
                // the array is allocated.
                long size = (long)this.width * this.height;
                if (this.width < 0 || this.height < 0 || size > int.MaxValue)
                {
                    throw new FormatException("Invalid bitmap size.");
                }
                this.pixels = new byte[(int)size];
                int index = 0;
                // Values beyond width times height are ignored; any nonzero positive value becomes
                // 1.
                while (tokenizer.HasMoreTokens() && index < this.pixels.Length)
                {
                    int value = int.Parse(tokenizer.NextToken());
                    this.pixels[index] = value > 0 ? (byte)1 : (byte)0;
                    index++;
                }
                this.pixelCount = index;
            }
            IsEnabled = true;
        }
        // Always returns 0.
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        // When fewer values were supplied than the size needs, it draws with mode 1 and a size of
        // -1 by -1 instead of the parsed ones.
        if (this.width > -1 && this.height > -1 && this.pixelCount < this.width * this.height)
        {
            Console.Out.WriteLine("Not Enough Bits Found");
            state.GetBody().DrawBitmap(1, -1, -1, this.pixels);
            return;
        }
        state.GetBody().DrawBitmap(this.mode, this.width, this.height, this.pixels);
    }

    public override string ToString()
    {
        // Output mirrors the parse format. Mode 1 at 2x2 gives "Bitmap1,2,2" followed by all four
        // stored pixels, unsupplied ones as 0, and then a semicolon. A disabled command gives just
        // "Bitmap;".
        var builder = new StringBuilder("Bitmap");
        if (IsEnabled)
        {
            builder.Append(this.mode);
            if (this.width > -1)
            {
                builder.Append(',');
                builder.Append(this.width);
            }
            if (this.height > -1)
            {
                builder.Append(',');
                builder.Append(this.height);
            }
            if (this.pixels != null)
            {
                foreach (byte pixel in this.pixels)
                {
                    builder.Append(',');
                    builder.Append(pixel);
                }
            }
        }
        builder.Append(';');
        return builder.ToString();
    }
}
