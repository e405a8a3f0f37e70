/*
 * Reads an EMF log-font-panose object: a base log font, then the full name and style strings, then
 * style size and culture with skipped fields between them, and finally PANOSE data and padding.
 */
using SelneNo.FileFormats.Emf.Emf.Objects;
using System.IO;
using System.Text;

internal sealed class EmfLogFontPanoseIO
{
  public static EmfLogFontPanose ReadLogFontPanose(BinaryReader reader)
  {
    EmfLogFontPanose emfLogFontPanose = new EmfLogFontPanose(EmfLogFontSerializer.ReadLogFont(reader));
    // The 192 bytes hold two UTF-16 fields: 128 bytes (64 characters) of full name, then 64 bytes
    // (32 characters) of style. Any trailing NUL characters stay in the strings.
    byte[] bytes = reader.ReadBytes(192);
    emfLogFontPanose.FullName = Encoding.Unicode.GetString(bytes, 0, 128);
    emfLogFontPanose.Style = Encoding.Unicode.GetString(bytes, 128, 64);
    // Each four-byte skip and the discarded ReadInt32 keep the reader aligned past fields that are
    // not kept.
    reader.BaseStream.Seek(4L, SeekOrigin.Current);
    emfLogFontPanose.StyleSize = reader.ReadInt32();
    reader.BaseStream.Seek(4L, SeekOrigin.Current);
    reader.ReadInt32();
    reader.BaseStream.Seek(4L, SeekOrigin.Current);
    emfLogFontPanose.Culture = reader.ReadInt32();
    emfLogFontPanose.Panose = PanoseReader.ReadPanose(reader);
    emfLogFontPanose.Padding = reader.ReadInt16();
    return emfLogFontPanose;
  }
}
