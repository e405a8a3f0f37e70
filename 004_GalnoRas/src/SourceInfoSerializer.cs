/*
 * Writes and reads index source records in a fixed binary layout: the kind as one byte, the key as
 * a UTF-16 string, the modification time, then a flag. The dictionary form writes an Int32 count
 * followed by that many records.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Writes and reads source information of indexed documents
/// </summary>
internal sealed class SourceInfoSerializer
{
    public static void WriteSourceInfo(BinaryStreamCodec writer, IndexedDocument info)
    {
        // Field order must match ReadSourceInfo exactly, because the reader relies on position
        // alone to tell the fields apart.
        writer.WriteByte((byte)info.GetKind());
        writer.WriteUtf16String(info.GetKey());
        writer.WriteDateTime(info.GetModificationTime());
        writer.WriteBoolean(info.GetFlag());
    }

    public static IndexedDocument ReadSourceInfo(BinaryStreamCodec reader)
    {
        byte kind = reader.ReadByte();
        string key = reader.ReadUtf16String();
        DateTime modificationTime = reader.ReadDateTime();
        bool flag = reader.ReadBoolean();
        return new IndexedDocument((GalnoRas.Search.Common.DocumentSourceKind)kind, key, modificationTime, flag);
    }

    public static void WriteSourceInfos(BinaryStreamCodec writer, Dictionary<string, IndexedDocument> infos)
    {
        // Only the values are written. The reader keys each record by its own GetKey, and
        // Dictionary.Add throws ArgumentException if two records share a key.
        writer.WriteInt32(infos.Count);
        foreach (KeyValuePair<string, IndexedDocument> pair in infos)
        {
            WriteSourceInfo(writer, pair.Value);
        }
    }

    public static Dictionary<string, IndexedDocument> ReadSourceInfos(BinaryStreamCodec reader)
    {
        int count = reader.ReadInt32();
        Dictionary<string, IndexedDocument> infos = new Dictionary<string, IndexedDocument>(count);
        for (int i = 0; i < count; i++)
        {
            IndexedDocument info = ReadSourceInfo(reader);
            infos.Add(info.GetKey(), info);
        }
        return infos;
    }
}
