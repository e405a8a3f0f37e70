/// <summary>
/// Recognises and reads an lnsr layer resource. CanLoad reads eight bytes from the current position
/// and accepts the stream only if both big-endian 32-bit words equal fixed constants; this read
/// advances the stream. Load ignores that position: it seeks to absolute offset 8, reads a
/// big-endian 32-bit length and then exactly that many bytes as the LnsrResource payload, so it
/// expects the checked eight bytes at the start of the stream.
/// </summary>
internal sealed class LnsrResourceLoader : Aspose.PSD.FileFormats.Psd.Layers.ILayerResourceLoader
{
  public LnsrResourceLoader()
  {
  }

  public bool CanLoad(Aspose.PSD.StreamContainer s, int signature)
  {
    bool result = false;
    byte[] buffer = new byte[8];
    if (s.Read(buffer) == 8)
    {
      int num1 = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>) buffer, 0);
      int num2 = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>) buffer, 4);
      result = num1 == 943868237 && 1819177842 == num2;
    }
    return result;
  }

  public Aspose.PSD.FileFormats.Psd.Layers.LayerResource Load(Aspose.PSD.StreamContainer s, int signature)
  {
    s.Seek(8L, Aspose.PSD.SeekOrigin.Begin);
    byte[] buffer1 = PsdStringIO.ReadBytes(s, 4L);
    int num = BigEndianConverter.ReadInt32((System.Collections.Generic.IList<byte>) buffer1, 0);
    // A negative length, or one longer than the bytes left after the length field, throws
    // PsdImageException before any buffer is read; for example, length 100 with 60 bytes remaining
    // is rejected.
    if (num < 0 || (long) num > s.Length - s.Position)
      throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException("Invalid lnsr resource length.");
    byte[] buffer2 = PsdStringIO.ReadBytes(s, (long) num);
    Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LnsrResource lnsrResource = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.LnsrResource(buffer2);
    return (Aspose.PSD.FileFormats.Psd.Layers.LayerResource) lnsrResource;
  }
}
