/// <summary>
/// Checks a stream for a fixed four-byte signature, then loads a container record followed by a
/// big-endian count of child blocks. Each child is loaded through the registry. When the registry
/// returns null, a big-endian 32-bit key is read instead and wrapped in a KeyedDataBlock with a
/// default class identifier. KeyedDataBlock reports that key from GetSize and writes it big-endian
/// ahead of its data bytes.
/// </summary>
[Tag]
internal sealed class TiffFormatHandler : PsdFormatHandler3
{
  public override bool IsValidStream(SelneNo.StreamContainer stream)
  {
    return IsSignatureValid(stream, 0x566C4C73);
  }

  public override KeyedStreamBlock LoadImage(SelneNo.StreamContainer stream)
  {
    var settings = new ContainerRecord(ReadSection(stream, typeof(ContainerRecord), 0x566C4C73));
    // The count sits right after the section; zero or a negative value leaves Types as an empty
    // array.
    var typesCount = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0);
    var types = new System.Collections.Generic.List<KeyedStreamBlock>();
    for (var i = 0; i < typesCount; i++)
    {
      var type = FormatHandlerRegistry2.LoadImage(stream.Stream);
      if (type == null)
      {
        var key = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(stream, 4), 0);
        type = new KeyedDataBlock(ClassIdentifier.CreateDefault(), key);
      }
      types.Add(type);
    }
    settings.Types = types.ToArray();
    return settings;
  }
}

[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[Tag]
internal sealed class KeyedDataBlock : KeyedStreamBlock
{
  [Newtonsoft.Json.JsonProperty] private int key;
  [Newtonsoft.Json.JsonProperty] private byte[] data;

  public KeyedDataBlock(ClassIdentifier type, int key) : base(type)
  {
    this.key = key;
  }

  public override int GetSize()
  {
    return key;
  }

  public byte[] GetData()
  {
    return data;
  }

  public void SetData(byte[] data)
  {
    this.data = data;
  }

  public override int GetAlignment()
  {
    var length = GetLength();
    if (data != null)
      length += data.Length;
    return length;
  }

  protected override void WriteBody(SelneNo.StreamContainer stream)
  {
    stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(key));
    stream.Write(data);
  }
}
