/*
 * Describes a pixel layout as bits per component, a color space, a name and an indexed flag. The
 * constructor sums the bits and builds a key string from the name argument and the component bits.
 * Equality, ==, hashing and ToString all go through that key, not through the color space. Preset
 * instances sit in static fields and are returned by the accessor methods. Several factory methods
 * return a preset for an 8-bit request and build a new instance for any other width.
 */
using System;
using System.Text;

[Codec(MarkerKind.SystemDrawing)]
internal sealed class ColorFormat
{
    /// <summary>
    /// Bits per component, in channel order. GetComponentBits hands out a copy of it, and its
    /// length is the component count.
    /// </summary>
    [Exposed]
    private readonly int[] componentBits;

    /// <summary>
    /// Sum of the component bits, computed once in the constructor.
    /// </summary>
    private readonly int bitCount;

    /// <summary>
    /// Identity string used by ==, Equals, GetHashCode and ToString.
    /// </summary>
    private readonly string key;

    [Exposed]
    private readonly ColorSpace colorSpace;

    [Exposed]
    private readonly string name;

    private bool isIndexed;

    [Constructor]
    internal ColorFormat(int[] componentBits, ColorSpace colorSpace, string name = null, bool isIndexed = false)
    {
        this.componentBits = componentBits;
        this.colorSpace = colorSpace;
        // Without a name, the color space's ToString value becomes the display name. The key below
        // is still built from the name argument as passed, so a null name adds nothing to it.
        this.name = name ?? colorSpace.ToString();
        this.IsIndexed = isIndexed;

        this.bitCount = 0;
        // The key starts with the name argument and a fixed string from the table. Each width is
        // then appended in order, with another fixed string between widths but none after the
        // last; bits {5, 6, 5} append 5, the string, 6, the string, 5.
        this.key = name + StringTable.GetString(2013409350);
        for (int i = 0; i < componentBits.Length; i++)
        {
            // bitCount accumulates in the same loop, so for {5, 6, 5} it ends at 16.
            this.bitCount += componentBits[i];
            this.key += componentBits[i];
            if (i < componentBits.Length - 1)
            {
                this.key += StringTable.GetString(2013338171);
            }
        }
    }

    public static readonly ColorFormat GrayAlphaPair = new ColorFormat(new int[2]
    {
        8, 8
    }, ColorSpace.Grayscale, StringTable.GetString(2013409342), false);

    /// <summary>
    /// This field is not readonly, so Grayscale(8) returns whatever instance it holds at the time
    /// of the call.
    /// </summary>
    public static ColorFormat Grayscale8 = new ColorFormat(new int[1]
    {
        8
    }, ColorSpace.Grayscale, StringTable.GetString(2013409323));

    private static readonly ColorFormat bgrx32 = new ColorFormat(new int[4]
    {
        8, 8, 8, 8
    }, ColorSpace.Bgr, StringTable.GetString(2013409307));

    private static readonly ColorFormat cmyk32 = new ColorFormat(new int[4]
    {
        8, 8, 8, 8
    }, ColorSpace.Cmyk, StringTable.GetString(2013409290));

    private static readonly ColorFormat bgr24 = new ColorFormat(new int[3]
    {
        8, 8, 8
    }, ColorSpace.Bgr, StringTable.GetString(2013409521));

    /// <summary>
    /// The four widths add up to 16 bits, so GetBytesPerPixel gives 2.
    /// </summary>
    private static readonly ColorFormat bgr5551 = new ColorFormat(new int[4]
    {
        5, 5, 5, 1
    }, ColorSpace.Bgr, StringTable.GetString(2013409504));

    private static readonly ColorFormat bgr565 = new ColorFormat(new int[3]
    {
        5, 6, 5
    }, ColorSpace.Bgr, StringTable.GetString(2013409502));

