/*
 * Recognises a stream by a fixed signature/key pair in its first 8 bytes. Open reads a
 * length-prefixed block whose descriptor version must be 16, collects from it a key, a name and
 * any matching color descriptor, and then seeks past the whole block whatever was consumed.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal sealed class PsdDocumentLoader2 : IStreamProbe
{
    public bool Probe(StreamContainer stream, int integerSize)
    {
      bool flag = false;
      byte[] buffer = new byte[8];
      // A short read leaves the result false; the key constant differs from the one
      // DefaultPsdStructureReader accepts.
      if (stream.Read(buffer) == 8)
      {
        int signature = BigEndianConverter.ReadInt32BigEndian(buffer, 0);
        int key = BigEndianConverter.ReadInt32BigEndian(buffer, 4);
        flag = signature == 943868237 && 1399800687 == key;
      }
      return flag;
    }

    public ChunkDescriptor Open(StreamContainer stream, int integerSize)
    {
      stream.Seek(8L, SeekOrigin.Begin);
      byte[] header = PsdStreamHelper.ReadExactBytes(stream, 8L);
      // The block length counts from just past the 4-byte length field; the final seek uses it, so
      // a length of 100 puts the stream at 112.
      int num = BigEndianConverter.ReadInt32BigEndian(header, 0);
      if (BigEndianConverter.ReadInt32BigEndian(header, 4) != 16)
        throw new PsdImageException(ResourceStrings2.GetString(-923780633));
      PsdColorBlock block = new PsdColorBlock();
      PsdDocumentLoader2.ReadColorData(stream, block);
      // Repositions by the declared length, which skips any unread bytes or moves back if parsing
      // read past the block.
      stream.Seek(8 + 4 + num, SeekOrigin.Begin);
      return block;
    }

    private static void ReadColorData(StreamContainer stream, PsdColorBlock block)
    {
      string key = PsdStreamHelper.ReadSwappedUnicodeStream(stream);
      CadName name = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(stream));
      block.Initialize(key, name);
      int num = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream, 4L), 0);
      // Every item is loaded so the stream advances, but only items whose header string matches
      // the fixed resource name set the color; a later match overwrites an earlier one.
      for (int index = 0; index < num; ++index)
      {
        ContainerSegment data = ImageHandlerRegistry4.LoadImage(stream.Stream);
        if (data.GetHeader().GetString2() == ResourceStrings2.GetString(-923671110))
        {
          PsdResourceBlock resource = (PsdResourceBlock) data;
          block.SetColor(PsdDescriptorMapper.ReadColorDescriptor(resource));
        }
      }
    }
}
