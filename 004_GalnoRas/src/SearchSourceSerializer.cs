/*
 * Writes and reads indexed document entries in a fixed binary order: the path as a UTF-16 string,
 * then the modification time, then the flag. Arrays are prefixed with an Int32 count. Each read
 * must consume fields in the order they were written, or every later field is misread.
 */
using System;
using GalnoRas.Search.Common;

internal static class SearchSourceSerializer
{
    public static void WriteSource(BinaryStreamCodec writer, IndexedDocument document)
    {
        writer.WriteUtf16String(document.GetPath());
        writer.WriteDateTime(document.GetModificationTime());
        writer.WriteBoolean(document.GetFlag());
    }

    public static IndexedDocument ReadSource(BinaryStreamCodec reader)
    {
        string path = reader.ReadUtf16String();
        DateTime modificationTime = reader.ReadDateTime();
        bool flag = reader.ReadBoolean();
        // The source kind is not stored, so every entry read back is DocumentSourceKind.File.
        return new IndexedDocument(DocumentSourceKind.File, path, modificationTime, flag);
    }

    public static void WriteSources(BinaryStreamCodec writer, IndexedDocument[] documents)
    {
        writer.WriteInt32(documents.Length);
        for (int i = 0; i < documents.Length; i++)
        {
            WriteSource(writer, documents[i]);
            continue;
        }
    }

    public static IndexedDocument[] ReadSources(BinaryStreamCodec reader)
    {
        // A count of zero yields an empty array. A negative count makes the array allocation throw
        // OverflowException.
        IndexedDocument[] documents = new IndexedDocument[reader.ReadInt32()];
        for (int i = 0; i < documents.Length; i++)
        {
            documents[i] = ReadSource(reader);
            continue;
        }

        return documents;
    }
}
