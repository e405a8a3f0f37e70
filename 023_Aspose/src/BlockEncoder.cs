/*
 * Encodes pixel blocks by handing each block straight to X.cMiFd, after ValidateParameters has
 * checked that X is set and that a codec can be found.
 */
using System;

internal sealed class BlockEncoder : PixelConverter4
{
    public BlockEncoder()
    {
    }

    protected override void ValidateParameters()
    {
        if (X == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596720339));
        }
        CodecId codecId = 0;
        if (F != null)
        {
            codecId = DefaultCodecs.DefaultCodec(F);
        }
        // Throws when F yields no default codec, j is 0 and DefaultFactory.d() is not (Logger)1.
        if (codecId == 0 && j == 0 && DefaultFactory.d() != (Logger)1)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596720339), ResourceCache.Lookup(596720084));
        }
    }

    protected override void EncodeBlock(byte[] input, int inputOffset, int columns, int rows, int inputStride, byte[] output, int outputOffset, int outputStride)
    {
        X.cMiFd(e, input, inputOffset, columns, rows, inputStride, this.t, output, outputOffset);
    }
}
