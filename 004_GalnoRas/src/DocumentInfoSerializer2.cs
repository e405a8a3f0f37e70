/// <summary>
/// Writes and reads indexed-document records through the binary codec in one fixed field order: a
/// byte for the source kind, a UTF-16 string, a date, then a flag. The collection form writes a
/// 32-bit count followed by the dictionary values only; on reading, each record's string field
/// becomes its key, so the original keys are not kept and the read order must mirror the write
/// order exactly.
/// </summary>
internal static class DocumentInfoSerializer2
{
	public static void WriteDocumentInfo(BinaryStreamCodec codec, IndexedDocument document)
	{
		codec.WriteByte((byte)document.aptk());
		codec.WriteUtf16String(document.aptl());
		codec.WriteDateTime(document.aptm());
		codec.WriteBoolean(document.aptn());
	}

	public static IndexedDocument ReadDocumentInfo(BinaryStreamCodec codec)
	{
		byte aptk = codec.ReadByte();
		string text = codec.ReadUtf16String();
		System.DateTime modifiedDate = codec.ReadDateTime();
		bool flag = codec.ReadBoolean();
		return new IndexedDocument((GalnoRas.Search.Common.DocumentSourceKind)aptk, text, modifiedDate, flag);
	}

	public static void WriteDocumentInfos(BinaryStreamCodec codec, System.Collections.Generic.Dictionary<string, IndexedDocument> documents)
	{
		codec.WriteInt32(documents.Count);
		foreach (System.Collections.Generic.KeyValuePair<string, IndexedDocument> item in documents)
		{
			WriteDocumentInfo(codec, item.Value);
		}
	}

	public static System.Collections.Generic.Dictionary<string, IndexedDocument> ReadDocumentInfos(BinaryStreamCodec codec)
	{
		int num = codec.ReadInt32();
		System.Collections.Generic.Dictionary<string, IndexedDocument> dictionary = new System.Collections.Generic.Dictionary<string, IndexedDocument>(num);
		for (int i = 0; i < num; i++)
		{
			IndexedDocument document = ReadDocumentInfo(codec);
			// Dictionary.Add throws on a repeated key, so two records with the same string field
			// make the whole read fail.
			dictionary.Add(document.aptl(), document);
		}
		return dictionary;
	}
}
