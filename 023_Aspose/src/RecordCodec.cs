/*
 * Converts lists of RawPacket records to and from one byte array. ToBytes writes the records back
 * to back, each as a header, a 16-bit value, a string and a byte array. FromBytes reads records in
 * that same order until the stream is exhausted, so both sides must agree on the BinaryFormat
 * layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

internal static class RecordCodec
{
    internal static byte[] ToBytes(IEnumerable<RawPacket> clutMaps)
    {
        if (clutMaps == null)
        {
            throw new ArgumentNullException("clutMaps");
        }

        using (MemoryStream mStream = new MemoryStream())
        {
            BinaryWriter bWriter = new BinaryWriter(mStream);

            try
            {
                foreach (RawPacket item in clutMaps)
                {
                    WriteClutMap(bWriter, item);
                }

                // The buffer is copied out before the finally block disposes the writer, and an
                // empty sequence yields an empty array.
                return mStream.ToArray();
            }
            finally
            {
                bWriter.Dispose();
            }
        }
    }
    internal static byte[] ToBytesSingle(RawPacket clutMap)
    {
        if (clutMap == null)
        {
            throw new ArgumentNullException("clutMap");
        }

        // Wraps the single record in a one-element array, so the output matches what ToBytes gives
        // for a list holding just that record.
        return ToBytes(new[] { clutMap });
    }
    internal static List<RawPacket> FromBytes(byte[] clutMapData)
    {
        if (clutMapData == null)
        {
            throw new ArgumentNullException("clutMapData");
        }

        MemoryStream mStream = new MemoryStream(clutMapData);
        try
        {
            BinaryReader bReader = new BinaryReader(mStream);
            try
            {
                return ReadClutMaps(bReader);
            }
            finally
            {
                bReader.Dispose();
            }
        }
        finally
        {
            mStream.Dispose();
        }
    }
    private static void WriteClutMap(BinaryWriter writer, RawPacket clutMap)
    {
        BinaryFormat.WriteHeader(writer);
        BinaryFormat.WriteInt16(writer, clutMap.d());
        BinaryFormat.WriteString(writer, clutMap.mpy());
        BinaryFormat.WriteByteArray(writer, clutMap.mpz());
    }
    private static List<RawPacket> ReadClutMaps(BinaryReader reader)
    {
        List<RawPacket> result = new List<RawPacket>();

        // No record count is stored, so the loop ends only when the position reaches the stream
        // length, and empty input returns an empty list.
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            result.Add(ReadClutMap(reader));
        }

        return result;
    }
    private static RawPacket ReadClutMap(BinaryReader reader)
    {
        BinaryFormat.ReadHeader(reader);
        return new RawPacket(BinaryFormat.ReadInt16(reader), BinaryFormat.ReadString(reader), BinaryFormat.ReadByteArray(reader));
    }
}
