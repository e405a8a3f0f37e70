/*
 * Writes big-endian integers and raw byte ranges into a ByteWriter3, works out a size from a
 * ChainEntry, and builds output writers for a BlockCipher or a RecordKind5. GetWriterStream and
 * GetStream both lead into CreateWriter with a key and a size. CreateWriter picks a base writer
 * for the key in CreateBaseWriter. It then wraps that writer in a LimitedStream when the key
 * matches ColorModes.zzb or the base writer's Offset is not the requested size.
 */
using System;
using System.Runtime.CompilerServices;
using ZenbeMex;

internal static class ByteWriter2
{
    /// <summary>
    /// Emits the four bytes most significant first: 0x01020304 writes 01, 02, 03, 04.
    /// </summary>
    public static void WriteInt( int value,  ByteWriter3 output)
    {
        output.WriteByte( ( byte )(value >> 24));
        output.WriteByte( ( byte )(value >> 16));
        output.WriteByte( ( byte )(value >> 8));
        output.WriteByte( ( byte )value);
    }

    /// <summary>
    /// The shift sign-extends the short, but each byte cast keeps only the low eight bits, so -2
    /// (0xFFFE) writes FF then FE.
    /// </summary>
    public static void WriteShort( short value,  ByteWriter3 output)
    {
        output.WriteByte( ( byte )(value >> 8));
        output.WriteByte( ( byte )value);
    }

    public static void WriteBytes( byte[] data,  ByteWriter3 output)
    {
        output.Write( data, 0, data.Length);
    }

    public static void WriteByteRange( byte[] data,  int offset,  int count,  ByteWriter3 output)
    {
        output.Write( data,  offset,  count);
    }

    /// <summary>
    /// The result is GetBits shifted left by GetSlot, that is GetBits times two to the power
    /// GetSlot: bits 3 and slot 4 give 48. A null entry throws before any call.
    /// </summary>
    public static int GetStreamSize( ChainEntry entry)
    {
        if (entry == null)
        {
            throw new ArgumentNullException( StringTable.cgza(1246115666));
        }
        RecordKind5 record = entry.efie();
        return record.GetBits() << record.GetSlot();
    }

    internal static ByteWriter3 GetWriterStream( BlockCipher cipher)
    {
        return CreateWriter( cipher.bpvr(), cipher.bpvm());
    }

    internal static ByteWriter3 GetStream( RecordKind5 record)
    {
        return CreateWriter( record.GetFamily(), record.GetBits());
    }

    /// <summary>
    /// Returns the base writer itself unless the key matches zzb or its Offset differs from size;
    /// in those cases a LimitedStream with size as its limit is returned instead.
    /// </summary>
    private static ByteWriter3 CreateWriter( ItemKey2 key,  int size)
    {
        ByteWriter3 baseWriter = CreateBaseWriter( key);
        if (ColorModes.zzb.bqoy( key) || baseWriter.Offset() != size)
        {
            return new ByteWriter2.LimitedStream(baseWriter, size);
        }
        return baseWriter;
    }

    /// <summary>
    /// Accepts just two keys. A key matching zzb gets a writer built from ColorModes.zyv, not zzb.
    /// Any other key throws ProcessingException4 with the key appended to the message.
    /// </summary>
    private static ByteWriter3 CreateBaseWriter( ItemKey2 key)
    {
        if (ColorModes.zyk.bqoy(key))
        {
            return ByteUtils.aruc(ColorModes.zyk);
        }
        if (ColorModes.zzb.bqoy(key))
        {
            return ByteUtils.aruc(ColorModes.zyv);
        }
        throw new ProcessingException4(StringTable.cgza(1246115663) + key);
    }

    /// <summary>
    /// Wraps another ByteWriter3 together with a fixed limit; the members shown here only store the
    /// two values.
    /// </summary>
    internal sealed class LimitedStream : ByteWriter3
    {
        private readonly ByteWriter3 inner;

        private readonly int limit;

        internal LimitedStream( ByteWriter3 inner,  int limit)
        {
            this.inner = inner;
            this.limit = limit;
        }
    }
}
