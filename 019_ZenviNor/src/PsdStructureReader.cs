/*
 * Reads a section of size-prefixed records. Probe hands the first 8 bytes to the subclass's
 * CheckTag. Open reads the section length and then calls ReadRecord repeatedly. Each call moves a
 * running end offset, and the stream is then moved to that offset, so bytes a record leaves unread
 * are skipped. Each record header goes to the subclass's CreateRecord. An optional descriptor and
 * a kind-specific body follow, and then trailing fields that depend on the version.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal abstract class PsdStructureReader : IStreamProbe
{
    internal abstract bool CheckTag(int signature, int key);

    internal abstract ResourceBlock2 CreateRecord(
      OutputMode kind,
      int version,
      Guid id,
      string name,
      string type,
      string creator);

    internal abstract ResourceList CreateEmptyGroup();

    internal abstract ResourceList CreateGroup(ResourceBlock2[] records);

    public bool Probe(StreamContainer stream, int integerSize)
    {
      bool flag = false;
      byte[] buffer = new byte[8];
      if (stream.Read(buffer) == 8)
      {
        int signature = BigEndianConverter.ReadInt32BigEndian(buffer, 0);
        int key = BigEndianConverter.ReadInt32BigEndian(buffer, 4);
        flag = this.CheckTag(signature, key);
      }
      return flag;
    }

    public ChunkDescriptor Open(StreamContainer stream, int integerSize)
    {
      stream.Seek(8L, SeekOrigin.Begin);
      // The length field's width depends on integerSize; a zero length returns an empty group
      // without reading further.
      long num1 = PsdStreamHelper.ReadSizedInteger(stream, integerSize);
      if (num1 == 0L)
        return this.CreateEmptyGroup();
      // Section data starts after the 8-byte signature and the length field (integerSize 1 gives
      // offset 12, 2 gives 16); num3 marks the section end.
      long num2 = (long) (8 + 4 * integerSize);
      long num3 = num2 + num1;
      List<ResourceBlock2> records = new List<ResourceBlock2>();
      do
      {
        ResourceBlock2 record = this.ReadRecord(stream, ref num2);
        records.Add(record);
        // The stream is only moved forward to the record end, never back when a record read past
        // it.
        if (num2 - stream.Position > 0L)
          stream.Seek(num2, SeekOrigin.Begin);
      }
      while (num3 - stream.Position > 4L);
      stream.Seek(num3, SeekOrigin.Begin);
      return this.CreateGroup(records.ToArray());
    }

    internal ResourceBlock2 ReadRecord(StreamContainer stream, ref long end)
    {
      long length = BigEndianConverter.ReadInt64BigEndian(PsdStreamHelper.ReadExactBytes(stream, 8L), 0);
      // The end offset moves by the length, the 8-byte length field itself and padding, and it
      // does so before the length is checked, so the caller's offset has already moved even when
      // the throw below follows.
      end += length + 8L + StreamPaddingHelper.GetPaddingLength(length);
      if (length < 10L)
        throw new PsdImageException(ResourceStrings2.GetString(-923785956));
      ResourceBlock2 record = this.ReadRecordHeader(stream);
      long dataLength = BigEndianConverter.ReadInt64BigEndian(PsdStreamHelper.ReadExactBytes(stream, 8L), 0);
      // The body is parsed only if the header and data-length fields have not already reached the
      // record end.
      if (stream.Position < end)
      {
        // A non-zero flag byte means a descriptor precedes the kind-specific body.
        if (stream.ReadByte() != 0)
          PsdStructureReader.ReadDescriptor(stream, record);
        OutputMode kind = record.GetKind();
        switch (kind)
        {
          case OutputMode.SecondMode:
            PsdStructureReader.ReadDocumentInfo(stream, (PsdDocumentInfo) record);
            break;
          case OutputMode.FirstMode:
            PsdStructureReader.ReadDataChunk(stream, dataLength, (RawDataChunk) record);
            break;
          case OutputMode.ThirdMode:
            // This kind's body is a single 8-byte value that is read and discarded.
            BigEndianConverter.ReadInt64BigEndian(PsdStreamHelper.ReadExactBytes(stream, 8L), 0);
            break;
          default:
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923391442), string.Format(ResourceStrings2.GetString(-923793910), (object) kind));
        }
      }
      return record;
    }

    private static void ReadDataChunk(StreamContainer stream, long length, RawDataChunk chunk)
    {
      // The length must be non-negative and fit in the remaining stream before any buffer is
      // allocated.
      if (length < 0L || length > stream.Stream.Length - stream.Position)
        throw new PsdImageException(ResourceStrings2.GetString(-923785956));
      byte[] data = PsdStreamHelper.ReadExactBytes(stream, length);
      chunk.SetData(data);
      PsdStructureReader.ReadCommonFields(stream, chunk);
    }

    private static void ReadDocumentInfo(StreamContainer stream, PsdDocumentInfo info)
    {
      int version = info.GetVersion();
      PsdStructureReader.ReadDescriptor(stream, info);
      // From version 3 a 16-byte timestamp follows: an int32 year, single bytes for month, day,
      // hour and minute, and double seconds. Seconds of 12.345 give 12 s plus 345 ms. A zero year
      // leaves no timestamp, but the bytes are still consumed.
      if (version >= 3)
      {
        byte[] buffer = PsdStreamHelper.ReadExactBytes(stream, 16L);
        int year = BigEndianConverter.ReadInt32BigEndian(buffer, 0);
        byte month = buffer[4];
        byte day = buffer[5];
        byte hour = buffer[6];
        byte minute = buffer[7];
        double seconds = BigEndianConverter.ReadDoubleBigEndian(buffer, 8);
        int millisecond = (int) Math.Round((seconds - (double) (int) seconds) * 1000.0);
        if (year != 0)
        {
          DateTime dateTime = new DateTime(year, (int) month, (int) day, (int) hour, (int) minute, (int) seconds).AddMilliseconds((double) millisecond);
          info.SetTimestamp(dateTime);
        }
      }
      // The offset is read for every version, after any timestamp.
      long offset = BigEndianConverter.ReadInt64BigEndian(PsdStreamHelper.ReadExactBytes(stream, 8L), 0);
      info.SetOffset(offset);
      PsdStructureReader.ReadCommonFields(stream, info);
    }

    private static void ReadCommonFields(StreamContainer stream, ResourceBlock2 record)
    {
      int num = record.GetVersion();
      // Trailing fields depend on the version: from 5, text with trailing NULs trimmed; from 6, a
      // double ratio; from 7, a byte where only 1 means smooth.
      if (num >= 5)
      {
        string str = PsdStreamHelper.ReadSwappedUnicodeStream(stream);
        record.SetText(str.TrimEnd(new char[1]));
      }
      if (num >= 6)
      {
        double ratio = BigEndianConverter.ReadDoubleBigEndian(PsdStreamHelper.ReadExactBytes(stream, 8L), 0);
        record.SetRatio(ratio);
      }
      if (num < 7)
        return;
      bool smooth = stream.ReadByte() == 1;
      record.SetSmooth(smooth);
    }

    private static void ValidateDescriptorVersion(StreamContainer stream)
    {
      byte[] buffer = PsdStreamHelper.ReadExactBytes(stream, 4L);
      if (BigEndianConverter.ReadInt32BigEndian(buffer, 0) != 16)
        throw new PsdImageException(ResourceStrings2.GetString(-923785480));
    }

    private static void ReadDescriptor(StreamContainer stream, ResourceBlock2 record)
    {
      PsdStructureReader.ValidateDescriptorVersion(stream);
      // The Unicode name and the CadName are read only to advance the stream; neither is kept.
      PsdStreamHelper.ReadSwappedUnicodeStream(stream);
      new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));
      // The item count is followed by that many items, and each is registered on the record.
      int num = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
      for (int index = 0; index < num; ++index)
      {
        ContainerSegment item = ImageHandlerRegistry4.LoadImage(stream.Stream);
        record.RegisterItem(item);
      }
    }

    private ResourceBlock2 ReadRecordHeader(StreamContainer stream)
    {
      // The first 4 bytes name the kind as text, and the next 4 hold the version.
      byte[] buffer = PsdStreamHelper.ReadExactBytes(stream, 8L);
      string str = PsdStreamHelper.DecodeBytes(buffer, 0, 4);
      int version = BigEndianConverter.ReadInt32BigEndian(buffer, 4);
      OutputMode kind;
      try
      {
        // The kind text must match an OutputMode member name exactly (case-sensitive); a parse
        // failure is rethrown as PsdImageException with the text in the message.
        kind = (OutputMode) Enum.Parse(typeof (OutputMode), str, false);
      }
      catch (Exception ex)
      {
        throw new PsdImageException(string.Format(ResourceStrings2.GetString(-923793910), (object) str), ex);
      }
      string guidString = PsdStreamHelper.ReadPascalStringRaw(stream);
      // The GUID comes from a Pascal string; malformed text throws from the Guid constructor and
      // is not wrapped.
      Guid guid = new Guid(guidString);
      string str1 = PsdStreamHelper.ReadSwappedUnicodeStream(stream).TrimEnd(new char[1]);
      buffer = PsdStreamHelper.ReadExactBytes(stream, 8L);
      // Type and creator are each 4-byte strings with trailing NULs trimmed.
      string str2 = PsdStreamHelper.DecodeBytes(buffer, 0, 4).TrimEnd(new char[1]);
      string str3 = PsdStreamHelper.DecodeBytes(buffer, 4, 4).TrimEnd(new char[1]);
      return this.CreateRecord(kind, version, guid, str1, str2, str3);
    }
}
