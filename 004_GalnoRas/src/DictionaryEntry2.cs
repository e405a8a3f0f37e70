/*
 * Record holding a dictionary id, a dictionary type and a byte payload behind a FileHeader tagged
 * RecordKind2.DictionaryEntry. One constructor takes the values directly. The other reads the
 * three fields from a stream after the caller has already read the header. Serialize writes the
 * header and then the same fields in the same order: the Guid, the type as a variable-length int,
 * then the byte array.
 */
using GalnoRas.Search.Dictionaries;
using System;
using System.IO;

#nullable disable
internal sealed class DictionaryEntry2 : ContentSerializer
{
  private Guid dictionaryId;
  private DictionaryType dictionaryType;
  private byte[] payload;

  public DictionaryEntry2(
    int field1,
    int field2,
    int field3,
    int field4,
    Guid dictionaryId,
    DictionaryType dictionaryType,
    byte[] payload)
    : base(new FileHeader(field1, field2, field3, field4, RecordKind2.DictionaryEntry))
  {
    this.SetDictionaryId(dictionaryId);
    this.SetDictionaryType(dictionaryType);
    this.SetPayload(payload);
  }

  public DictionaryEntry2(FileHeader header, Stream stream)
    : base(header)
  {
    // This read order must match the write order in Serialize, or a round trip misreads the
    // fields.
    this.SetDictionaryId(BinarySerializer.ReadGuid(stream));
    this.SetDictionaryType((DictionaryType) BinarySerializer.ReadVarInt(stream));
    this.SetPayload(BinarySerializer.ReadBytes(stream));
  }

  public Guid GetDictionaryId() => this.dictionaryId;

  private void SetDictionaryId(Guid value) => this.dictionaryId = value;

  public DictionaryType GetDictionaryType() => this.dictionaryType;

  private void SetDictionaryType(DictionaryType value) => this.dictionaryType = value;

  public byte[] GetPayload() => this.payload;

  private void SetPayload(byte[] value) => this.payload = value;

  public override void Serialize(Stream stream)
  {
    this.GetHeader().Save(stream);
    BinarySerializer.Write(this.GetDictionaryId(), stream);
    BinarySerializer.WriteVarInt((int) this.GetDictionaryType(), stream);
    BinarySerializer.Write(this.GetPayload(), stream);
  }
}
