/*
 * Holds an embedded image's name, folder and bytes, and detects its format and reads its image
 * info once in the constructor, so WriteEntry can reuse them. WriteEntry either stores the bytes
 * through the context and writes the reference that comes back, or inlines them as base64. It then
 * writes the name, that reference and two image-info values between the named efsg call and the
 * argument-less one.
 */
using System;

internal sealed class EmbeddedFile : ScopedContextBase
{
  private readonly string name;
  private readonly string folder;
  private readonly ImageFormat3 format;
  private readonly byte[] data;
  private readonly ImageInfo2 imageInfo;

  internal EmbeddedFile(string name, string folder, byte[] data, DocumentSource3 source)
    : base(source)
  {
    this.name = name;
    this.folder = folder;
    this.data = data;
    this.format = ImageCodecHelper.DetectFormat(data);
    this.imageInfo = ImageCodecHelper.LoadFromBytes(data);
  }

  internal void WriteEntry()
  {
    string str1;
    string str2;
    // When dpte is false, edhn stores the bytes under a path built from the folder and the
    // format's alternate name; otherwise they are written inline with the format's display name.
    if (!this.GetContext().edhm().dpte())
    {
      str1 = string.Format(StringTable2.Lookup(-2076897478), (object) this.folder, (object) ControlKindTable.GetAlternateName(this.format));
      str2 = this.GetContext().edhn(str1, this.data, false);
    }
    else
    {
      str1 = string.Format(StringTable2.Lookup(-2076939797), (object) ControlKindTable.GetDisplayName(this.format), (object) Convert.ToBase64String(this.data));
      str2 = str1;
    }
    this.GetStyle().efsg(StringTable2.Lookup(-2076718242));
    this.GetStyle().efsh(StringTable2.Lookup(-2076903949), this.name);
    this.GetStyle().efsh(StringTable2.Lookup(-2076717652), str2);
    this.GetStyle().efsh(StringTable2.Lookup(-2076904362), DateFormatter3.dquf(this.imageInfo.beyw()));
    this.GetStyle().efsh(StringTable2.Lookup(-2076904322), DateFormatter3.dquf(this.imageInfo.beyx()));
    this.GetStyle().efsg();
  }

  internal string GetName() => this.name;
}
