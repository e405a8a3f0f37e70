/*
 * Encodes a point as bytes and multiplies it by a scalar, using a multiplier taken from the object
 * returned by brqt().
 */
using System;

internal abstract class EcPointBase : IPoint
{
    /// <summary>
    /// When brre() is true, the encoding is a single zero byte. Otherwise the normalised point's x
    /// is used: when compressed it is prefixed by 3 or 2, chosen by kyk(); when uncompressed it is
    /// prefixed by 4 and followed by y.
    /// </summary>
    public override byte[] GetEncoded2(bool compressed)
    {
        if (brre())
        {
            return new byte[1];
        }

        IPoint normed = brrd();
        byte[] x = normed.brqx().ayhz();

        if (compressed)
        {
            byte[] encoded = new byte[x.Length + 1];
            encoded[0] = (byte)(normed.kyk() ? 3 : 2);
            Array.Copy(x, 0, encoded, 1, x.Length);
            return encoded;
        }

        byte[] y = normed.kyj().ayhz();

        byte[] result = new byte[x.Length + y.Length + 1];
        result[0] = 4;
        Array.Copy(x, 0, result, 1, x.Length);
        Array.Copy(y, 0, result, x.Length + 1, y.Length);
        return result;
    }

    public override IPoint Multiply(BigNumber2 k)
    {
        IProviderFactory multiplier = brqt().bhil();
        return multiplier.pau(this, k);
    }
}
