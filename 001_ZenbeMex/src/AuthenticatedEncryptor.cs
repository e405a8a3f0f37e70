/*
 * Maps an input of the exact length the source's settings require to a fixed-length output. The
 * input and the source's secret go through iwg.cdeq, a 256-bit HashEngine is run over the results,
 * and ConditionalCopy then picks between two hash buffers by the segment's length field, with no
 * branch on that value.
 */
using System;

internal sealed class AuthenticatedEncryptor : IDataEncoder
{
    private readonly StreamNode source;

    public AuthenticatedEncryptor(StreamNode source)
    {
        this.source = source ?? throw new ArgumentNullException(StringTable.cgza(1246115542));
    }

    
    public byte[] Encode(byte[] input)
    {
        RasterCodecBase settings;
        settings = this.source.avro().dwff();
        if (input == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246115523));
        }
        if (input.Length != settings.ehmq())
        {
            throw new ArgumentException(StringTable.cgza(1246115512));
        }
        byte[] fallbackKey, derivedKey;
        byte[] secret;
        secret = this.source.anjj();
        iwg decoder = new iwg(settings);
        ByteSegment segment;
        segment = decoder.cdeq(input, secret);
        derivedKey = segment.data;
        int valid;
        valid = segment.length;
        HashEngine hash;
        hash = new HashEngine(256);
        fallbackKey = new byte[hash.aaop()];
        hash.aaoo(derivedKey, 0, derivedKey.Length);
        hash.aaoo(fallbackKey, 0);
        hash.aaoo(secret, settings.ehmm(), settings.ehmd());
        hash.aaoo(input, 0, input.Length);
        hash.aaoo(derivedKey, 0);
        // valid is cast to byte and must be 0 or 1: 1 copies derivedKey over fallbackKey, and 0
        // keeps fallbackKey as it is.
        ConditionalCopy(fallbackKey, derivedKey, (byte)valid);
        byte[] result;
        result = ArrayComparer.bxfw(fallbackKey, 0, settings.ehme());
        Array.Clear(fallbackKey, 0, fallbackKey.Length);
        return result;
    }

    private static void ConditionalCopy(byte[] target, byte[] source, byte condition)
    {
        // Negation turns 1 into the mask 0xFF and 0 into 0x00, so each byte either takes the
        // source byte or stays put. Any other value mixes bits, and source must be at least as
        // long as target.
        condition = (byte)(~condition + 1);
        for (int i = 0; i < target.Length; i++)
        {
            target[i] ^= (byte)(condition & (source[i] ^ target[i]));
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetLength()
    {
        return this.source.avro().dwff().ehmq();
    }
}
