/*
 * Recognizes and reads one kind of layer resource, whose key each subclass supplies through
 * GetResourceKey. CanLoad checks an 8-byte big-endian signature and key. Load skips those same 8
 * bytes, reads and checks a version block, and hands the rest to OSTypeStructuresRegistry.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

internal abstract partial class SmartObjectResourceLoader : ILayerResourceLoader
{
  protected SmartObjectResourceLoader()
  {
  }

  public bool CanLoad(StreamContainer stream, int version)
  {
    // Fewer than 8 readable bytes means no match.
    bool flag = false;
    byte[] buffer = new byte[8];
    if (stream.Read(buffer) == 8)
    {
      int int32_1 = BigEndianConverter.ReadInt32(buffer, 0);
      int int32_2 = BigEndianConverter.ReadInt32(buffer, 4);
      flag = int32_1 == 943868237 && this.GetResourceKey() == int32_2;
    }
    return flag;
  }

  public LayerResource Load(StreamContainer stream, int version)
  {
    // Load expects the stream at the spot where CanLoad started reading, since it skips the
    // signature and key again.
    stream.Seek(8L, SeekOrigin.Current);
    // These 4 bytes are read and not used; the buffer is reassigned below.
    byte[] buffer = PsdStringIO.ReadBytes(stream, 4L);
    SmartObjectResource smartObjectResource = this.CreateResource();
    buffer = PsdStringIO.ReadBytes(stream, 8L);
    string str1 = PsdStringIO.DecodeText(buffer, 0, 4);
    // The first 4 of the next 8 bytes are decoded as text and passed to ValidateValue; the other 4
    // are the version, which is checked against 4.
    PlacedResource.ValidateValue(str1, StringTable.DecodeString(2109656407), StringTable.DecodeString(2109659021));
    smartObjectResource.SetVersion(BigEndianConverter.ReadInt32(buffer, 4));
    PlacedResource.ValidateValue(smartObjectResource.Version, 4, StringTable.DecodeString(2109659083));
    buffer = PsdStringIO.ReadBytes(stream, 4L);
    smartObjectResource.SetDescriptorVersion(BigEndianConverter.ReadInt32(buffer, 0));
    // The descriptor version is checked against 16.
    PlacedResource.ValidateValue(smartObjectResource.GetDescriptorVersion(), 16, StringTable.DecodeString(2109658908));
    string str2;
    ClassID classId;
    // The rest is read as structures, and the same call also yields the class name and class ID.
    smartObjectResource.Items = OSTypeStructuresRegistry.ReadStructures(stream, out str2, out classId);
    smartObjectResource.SetClassName(str2);
    smartObjectResource.SetClassId(classId);
    return smartObjectResource;
  }
}
