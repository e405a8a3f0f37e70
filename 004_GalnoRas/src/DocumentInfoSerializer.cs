/*
 * Writes and reads IndexedDocument records through a BinaryStreamCodec as three fields in a fixed
 * order: a UTF-16 path, a DateTime and a boolean. Arrays are written as an Int32 count followed by
 * that many records, so readers and writers must keep the same order.
 */
using System;
using GalnoRas.Search.Common;

internal sealed class DocumentInfoSerializer
{
    public static void WriteInfo(BinaryStreamCodec codec, IndexedDocument document)
    {
        codec.WriteUtf16String(document.aptl());
        codec.WriteDateTime(document.aptm());
        codec.WriteBoolean(document.aptn());
    }

    public static IndexedDocument ReadInfo(BinaryStreamCodec codec)
    {
        string path = codec.ReadUtf16String();
        DateTime modifiedDate = codec.ReadDateTime();
        bool delete = codec.ReadBoolean();
        // Only the path, date and flag are stored, so every document read back gets
        // DocumentSourceKind.File whatever kind it was written with.
        return new IndexedDocument(DocumentSourceKind.File, path, modifiedDate, delete);
    }

    public static void WriteInfos(BinaryStreamCodec codec, IndexedDocument[] documents)
    {
        codec.WriteInt32(documents.Length);
        for (int i = 0; i < documents.Length; i++)
        {
            WriteInfo(codec, documents[i]);
            continue;
        }
    }

    public static IndexedDocument[] ReadInfos(BinaryStreamCodec codec)
    {
        // The count prefix sets the array size before any record is read; a negative count makes
        // the allocation throw.
        IndexedDocument[] sources = new IndexedDocument[codec.ReadInt32()];
        for (int i = 0; i < sources.Length; i++)
        {
            sources[i] = ReadInfo(codec);
            continue;
        }

        return sources;
    }
}
