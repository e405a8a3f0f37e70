/// <summary>
/// Probe reads eight bytes and returns true only if they hold two fixed big-endian constants; a
/// short read gives false. Open reads a block length, requires the next value to be 16, builds a
/// TimestampRecord2 from the raw block, then parses a header and segment entries from the same
/// bytes. ReadEntries takes a swapped Unicode string, a length-prefixed name and a big-endian count
/// of segments.
/// </summary>
[StringValue]
internal sealed class PsdLayerReader : IStreamProbe
  {
    public bool Probe(ZenviNor.StreamContainer a, int b)
    {
      bool result = false;
      byte[] numArray = new byte[8];
      if (a.Read(numArray) == 8)
      {
        int signature = BigEndianConverter.ReadInt32BigEndian(numArray, 0);
        int key = BigEndianConverter.ReadInt32BigEndian(numArray, 4);
        result = signature == 943868237 && 1668641652 == key;
      }
      return result;
    }

    public ChunkDescriptor Open(ZenviNor.StreamContainer a, int b)
    {
      a.Seek(8L, ZenviNor.SeekOrigin.Begin);
      // Of the eight bytes after the probed signature, only the second big-endian int is used, as
      // the block length.
      int length = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(a, 8L), 4);
      long position = a.Position;
      byte[] buffer = PsdStreamHelper.ReadExactBytes(a, length);
      a.Seek(position, ZenviNor.SeekOrigin.Begin);
      if (BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(a, 4L), 0) != 16)
        throw new ZenviNor.CadExceptions.ImageFormats.PsdImageException(ResourceStrings2.GetString(-923786227));
      TimestampRecord2 record = new TimestampRecord2(buffer);
      PsdLayerReader.ReadEntries(a, ref record);
      // Seeking to the block start plus its length leaves the stream just past the block, however
      // much ReadEntries consumed.
      a.Seek(position + (long) buffer.Length, ZenviNor.SeekOrigin.Begin);
      return (ChunkDescriptor) record;
    }

    private static void ReadEntries(ZenviNor.StreamContainer a, ref TimestampRecord2 b)
    {
      string signature = PsdStreamHelper.ReadSwappedUnicodeStream(a);
      CadName name = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(a));
      b.SetHeader(signature, name);
      int num = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(a, 4L), 0);
      for (int index = 0; index < num; ++index)
      {
        ContainerSegment segment = ImageHandlerRegistry4.LoadImage(a.Stream);
        b.AddEntry(segment);
      }
    }
  }
