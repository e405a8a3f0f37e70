/*
 * Pixel format settings built from defaults, from a copy of another instance, or from values read
 * through a PixelInfoReader. Each constructor first sets the same three defaults (6, 8 and
 * Truecolor) and then fills the remaining values through the overloaded tqc and
 * __n88d133147f96908b300a12e6 setters. Three shared static arrays hold lists of bit depths.
 */
using System.Xml.Serialization;

internal sealed partial class PixelFormatInfo : SettingsBase
{
    /// <summary>
    /// Runs once before the type is first used, filling the three shared depth arrays: {1,2,4,8},
    /// {8} and {8,16}.
    /// </summary>
    static PixelFormatInfo()
    {
        byte[] lowDepths;
        byte[] byteDepth;
        byteDepth = new byte[1]{8,};
        byte[] wideDepths;
        wideDepths = new byte[2]{8,16};
        lowDepths = new byte[4]{1,2,4,8};
        tpu = lowDepths;
        tpv = byteDepth;
        tpw = wideDepths;
    }

    public PixelFormatInfo()
    {
        // The copy and reader constructors repeat these same three defaults before applying their
        // own values.
        tpx = 6;
        tpy = 8;
        tpz = ColorType.Truecolor;
    }

    /// <summary>
    /// After resetting the defaults, this copies each value from source through its getter and the
    /// matching setter overload; aipc is the only value copied directly as a field.
    /// </summary>
    public PixelFormatInfo(PixelFormatInfo source) : base (source)
    {
        tpx = 6;
        tpy = 8;
        tpz = ColorType.Truecolor;
        this.tqc(source.alow());
        this.tqc(source.tqc());
        this.tqc(source.alov());
        this.tqc(source.alou());
        __n88d133147f96908b300a12e6(source.__n88d133147f96908b300a12e6());
        this.tqc(source.alox());
        aipc = source.aipc;
    }

    /// <summary>
    /// Fills the instance from the reader's results; resolution and the indexed-color value are
    /// assigned only under the conditions checked below.
    /// </summary>
    internal PixelFormatInfo(PixelInfoReader reader)
    {
        tpx = 6;
        tpy = 8;
        tpz = ColorType.Truecolor;
        this.tqc(reader.aiyw());
        this.tqc(reader.aiyv());
        aipc = reader.__nd6a4d18376fb3aba6125db89();
        // Only an prilatro() result of exactly 1 gives true; 0 and every other value give false.
        this.tqc(reader.prilatro() == 1);
        this.tqc(reader.aizf());
        // A ResolutionSize is built from aiza and aizh only when aizj returns true; otherwise this
        // constructor assigns no resolution.
        if (reader.aizj())
        {
            __n88d133147f96908b300a12e6(new ResolutionSize(reader.aiza(),reader.aizh()));
        }
        // Only IndexedColor takes this branch, so truecolor and every other color type skip the
        // aizb value.
        if (reader.aiyw() == ColorType.IndexedColor)
        {
            __n88d133147f96908b300a12e6(reader.aizb());
        }
    }
}
