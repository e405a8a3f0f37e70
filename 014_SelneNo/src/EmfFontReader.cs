/// <summary>
/// Reads a panose-extended EMF logical font. It reads the base log font, then a 192-byte block
/// split into a 64-character UTF-16 full name and a 32-character style. Next come three 32-bit
/// fields, each after four skipped bytes, with the middle one discarded, and finally the panose
/// data and a 16-bit padding value.
/// </summary>
internal sealed class EmfFontReader
{
	public EmfFontReader()
	{
	}

	public static SelneNo.FileFormats.Emf.Emf.Objects.EmfLogFontPanose ReadLogFontPanose(System.IO.BinaryReader reader)
	{
		var emfLogFontPanose = new SelneNo.FileFormats.Emf.Emf.Objects.EmfLogFontPanose(EmfLogFontIO.ReadLogFont(reader));
		byte[] bytes = reader.ReadBytes(192);
		// The fixed-width names keep any trailing NUL characters.
		emfLogFontPanose.FullName = System.Text.Encoding.Unicode.GetString(bytes, 0, 128);
		emfLogFontPanose.Style = System.Text.Encoding.Unicode.GetString(bytes, 128, 64);
		reader.BaseStream.Seek(4L, System.IO.SeekOrigin.Current);
		emfLogFontPanose.StyleSize = reader.ReadInt32();
		reader.BaseStream.Seek(4L, System.IO.SeekOrigin.Current);
		reader.ReadInt32();
		reader.BaseStream.Seek(4L, System.IO.SeekOrigin.Current);
		emfLogFontPanose.Culture = reader.ReadInt32();
		emfLogFontPanose.Panose = PanoseReader.ReadPanose(reader);
		emfLogFontPanose.Padding = reader.ReadInt16();
		return emfLogFontPanose;
	}
}
