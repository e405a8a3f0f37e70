/*
 * Writes integers big-endian and raw byte ranges to an IByteStream, and creates digest streams for
 * a codec profile or format. CreateDigest picks a base digest by key. It wraps that digest in a
 * BoundedStream when the key is Identifier020 or when GetPosition differs from the requested size.
 */
using System;

internal static class ScopeFactory
{
    public static void WriteInt32(int value, IByteStream output)
    {
        // Most significant byte first: 0x01020304 writes 01, 02, 03, 04.
        output.WriteByte((byte)(value >> 24));
        output.WriteByte((byte)(value >> 16));
        output.WriteByte((byte)(value >> 8));
        output.WriteByte((byte)value);
    }

    public static void WriteInt16(short value, IByteStream output)
    {
        output.WriteByte((byte)(value >> 8));
        output.WriteByte((byte)value);
    }

    public static void WriteBytes(byte[] data, IByteStream output)
    {
        output.WriteChunk(data, 0, data.Length);
    }

    public static void WriteByteRange(byte[] data, int offset, int length, IByteStream output)
    {
        output.WriteChunk(data, offset, length);
    }

    public static int GetByteLength(OwnerRef3 owner)
    {
        if (owner == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077811419));
        }
        FormatKind format = owner.cqgj();
        // Shifts depth left by step, so depth 3 with step 2 gives 12.
        return format.GetDepth() << format.GetStep();
    }

    internal static IByteStream CreateOutput(CodecProfile profile)
    {
        return CreateDigest(profile.Kind(), profile.BitWidth());
    }

    internal static IByteStream CreateOutputFromPair(FormatKind format)
    {
        return CreateDigest(format.GetSource(), format.GetDepth());
    }

    private static IByteStream CreateDigest(ResourceKey2 key, int outputSize)
    {
        IByteStream digest = CreateBaseDigest(key);
        if (CipherSuites.Identifier020.aszc(key) || digest.GetPosition() != outputSize)
        {
            return new BoundedStream(digest, outputSize);
        }
        return digest;
    }

    private static IByteStream CreateBaseDigest(ResourceKey2 key)
    {
        if (CipherSuites.Identifier003.aszc(key))
        {
            return Checksum.ciod(CipherSuites.Identifier003);
        }
        if (CipherSuites.Identifier020.aszc(key))
        {
            // Identifier020 keys get a digest built from Identifier014, and any key other than
            // these two throws with the key in the message.
            return Checksum.ciod(CipherSuites.Identifier014);
        }
        throw new FieldException(StringTable2.Lookup(-2077811374) + key);
    }

    internal sealed class BoundedStream : IByteStream
    {
        private readonly IByteStream inner;
        private readonly int outputSize;

        internal BoundedStream(IByteStream stream, int size)
        {
            inner = stream;
            outputSize = size;
        }
    }
}
