/*
 * Reads one tagged block from a stream and turns its payload into a BinaryRecord. A 7-byte header
 * holds a 4-byte big-endian signature that must be one of two accepted values, a 2-byte id and a
 * name-length byte. A padded name, a 4-byte length and the payload follow. The id picks a decoder
 * from a static table filled once by the static constructor and keyed by each decoder's
 * GetVersion; ReaderFactory6 handles ids not in the table. Every read goes through ReadExact,
 * which rethrows stream errors as PsdErrorWrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal sealed class ObjectRegistry2
{
    /// <summary>
    /// Maps a boxed int id to its IBlobDecoder. A later decoder with the same GetVersion would
    /// replace an earlier one, because the Hashtable indexer overwrites.
    /// </summary>
    private static readonly Hashtable decoders;
    private static readonly ReaderFactory6 fallbackDecoder;

    static ObjectRegistry2()
    {
        decoders = new Hashtable();
        fallbackDecoder = new ReaderFactory6();
        GuideResourceParser val = new GuideResourceParser();
        ThumbnailDecoder val2 = new ThumbnailDecoder();
        PlanarRgbDecoder val3 = new PlanarRgbDecoder();
        EntityDecoder val4 = new EntityDecoder();
        PsdFormatLoader val5 = new PsdFormatLoader();
        HeaderReader10 val6 = new HeaderReader10();
        DataLoader val7 = new DataLoader();
        RecordHeaderReader val8 = new RecordHeaderReader();
        ObjectFactory5 val9 = new ObjectFactory5();
        BlockReader val10 = new BlockReader();
        VersionResourceParser val11 = new VersionResourceParser();
        HeaderBlobSerializer val12 = new HeaderBlobSerializer();
        FileHeaderParser val13 = new FileHeaderParser();
        PacketHeaderParser val14 = new PacketHeaderParser();
        Int16ArraySerializer val15 = new Int16ArraySerializer();
        PayloadFactory val16 = new PayloadFactory();
        IntArrayDecoder val17 = new IntArrayDecoder();
        ResourceTableReader2 val18 = new ResourceTableReader2();
        HeaderParser3 val19 = new HeaderParser3();
        ProxyHeaderFactory val20 = new ProxyHeaderFactory();
        HeaderParser5 val21 = new HeaderParser5();
        HeaderParser6 val22 = new HeaderParser6();
        ReadOnlyMarkerFactory val23 = new ReadOnlyMarkerFactory();
        RecordDescriptorFactory val24 = new RecordDescriptorFactory();
        ObjectFactory6 val25 = new ObjectFactory6();
        RasterImageLoader2 val26 = new RasterImageLoader2();
        ColorDecoder val27 = new ColorDecoder();
        HeaderDecoder val28 = new HeaderDecoder();
        DataDecoder val29 = new DataDecoder();
        decoders[val.GetVersion()] = val;
        decoders[val2.GetVersion()] = val2;
        decoders[val3.GetVersion()] = val3;
        decoders[val4.GetVersion()] = val4;
        decoders[val5.GetVersion()] = val5;
        decoders[val6.GetVersion()] = val6;
        decoders[val7.GetVersion()] = val7;
        decoders[val8.GetVersion()] = val8;
        decoders[val9.GetVersion()] = val9;
        decoders[val10.GetVersion()] = val10;
        decoders[val11.GetVersion()] = val11;
        decoders[val12.GetVersion()] = val12;
        decoders[val13.GetVersion()] = val13;
        decoders[val14.GetVersion()] = val14;
        decoders[val15.GetVersion()] = val15;
        decoders[val16.GetVersion()] = val16;
        decoders[val17.GetVersion()] = val17;
        decoders[val18.GetVersion()] = val18;
        decoders[val19.GetVersion()] = val19;
        decoders[val20.GetVersion()] = val20;
        decoders[val21.GetVersion()] = val21;
        decoders[val22.GetVersion()] = val22;
        decoders[val23.GetVersion()] = val23;
        decoders[val24.GetVersion()] = val24;
        decoders[val25.GetVersion()] = val25;
        decoders[val26.GetVersion()] = val26;
        decoders[val27.GetVersion()] = val27;
        decoders[val28.GetVersion()] = val28;
        decoders[val29.GetVersion()] = val29;
    }

    public static BinaryRecord ReadObject(StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923770925));
        }
        // The fixed header holds the signature in bytes 0-3, the id in bytes 4-5 and the name
        // length in byte 6.
        byte[] array = new byte[7];
        ReadExact(stream, array, null);
        int num = BigEndianConverter.ReadInt32BigEndian(array, 0);
        // Any signature other than the two listed cases stops the read with PsdErrorWrapper before
        // more bytes are taken.
        switch (num)
        {
        default:
            throw new PsdErrorWrapper(ResourceStrings2.GetString(-923770920), (BinaryRecord)null);
        case 943868237:
        case 1298486113:
        {
            int num2 = BigEndianConverter.ReadInt16BigEndian(array, 4);
            byte b = array[6];
            byte b2 = b;
            // The length byte plus the name must total an even count, so a pad byte is read when b
            // + 1 is odd. With b = 4, 5 bytes are read (1 + 5 = 6); with b = 3, 3 are read. Only b
            // bytes are decoded, so the pad never reaches the name.
            if ((b + 1) % 2 != 0)
            {
                b2++;
            }
            array = new byte[(int)b2];
            ReadExact(stream, array, null);
            string text = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320697)).GetString(array, 0, b);
            array = new byte[4];
            ReadExact(stream, array, null);
            int num3 = BigEndianConverter.ReadInt32BigEndian(array, 0);
            // A negative length is rejected before any payload buffer is allocated.
            if (num3 < 0)
            {
                throw new PsdErrorWrapper(ResourceStrings2.GetString(-923771035), (BinaryRecord)null);
            }
            array = ReadBlock(stream, num3);
            // Odd-length payloads are followed by one pad byte, which is skipped so the stream
            // sits at the next block.
            if (num3 % 2 != 0)
            {
                stream.Seek(1L, SeekOrigin.Current);
            }
            // Hashtable compares boxed ints by value, so num2 finds the decoder added under the
            // same GetVersion.
            BinaryRecord obj = ((!decoders.ContainsKey(num2)) ? fallbackDecoder.Decode(array) : ((IBlobDecoder)decoders[num2]).Decode(array));
            obj.Name = text;
            obj.Level = (short)num2;
            obj.Signature = num;
            return obj;
        }
        }
    }

    /// <summary>
    /// Returns exactly length bytes. Up to 81920 bytes are read in one buffer. Larger blocks are
    /// read in 81920-byte chunks, so 200000 gives 81920, 81920 and 36160, then joined; a read that
    /// fails partway fails before the full-size array exists.
    /// </summary>
    private static byte[] ReadBlock(StreamContainer stream, int length)
    {
        const int chunkSize = 81920;
        if (length <= chunkSize)
        {
            byte[] block = new byte[length];
            ReadExact(stream, block, null);
            return block;
        }
        List<byte[]> chunks = new List<byte[]>();
        int remaining = length;
        while (remaining > 0)
        {
            byte[] chunk = new byte[Math.Min(chunkSize, remaining)];
            ReadExact(stream, chunk, null);
            chunks.Add(chunk);
            remaining -= chunk.Length;
        }
        byte[] result = new byte[length];
        int offset = 0;
        foreach (byte[] chunk in chunks)
        {
            Buffer.BlockCopy(chunk, 0, result, offset, chunk.Length);
            offset += chunk.Length;
        }
        return result;
    }

    /// <summary>
    /// Any exception from stream.Read becomes a PsdErrorWrapper carrying the given record, which is
    /// null at every call here, together with the original exception.
    /// </summary>
    private static void ReadExact(StreamContainer stream, byte[] buffer, BinaryRecord record)
    {
        try
        {
            stream.Read(buffer);
        }
        catch (Exception ex)
        {
            throw new PsdErrorWrapper(ResourceStrings2.GetString(-923771104), record, ex);
        }
    }
}