    /// <summary>
    /// Each indexed preset has one component of the index width and is built with the indexed flag
    /// set, under the Bgr color space.
    /// </summary>
    private static readonly ColorFormat indexed8 = new ColorFormat(new int[1]
    {
        8
    }, ColorSpace.Bgr, StringTable.GetString(2013409484), true);

    private static readonly ColorFormat indexed4 = new ColorFormat(new int[1]
    {
        4
    }, ColorSpace.Bgr, StringTable.GetString(2013409465), true);

    private static readonly ColorFormat indexed2 = new ColorFormat(new int[1]
    {
        2
    }, ColorSpace.Bgr, StringTable.GetString(2013409426), true);

    private static readonly ColorFormat indexed1 = new ColorFormat(new int[1]
    {
        1
    }, ColorSpace.Bgr, StringTable.GetString(2013409423), true);

    private static readonly ColorFormat yCbCr24 = new ColorFormat(new int[3]
    {
        8, 8, 8
    }, ColorSpace.YCbCr, StringTable.GetString(2013413240));

    private static readonly ColorFormat ycck32 = new ColorFormat(new int[4]
    {
        8, 8, 8, 8
    }, ColorSpace.Ycck, StringTable.GetString(2013413228));

    private static readonly ColorFormat rgba32 = new ColorFormat(new int[4]
    {
        8, 8, 8, 8
    }, ColorSpace.Rgb, StringTable.GetString(2013413203));

    private static readonly ColorFormat rgb24 = new ColorFormat(new int[3]
    {
        8, 8, 8
    }, ColorSpace.Rgb, StringTable.GetString(2013413187));

    private static readonly ColorFormat grayAlpha8 = new ColorFormat(new int[2]
    {
        8, 8
    }, ColorSpace.Grayscale, StringTable.GetString(2013413170));

    /// <summary>
    /// Single 32-bit grayscale component; Default returns this instance.
    /// </summary>
    private static readonly ColorFormat gray32 = new ColorFormat(new int[1]
    {
        32
    }, ColorSpace.Grayscale, StringTable.GetString(2013413160));

    public static ColorFormat Bgrx32Format()
    {
        return bgrx32;
    }

    public static ColorFormat Cmyk32Format()
    {
        return cmyk32;
    }

    /// <summary>
    /// Unlike Cmyk32Format, this builds a new instance on every call, with five 8-bit components
    /// (40 bits) and the same name string that cmyk32 uses.
    /// </summary>
    public static ColorFormat Cmyk40Format()
    {
        return new ColorFormat(new int[5]
        {
            8, 8, 8, 8, 8
        }, ColorSpace.Cmyk, StringTable.GetString(2013409290));
    }

    public static ColorFormat Bgr24Format()
    {
        return bgr24;
    }

    public static ColorFormat Bgr5551Format()
    {
        return bgr5551;
    }

    public static ColorFormat Bgr565Format()
    {
        return bgr565;
    }

    public static ColorFormat Indexed8Format()
    {
        return indexed8;
    }

    public static ColorFormat Indexed4Format()
    {
        return indexed4;
    }

    public static ColorFormat Indexed2Format()
    {
        return indexed2;
    }

    public static ColorFormat Indexed1Format()
    {
        return indexed1;
    }

    public static ColorFormat YCbCr24Format()
    {
        return yCbCr24;
    }

    public static ColorFormat Ycck32Format()
    {
        return ycck32;
    }

    public static ColorFormat Rgba32Format()
    {
        return rgba32;
    }

    public static ColorFormat Rgb24Format()
    {
        return rgb24;
    }

    public static ColorFormat GrayAlpha8Format()
    {
        return grayAlpha8;
    }

    public ColorSpace GetColorSpace()
    {
        return this.colorSpace;
    }

    public int GetBitCount()
    {
        return this.bitCount;
    }

    public int GetComponentCount()
    {
        return this.componentBits.Length;
    }

    /// <summary>
    /// Returns a copy, so changes to the returned array never reach this format.
    /// </summary>
    public int[] GetComponentBits()
    {
        var array = new int[this.componentBits.Length];
        Array.Copy(this.componentBits, array, this.componentBits.Length);
        return array;
    }

