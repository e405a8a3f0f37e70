/*
 * Reads and writes image attributes as a graphics version followed by five 32-bit fields in the
 * same order both ways. The first and last fields are discarded on read and written as zero.
 */
using System.IO;

using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

#nullable disable
internal static class EmfPlusImageAttributesSerializer
{
  public static EmfPlusImageAttributes ReadImageAttributes(BinaryReader r)
  {
    EmfPlusImageAttributes imageAttributes = new EmfPlusImageAttributes()
    {
      Version = EmfPlusGraphicsVersionSerializer.ReadGraphicsVersion(r)
    };
    r.ReadInt32();
    imageAttributes.WrapMode = (EmfPlusWrapMode) r.ReadInt32();
    // The clamp color goes through Int32IO on both read and write, not a direct integer call.
    imageAttributes.ClampArgb32Color = Int32IO.ReadInt(r);
    imageAttributes.ObjectClamp = (EmfPlusObjectClamp) r.ReadInt32();
    r.ReadInt32();
    return imageAttributes;
  }

  public static void WriteImageAttributes(EmfPlusImageAttributes imageAttributes, BinaryWriter w)
  {
    EmfPlusGraphicsVersionSerializer.WriteGraphicsVersion(imageAttributes.Version, w);
    w.Write(0);
    w.Write((int) imageAttributes.WrapMode);
    Int32IO.WriteInt(imageAttributes.ClampArgb32Color, w);
    w.Write((int) imageAttributes.ObjectClamp);
    w.Write(0);
  }
}
