/*
 * A stateless LFz implementation shared through d. Its int methods hand back their first argument,
 * its two void methods throw GFj(80), LFziFm returns false, and LFziFt and LFziFn wrap byte
 * ranges.
 */
using System;

internal sealed class ZFz : LFz
{
    public static readonly ZFz d = new ZFz();

    public int LFziFd(int d)
    {
        return d;
    }

    public int LFziFc(int d, int v)
    {
        return d;
    }

    public int LFziFv(int d)
    {
        return d;
    }

    public WFz LFziFt(long d, short v, OFj c, int t, byte[] n, int B, int b)
    {
        // For example, t = 4 and b = 10 give a 14-byte array holding four leading zeros, with the
        // copied bytes at 4..13.
        byte[] bytes = new byte[t + b];
        Array.Copy(n, B, bytes, t, b);
        return new WFz(bytes, 0, bytes.Length, v);
    }

    public hFz LFziFn(long d, short v, OFj c, byte[] t, int n, int B)
    {
        return new hFz(t, n, B, v);
    }

    public void LFziFB()
    {
        throw new GFj(80);
    }

    public void LFziFb()
    {
        throw new GFj(80);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool LFziFm()
    {
        return false;
    }
}
