/*
 * A search dictionary record that carries a GUID id and a dictionary type. One constructor builds
 * it from values, using the SearchDictionary record kind. The other reads the GUID and then a
 * variable-length integer type from a stream. The writing override emits the header, then the
 * GUID, then the type, matching the read order.
 */
using GalnoRas.Search.Dictionaries;
using System;
using System.IO;
internal sealed class SearchDictionary : ContentSerializer {
	private Guid dictionaryId=Guid.Empty;
	private DictionaryType dictionaryType;
	public SearchDictionary(int first, int second, int third, int fourth, Guid id, DictionaryType type) : base(new FileHeader(first, second, third, fourth, RecordKind2.SearchDictionary)) {
		dictionaryType = type;
		dictionaryId = id;
	}
	public SearchDictionary(FileHeader header, Stream stream) : base(header) {
		dictionaryId = BinarySerializer.ReadGuid(stream);
		dictionaryType = (DictionaryType)BinarySerializer.ReadVarInt(stream);
	}
	public Guid GetDictionaryId() {
		return dictionaryId;
	}
	public DictionaryType GetDictionaryType() {
		return dictionaryType;
	}
	public override void __n805860f32ba0bbbba2e99c4e(Stream stream) {
		__n805860f32ba0bbbba2e99c4e().Save(stream);
		BinarySerializer.Write(GetDictionaryId(), stream);
		BinarySerializer.WriteVarInt((int)GetDictionaryType(), stream);
	}
}
