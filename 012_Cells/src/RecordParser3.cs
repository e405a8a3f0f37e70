/*
 * Reads typed records from a ByteSource into drawing objects on the worksheet and returns when a
 * 342 record arrives. A 343 record creates an ObjectRecord, adds it to the worksheet's object list
 * and makes it current. Later 347 and 349 records append to that object's ObjectSubRecord, which
 * is created on first use, so they rely on an earlier 343. Every other type is skipped by reading
 * its 32-bit length and skipping that many bytes.
 */
using System;
using System.Diagnostics.CodeAnalysis;

internal sealed class RecordParser3
{
  private int recordType;
  private byte[] recordData;
  private int recordLength;
  [Tracked]
  private ByteSource source;
  [Tracked]
  private Worksheet3 worksheet;
  private ObjectRecord currentObject;

  internal RecordParser3(Worksheet3 a)
  {
    this.worksheet = a;
  }

  internal void ReadRecords(ByteSource a)
  {
    this.source = a;
    while (true)
    {
      this.recordType = a.Fill();
      switch (this.recordType)
      {
        case 342:
          return;
        case 343:
          this.ReadObjectHeader();
          break;
        case 347:
          this.ReadObjectData();
          break;
        case 349:
          this.ReadCompanion();
          break;
        default:
          this.recordLength = a.ReadInt32();
          a.Skip(this.recordLength);
          break;
      }
    }
  }

  private void ReadObjectData()
  {
    this.recordData = this.source.ReadRemaining();
    if (this.currentObject.GetSubRecord() == null)
      this.currentObject.SetSubRecord(new ObjectSubRecord());
    ObjectSubRecord subRecord = this.currentObject.GetSubRecord();
    int startIndex = 0;
    subRecord.Append(BitConverter.ToInt32(this.recordData, startIndex));
    // Bytes 4 to 23 are passed over, so the string is read from offset 24.
    startIndex += 24;
    subRecord.Append(BinaryCodec.ReadBoundedString(this.recordData, startIndex));
  }

  private void ReadObjectHeader()
  {
    this.recordData = this.source.ReadRemaining();
    this.currentObject = new ObjectRecord(this.worksheet);
    this.worksheet.GetObjects().Add(this.currentObject);
    int startIndex = 0;
    this.currentObject.Bounds = BinaryCodec.ReadBounds(this.recordData, startIndex);
    // After the 16 bytes of bounds, 4 more bytes are skipped, so the object type is read at offset
    // 20 and the options at offset 60.
    startIndex += 16;
    startIndex += 4;
    this.currentObject.SetObjectType(BitConverter.ToInt32(this.recordData, startIndex));
    startIndex += 40;
    this.currentObject.SetOptions(BitConverter.ToInt32(this.recordData, startIndex));
  }

  private void ReadCompanion()
  {
    this.recordData = this.source.ReadRemaining();
    if (this.currentObject.GetSubRecord() == null)
      this.currentObject.SetSubRecord(new ObjectSubRecord());
    this.currentObject.GetSubRecord().Append(CompanionLoader.Load(this.recordData));
  }
}
