/*
 * Blends two packed 32-bit colours, treating the top byte as alpha and the lower three bytes as
 * channels. When the first colour's alpha is above zero, ClampChannel combines the alphas and the
 * subclass's BlendChannel combines each channel. Otherwise the second colour's alpha is scaled by
 * order/255 and its channels are copied.
 */
using System;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbEntities.AcDbProxyEntities.Subclasses.Pdf;
abstract class ColorBlenderBase2
{
    private ArgbColor4 opacitySubject;

    public abstract byte BlendChannel(
        byte note,
        byte picture,
        byte background,
        byte alphaN,
        byte alphaP);

    public ColorBlenderBase2(ArgbColor4 opacitySubject)
    {
        this.opacitySubject = opacitySubject;
    }

    public ArgbColor4 GetOwner()
    {
        return opacitySubject;
    }

    public virtual int Blend(int best, int notional, byte order)
    {
        byte maximum = (byte)(best >> 24);
        byte origin, ticket, receipt, vector, insurance, protagonist, equator, duration;
        byte leftover = (byte)(best >> 16);
        byte matching = (byte)(best >> 8);
        byte target = (byte)best;
        origin = (byte)(notional >> 24);
        ticket = (byte)(notional >> 16);
        receipt = (byte)(notional >> 8);
        vector = (byte)notional;
        if(0 < maximum)
        {
            insurance = ClampChannel(maximum, origin, order);
            protagonist = BlendChannel(leftover, ticket, order, maximum, origin);
            equator = BlendChannel(matching, receipt, order, maximum, origin);
            duration = BlendChannel(target, vector, order, maximum, origin);
        }
        else
        {
            insurance = (byte)(origin * order / 255d);
            protagonist = ticket;
            equator = receipt;
            duration = vector;
        }
        return insurance << 24 | protagonist << 16 | equator << 8 | duration;
    }

    protected byte BlendComponent(int bgA, int fgC, int fgA, int k, int oB)
    {
        // The result is (fgC·t + bgA·s·(1−t)) / (t + s·(1−t)), rounded, with t = k/255·oB/255 and
        // s = fgA/255.
        double template = k / 255d * (oB / 255d);
        double setup = fgA / 255d;
        return (byte)System.Math.Round((fgC * template + bgA * setup * (1d - template)) / (template + setup * (1d - template)));
    }

    protected byte Interpolate(int one, int two, int ps)
    {
        // Fixed-point interpolation with ps in 256ths: one=0, two=200 and ps=128 give 25600 >> 8 =
        // 100.
        return (byte)((one << 8) + (two - one) * ps >> 8);
    }

    protected byte ClampChannel(int four, int five, int six)
    {
        double three = 255d;
        // four + five·(1−four/255)·(six/255), capped at 255 and truncated: 100, 200 and 255 give
        // 221.57, which becomes 221.
        return (byte)System.Math.Min(three, four + five * (1d - four / 255d) * (six / 255d));
    }
}