    public string GetName()
    {
        return this.name;
    }

    internal static ColorFormat Default()
    {
        return gray32;
    }

    [Exposed]
    internal bool IsIndexed
    {
        get
        {
            return this.isIndexed;
        }

        private set
        {
            this.isIndexed = value;
        }
    }

    internal int GetBytesPerPixel()
    {
        // Rounds the total bit count up to whole bytes: 16 bits give 2, 24 give 3, and a 1-bit
        // indexed format gives 1.
        return (this.GetBitCount() + 7) / 8;
    }

    public static bool operator !=(ColorFormat left, ColorFormat right)
    {
        return !(left == right);
    }

    /// <summary>
    /// Compares by key, not by reference. The casts to object keep the null checks from calling
    /// this operator again. Two nulls count as equal, and null against a non-null does not.
    /// </summary>
    public static bool operator ==(ColorFormat left, ColorFormat right)
    {
        var result = false;
        if ((object)left != null && (object)right != null)
        {
            result = left.key == right.key;
        }
        else if ((object)left == null && (object)right == null)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Only an 8-bit request returns the shared preset; Grayscale(16), for example, builds a new
    /// format with one 16-bit component under the same name string.
    /// </summary>
    public static ColorFormat Grayscale(int bits)
    {
        if (bits == 8)
        {
            return Grayscale8;
        }

        return new ColorFormat(new int[1]
        {
            bits
        }, ColorSpace.Grayscale, StringTable.GetString(2013409323));
    }

    /// <summary>
    /// Uses the same width for gray and alpha, so GrayAlpha(8) returns the grayAlpha8 preset.
    /// </summary>
    public static ColorFormat GrayAlpha(int bits)
    {
        return GrayAlphaOf(bits, bits);
    }

    public static ColorFormat GrayAlphaOf(int gray, int alpha)
    {
        if (gray == 8 && alpha == 8)
        {
            return grayAlpha8;
        }

        return new ColorFormat(new int[2]
        {
            gray, alpha
        }, ColorSpace.Grayscale, StringTable.GetString(2013413121));
    }

    /// <summary>
    /// Rgb(8) returns the 24-bit preset; Rgb(5) builds three 5-bit components, 15 bits in all.
    /// </summary>
    public static ColorFormat Rgb(int bits)
    {
        if (bits == 8)
        {
            return rgb24;
        }

        return new ColorFormat(new int[3]
        {
            bits, bits, bits
        }, ColorSpace.Rgb, StringTable.GetString(2013413370));
    }

    public static ColorFormat RgbOf(int red, int green, int blue)
    {
        if (red == 8 && green == 8 && blue == 8)
        {
            return rgb24;
        }

        return new ColorFormat(new int[3]
        {
            red, green, blue
        }, ColorSpace.Rgb, StringTable.GetString(2013413370));
    }

    public static ColorFormat Rgba(int bits)
    {
        if (bits == 8)
        {
            return rgba32;
        }

        return new ColorFormat(new int[4]
        {
            bits, bits, bits, bits
        }, ColorSpace.Rgb, StringTable.GetString(2013413344));
    }

    public static ColorFormat RgbaOf(int red, int green, int blue, int alpha)
    {
        if (red == 8 && green == 8 && blue == 8 && alpha == 8)
        {
            return rgba32;
        }

        return new ColorFormat(new int[4]
        {
            red, green, blue, alpha
        }, ColorSpace.Rgb, StringTable.GetString(2013413344));
    }

    /// <summary>
    /// Widths 1, 2, 4 and 8 map to the shared presets. Any other width, such as 16, builds a new
    /// format whose name puts the width between two fixed strings.
    /// </summary>
    public static ColorFormat Indexed(int bits)
    {
        switch (bits)
        {
            case 1:
                return indexed1;
            case 2:
                return indexed2;
            case 4:
                return indexed4;
            case 8:
                return indexed8;
            default:
                // Built with the isIndexed flag, so IsIndexed is true for these formats,
                // like the presets.
                return new ColorFormat(new int[1]
                {
                    bits
                }, ColorSpace.Bgr, StringTable.GetString(2013413335) + bits + StringTable.GetString(2013413316), true);
        }
    }

    /// <summary>
    /// Bgrx(8) returns the 32-bit preset; any other width gets four equal components.
    /// </summary>
    public static ColorFormat Bgrx(int bits)
    {
        if (bits == 8)
        {
            return bgrx32;
        }

        return new ColorFormat(new int[4]
        {
            bits, bits, bits, bits
        }, ColorSpace.Bgr, StringTable.GetString(2013413322));
    }

    public static ColorFormat Bgr(int bits)
    {
        if (bits == 8)
        {
            return bgr24;
        }

        return new ColorFormat(new int[3]
        {
            bits, bits, bits
        }, ColorSpace.Bgr, StringTable.GetString(2013413297));
    }

    public static ColorFormat YCbCr(int bits)
    {
        if (bits == 8)
        {
            return yCbCr24;
        }

        return new ColorFormat(new int[3]
        {
            bits, bits, bits
        }, ColorSpace.YCbCr, StringTable.GetString(2013413240));
    }

    public static ColorFormat YCbCrOf(int y, int cb, int cr)
    {
        if (y == 8 && cb == 8 && cr == 8)
        {
            return yCbCr24;
        }

        return new ColorFormat(new int[3]
        {
            y, cb, cr
        }, ColorSpace.YCbCr, StringTable.GetString(2013413240));
    }

    /// <summary>
    /// Cmyk(8) returns cmyk32; other widths get four equal components under the name string that
    /// cmyk32 uses.
    /// </summary>
    public static ColorFormat Cmyk(int bits)
    {
        if (bits == 8)
        {
            return cmyk32;
        }

        return new ColorFormat(new int[4]
        {
            bits, bits, bits, bits
        }, ColorSpace.Cmyk, StringTable.GetString(2013409290));
    }

    public static ColorFormat CmykOf(int cyan, int magenta, int yellow, int black)
    {
        if (cyan == 8 && magenta == 8 && yellow == 8 && black == 8)
        {
            return cmyk32;
        }

        return new ColorFormat(new int[4]
        {
            cyan, magenta, yellow, black
        }, ColorSpace.Cmyk, StringTable.GetString(2013409290));
    }

    /// <summary>
    /// Always builds a new five-component CMYK format, even when every width is 8.
    /// </summary>
    public static ColorFormat Cmyk5(int cyan, int magenta, int yellow, int black, int extra)
    {
        return new ColorFormat(new int[5]
        {
            cyan, magenta, yellow, black, extra
        }, ColorSpace.Cmyk, StringTable.GetString(2013413287));
    }

    public static ColorFormat Ycck(int bits)
    {
        if (bits == 8)
        {
            return ycck32;
        }

        return new ColorFormat(new int[4]
        {
            bits, bits, bits, bits
        }, ColorSpace.Ycck, StringTable.GetString(2013413228));
    }

    /// <summary>
    /// CIE Lab formats are not cached, so each call builds a new instance.
    /// </summary>
    public static ColorFormat CieLab(int lightness, int a, int b)
    {
        return new ColorFormat(new int[3]
        {
            lightness, a, b
        }, ColorSpace.CieLab, StringTable.GetString(2013413291));
    }

    /// <summary>
    /// Matches only ColorFormat instances with the same key, in line with == and GetHashCode; null
    /// or any other type gives false.
    /// </summary>
    public override bool Equals(object obj)
    {
        bool result = false;
        if (obj is ColorFormat)
        {
            result = ((ColorFormat)obj).key == this.key;
        }

        return result;
    }

    public override int GetHashCode()
    {
        return this.key.GetHashCode();
    }

    public override string ToString()
    {
        return this.key;
    }
}
