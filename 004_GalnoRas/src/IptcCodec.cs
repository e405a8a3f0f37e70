/*
 * Reads and writes IPTC datasets in their binary form, each being a 28 marker byte, record number,
 * dataset number, length and data. ReadIptcDataSetsList seeks to the offset passed as length and
 * gathers raw records until the marker is missing or the data runs short. It then hands the
 * records to IptcConverter2. Writing goes the other way: the converter runs first, then the byte
 * layout is written.
 */
using GalnoRas.Metadata.Standards.Iptc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class IptcCodec : IIptcCodec
{
  private readonly IptcConverter2 converter;
  private readonly Encoding encoding;

  public IptcCodec(Encoding encoding)
  {
    this.encoding = encoding;
    this.converter = new IptcConverter2(true);
  }

  public IptcDataSet[] ReadIptcDataSetsList(Stream stream, long length)
  {
    BinaryCodec codec = new BinaryCodec(this.encoding, true);
    stream.Seek(length, SeekOrigin.Begin);
    List<DataRecord> records = new List<DataRecord>();
    // Five bytes must remain for the marker, the two numbers and the two-byte length; any leading
    // byte other than 28 ends the list.
    while (stream.Position <= stream.Length - 5L && stream.ReadByte() == 28)
    {
      byte recordNumber = (byte) stream.ReadByte();
      byte dataSetNumber = (byte) stream.ReadByte();
      int size = codec.ReadUInt16(stream, 2);
      // A set top bit means the low 15 bits count the length bytes that follow. For example, 32772
      // gives 4 bytes, and bytes 00 01 00 00 decode, most significant first, to 65536.
      if (size >= 32768)
      {
        int sizeLength = -32769 & size;
        if (stream.Length - stream.Position < sizeLength)
          break;
        byte[] sizeBytes = codec.ReadBytes(stream, sizeLength);
        if (sizeBytes.Length > 4)
          throw new InvalidOperationException("The encountered IPTC dataset is too large and cannot be processed properly");
        size = 0;
        for (int index = 0; index < sizeBytes.Length; ++index)
          size |= sizeBytes[sizeBytes.Length - 1 - index] << index * 8;
      }
      // Truncated data ends the read without error, keeping the records already collected.
      if (stream.Length - stream.Position < size)
        break;
      byte[] data = codec.ReadBytes(stream, size);
      DataRecord record = new DataRecord(recordNumber, dataSetNumber, size, data);
      records.Add(record);
    }
    return this.converter.ConvertDataSets(records.ToArray());
  }

  public byte[] WriteIptcDataSetsList(IEnumerable<IptcDataSet> datasets)
  {
    using (MemoryStream memoryStream = new MemoryStream())
    {
      this.WriteDataSets(memoryStream, datasets);
      return memoryStream.ToArray();
    }
  }

  private void WriteDataSets(Stream stream, IEnumerable<IptcDataSet> datasets)
  {
    DataRecord[] records = this.converter.ToRawDataSets(datasets);
    this.WriteDataSets(stream, records);
  }

  private void WriteDataSets(Stream stream, DataRecord[] datasets)
  {
    BinaryCodec codec = new BinaryCodec(this.encoding, true);
    foreach (DataRecord record in datasets)
    {
      stream.WriteByte((byte) 28);
      stream.WriteByte(record.Record());
      stream.WriteByte(record.DataSet());
      // Lengths from 32768 up use the extended form, where 32772 announces the four length bytes
      // that the reader decodes.
      if (record.Length() < 32768)
      {
        codec.WriteUInt16(stream, (ushort) record.Length());
      }
      else
      {
        codec.WriteUInt16(stream, (ushort) 32772);
        codec.WriteInt32(stream, record.Length());
      }
      codec.WriteBytes(stream, record.Data());
    }
  }
}
