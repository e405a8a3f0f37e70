/*
 * Wraps a TrueType font as a PostScript Type 42 font program. Callers add raw tables with
 * AddTable, then WriteTo, or ToByteArray which runs it on a memory stream, writes the dictionary
 * header from the font descriptor and post table. It then writes one CharStrings entry per glyph
 * and an sfnts array holding a built table directory followed by every table as hex strings. The
 * directory offsets are computed from the same table order the sfnts array is written in, so both
 * loops must enumerate the dictionary identically.
 */
using System;
using System.Text;
using System.Collections.Generic;

internal sealed class TrueTypeFontWriter : ExportOptions2
{
    private readonly FieldDictionary<byte[]> tables;
	private readonly FontDescriptor2 font;
	private readonly PostScriptTable postTable;
	private readonly Glyph[] glyphs;
	private int version = 65536;

    public TrueTypeFontWriter(FontDescriptor2 font, PostScriptTable postTable, Glyph[] glyphs)
    {
        this.font = font;
        this.postTable = postTable;
        this.glyphs = glyphs;
        this.tables = new FieldDictionary<byte[]>(true);
    }
    public void AddTable(string tag, byte[] data)
    {
        this.tables.Add(tag, data);
    }
    public byte[] ToByteArray()
    {
        byte[] arr;
        using (System.IO.MemoryStream stream2 = new System.IO.MemoryStream())
        {
            this.WriteTo(stream2);
            arr = stream2.ToArray();
        }
        return arr;
    }
    public void WriteTo(System.IO.Stream output)
    {
        // The writer is flushed at the end but never disposed, so the caller's stream stays open
        // and ToByteArray can read the buffer afterwards.
        System.IO.StreamWriter writer = new System.IO.StreamWriter(output);
        writer.WriteLine("%!PS-TrueType font");
        writer.WriteLine("<<");
        writer.WriteLine("/FontType 42");
        writer.WriteLine("/FontMatrix [ 1 0 0 1 0 0 ]");
        writer.WriteLine("/FontName /{0}", this.font.GetFullName());
        writer.WriteLine("/FontBBox [{0} {1} {2} {3}]", new object[] { NumberFormatter.Format((float) this.font.GetItalicAngle() / (float) this.font.GetUnitsPerEm()), NumberFormatter.Format((float) this.font.GetUnderlinePosition() / (float) this.font.GetUnitsPerEm()), NumberFormatter.Format((float) this.font.GetUnderlineThickness() / (float) this.font.GetUnitsPerEm()), NumberFormatter.Format((float) this.font.GetMinX() / (float) this.font.GetUnitsPerEm()) });
        writer.WriteLine("/PaintType 0");
        writer.WriteLine("/FontInfo");
        writer.WriteLine("<<");
        writer.WriteLine("/FamilyName ({0})", this.font.GetFamilyName());
        writer.WriteLine("/FullName ({0})", this.font.GetFullName());
        writer.WriteLine("/UnderlinePosition {0}", NumberFormatter.Format((float) this.postTable.underlinePosition / (float) this.font.GetUnitsPerEm()));
        writer.WriteLine("/UnderlineThickness {0}", NumberFormatter.Format((float) this.postTable.underlineThickness / (float) this.font.GetUnitsPerEm()));
        writer.WriteLine("/ItalicAngle {0}", NumberFormatter.Format((float) this.postTable.italicAngle));
        // Any positive isFixedPitch counts as true.
        writer.WriteLine("/isFixedPitch {0}", (this.postTable.isFixedPitch > 0) ? "true" : "false");
        writer.WriteLine(">>");
        writer.WriteLine("/Encoding ISOLatin1Encoding");
        writer.WriteLine("/CharStrings <<");
        for (int i = 0; i < this.glyphs.Length; i++)
        {
            Glyph local = this.glyphs[i];
			// Glyph index 0 is named from code 0 whatever its char code; every other glyph is
			// named from its char code and mapped to its glyph index.
			string name = GlyphNames.GetName((local.GetIndex() == 0) ? 0 : local.GetCharCode());
            writer.WriteLine("/{0} {1}", name, local.GetIndex());
        }
        writer.WriteLine(">>");
        writer.WriteLine("/sfnts [");
        WriteHexString(writer, this.BuildTableDirectory());
        foreach (KeyValuePair<string, byte[]> pair in this.tables)
        {
            WriteHexString(writer, pair.Value);
        }
        writer.WriteLine("]");
        writer.WriteLine(">>");
        writer.WriteLine("begin FontName currentdict end definefont pop");
        writer.Flush();
    }
    private static void WriteHexString(System.IO.StreamWriter writer, byte[] data)
    {
        writer.WriteLine("<");
        writer.Write(ToHexString(data));
        writer.WriteLine(">");
    }
    private byte[] BuildTableDirectory()
    {
		uint sfntOffset = 0;
		BigEndianWriter writer = default;
		byte[] arr;
		using (System.IO.MemoryStream output = new System.IO.MemoryStream())
		{
			writer = new BigEndianWriter(output);
			var obj = new OpenTypeHeader();
			obj.SetVersion(this.version); //version.
			obj.SetNumTables((ushort)this.tables.Count); //numTables.
			obj.Write(writer);
			// Table data starts after the header and one 16-byte record per table; with a 12-byte
			// header and 2 tables the first table sits at 44.
			uint offset = (uint)(output.Position + 16 * this.tables.Count);
			sfntOffset = offset;
			foreach (KeyValuePair<string, byte[]> pair in this.tables)
			{
				byte[] value = pair.Value;
				new RecordHeader3
				{
					Tag = pair.Key,
					Checksum = (uint)value.Length,
					Length = sfntOffset,
					Version = RecordHeader3.ComputeChecksum(value)
				}.Write(writer);
				// Each table's offset advances by its length rounded up to 4, matching the zero
				// padding ToHexString adds: a 10-byte table moves the next offset by 12.
				sfntOffset += (uint)FloatComparer.AlignUp((long)value.Length, 4);
			}
			arr = output.ToArray();
        }
        return arr;
    }
    private static string ToHexString(byte[] data)
    {
		var sb = new StringBuilder();
        // Emits two hex digits per byte, padded with zero bytes to a multiple of 4 and broken into
        // lines of 36 bytes; 5 bytes of data produce 8 bytes of output, the last 3 being 00.
        for (int i = 0; i < FloatComparer.AlignUp((long) data.Length, 4); i++)
        {
            if ((i > 0) && ((i % 36) == 0))
            {
				sb.AppendLine();
            }
            byte num2 = (i < data.Length) ? data[i] : ((byte) 0);
			sb.AppendFormat("{0:x2}", num2);
        }
        return sb.ToString();
    }

    // 属性

    public int Version()
    {
		var @this = this;
		return @this.version;
    }
    public void Version(int value)
    {
		version = value;
    }
}
