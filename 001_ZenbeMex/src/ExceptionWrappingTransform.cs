/*
 * Block transform that writes through the engine's cfqc call and rethrows any CipherException2 as
 * a CodecException2 with code 20, passing the caught exception along.
 */
using System;

internal sealed class ExceptionWrappingTransform : BufferedBlockTransform
{
    internal ExceptionWrappingTransform(jgf d, bool e)
        : base(d, e)
    {
    }

    public override int WriteBlock(byte[] c1, int c1Offset, int c1Count, byte[] c2, int c2Offset)
    {
        // Fails when engine is null or not a jgf.
        if (!(base.engine is jgf cipher))
        {
            throw new InvalidOperationException();
        }
        try
        {
            return cipher.cfqc(c1, c1Offset, c1Count, c2, c2Offset);
        }
        catch (CipherException2 ex)
        {
            throw new CodecException2(20, ex);
        }
    }
}
