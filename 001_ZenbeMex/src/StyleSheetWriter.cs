/*
 * Writes a binary style sheet in one pass, back-patching sizes after the data is written. A size
 * placeholder comes first. Then come a header with the style count and default font indexes, 267
 * latent-style flag words, and the default run and paragraph property blocks. The header size is
 * then patched into the placeholder. Styles follow, one per slot: each valid style is written at
 * its index finn(), and unused slots become a zero word. Each style record holds base fields, its
 * name, its property blocks and optional extended data. Its length is patched in twice, and
 * sections are padded relative to the record start through PadStream.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Themes;

internal sealed partial class StyleSheetWriter
{
	internal StyleSheetWriter(fie context, StyleCollection styles)
	{
		this.fonts = context.bguu;
		this.theme = context.bgut;
		this.colorScheme = context.bgus;
		this.styles = styles;
		this.listWriter = new ListWriter(context);
		this.fontWriter = new FontWriter2(context);
		this.numberingWriter = new NumberingWriter(context);
		this.extraFontProperties = new FontProperties();
		this.warningCallback = context.bguv;
	}

	internal int WriteStyleSheet(BinaryWriter binaryWriter)
	{
		this.writer = binaryWriter;
		// For example, fipw() of 20 gives 21 slots, while 5 gives 15. The count is capped at 4093.
		int styleCount = Math.Min(Math.Max(this.styles.fipw(), 14) + 1, 4093);
		int start = (int)this.writer.BaseStream.Position;
		this.writer.Write((ushort)0);
		int headerStart = (int)this.writer.BaseStream.Position;
		this.WriteHeader(styleCount, 267);
		this.WriteLatentStyles(267);
		this.WriteDefaultProperties();
		int headerEnd = (int)this.writer.BaseStream.Position;
		// The header size does not include the two-byte size field itself.
		int headerSize = headerEnd - headerStart;
		this.writer.BaseStream.Position = (long)start;
		this.writer.Write((ushort)headerSize);
		this.writer.BaseStream.Position = (long)headerEnd;
		// This runs after the default block is written and before any style. When fipz() holds,
		// two font properties go through MoveTo with extraFontProperties, and the flag records it.
		if (this.styles.fipz())
		{
			this.styles.fipx().MoveTo(this.extraFontProperties, FontProperties.affv);
			this.styles.fipx().MoveTo(this.extraFontProperties, FontProperties.affw);
			this.hasExtraFontProperties = true;
		}
		this.WriteStyles(styleCount);
		// The total includes the leading size field.
		return (int)this.writer.BaseStream.Position - start;
	}

	private void WriteHeader(int styleCount, int latentStyleCount)
	{
		this.writer.Write((ushort)styleCount);
		this.writer.Write((ushort)18);
		this.writer.Write((ushort)1);
		this.writer.Write((ushort)latentStyleCount);
		this.writer.Write((ushort)15);
		this.writer.Write((ushort)0);
		FontProperties defaults = this.styles.fipx();
		// Four default font indexes are resolved against the theme, then mapped by fftw to indexes
		// in the font table.
		this.writer.Write((ushort)this.fonts.fftw(defaults.afhy().eidm(this.theme)));
		this.writer.Write((ushort)this.fonts.fftw(defaults.afhz().eidm(this.theme)));
		this.writer.Write((ushort)this.fonts.fftw(defaults.afia().eidm(this.theme)));
		this.writer.Write((ushort)this.fonts.fftw(defaults.afib().eidm(this.theme)));
	}

	private void WriteLatentStyles(int count)
	{
		this.writer.Write((ushort)4);
		LatentStyleCollection latentStyles = this.styles.fiqg();
		// Bits 0 to 3 hold four booleans and dmfo() fills the bits from 4 up. Entries are written
		// as 32-bit ints, unlike the 16-bit header words.
		int defaults = 0;
		defaults |= (latentStyles.dmfj() ? 1 : 0);
		defaults |= (latentStyles.dmfm() ? 2 : 0);
		defaults |= (latentStyles.dmfp() ? 4 : 0);
		defaults |= (latentStyles.dmfk() ? 8 : 0);
		defaults |= latentStyles.dmfo() << 4;
		for (int i = 0; i < count; i++)
		{
			int flags = 0;
			LatentStyleInfo info = latentStyles[(StyleIdentifier)i];
			if (info != null)
			{
				flags |= (info.amvw() ? 1 : 0);
				flags |= (info.amvy() ? 2 : 0);
				flags |= (info.amwa() ? 4 : 0);
				flags |= (info.amvx() ? 8 : 0);
				flags |= info.amvz() << 4;
			}
			else
			{
				// A style identifier with no latent entry gets the collection's packed defaults.
				flags = defaults;
			}
			this.writer.Write(flags);
		}
	}

	private void WriteDefaultProperties()
	{
		SizedByteBlock runProperties = this.fontWriter.dxou(this.styles.fipx(), this.cacheState, false);
		// Each property block is written as a 32-bit length followed by its bytes.
		this.writer.Write(runProperties.cdsw().Length);
		this.writer.Write(runProperties.cdsw());
		DocumentInfo paragraphProperties = this.listWriter.ayhd(this.styles.fipy(), this.listState, this.styles.fipy().GetAutoSpaceDe());
		this.writer.Write(paragraphProperties.cdsw().Length);
		this.writer.Write(paragraphProperties.cdsw());
	}

	private void WriteStyles(int styleCount)
	{
		// written counts slots filled so far. With valid styles at indexes 0 and 3, the output is
		// style, 0, 0, style, then zeros up to styleCount. A style that fails ValidateStyle leaves
		// its slot to be zero-filled later.
		int written = 0;
		for (int i = 0; i < this.styles.Count; i++)
		{
			Style style = this.styles[i];
			if (DocumentHelpers.ValidateStyle(style, this.warningCallback, WarningSource.Doc))
			{
				while (written < style.finn())
				{
					this.writer.Write((ushort)0);
					written++;
				}
				this.WriteStyle(style);
				written++;
			}
		}
		while (written < styleCount)
		{
			this.writer.Write((ushort)0);
			written++;
		}
	}

	private void WriteStyle(Style style)
	{
		int position = (int)this.writer.BaseStream.Position;
		this.writer.Write((ushort)0);
		int cbToGrpprlPapx = (int)this.writer.BaseStream.Position;
		// The returned offset points at a second length placeholder inside the base fields.
		int cbToXstzName = this.WriteStyleBase(style);
		StyleSheetWriter.PadStream(this.writer.BaseStream, cbToGrpprlPapx);
		BinaryStringWriter.WriteStringWithLength(this.styles.fiqf(style, true), int.MaxValue, this.writer, true, true);
		this.WriteStyleProperties(style, cbToGrpprlPapx);
		StyleSheetWriter.PadStream(this.writer.BaseStream, cbToGrpprlPapx);
		if (style.fioa())
		{
			this.WriteExtendedProperties(style, cbToGrpprlPapx);
		}
		int end = (int)this.writer.BaseStream.Position;
		// The record length counts everything after the leading size word. If efpg holds for it,
		// the writer throws, since the padding should have prevented that.
		int length = end - cbToGrpprlPapx;
		if (MathUtil.efpg((long)length))
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076355189));
		}
		// The same length is patched into both placeholders, and then the stream returns to the
		// record's end.
		this.writer.BaseStream.Seek((long)position, SeekOrigin.Begin);
		this.writer.Write((ushort)length);
		this.writer.BaseStream.Seek((long)cbToXstzName, SeekOrigin.Begin);
		this.writer.Write((ushort)length);
		this.writer.BaseStream.Seek((long)end, SeekOrigin.Begin);
	}

	private void WriteExtendedProperties(Style style, int start)
	{
		CellStyleInfo info;
		if (style.finy().atil() != null)
		{
			info = style.finy().atil();
		}
		else
		{
			info = style.finz().atil();
		}
		long position = this.writer.BaseStream.Position;
		this.writer.Write((ushort)0);
		this.writer.Write((ushort)6);
		DateFormatter.aqyu(info.dzqq(), this.writer);
		this.writer.Write((ushort)this.colorScheme.csdx(info.dzqp()));
		CellStyleInfo paragraphInfo = style.finy().atil();
		CellStyleInfo runInfo = style.finz().atil();
		// Key 10010 is removed from both formats while their blocks are written, and put back
		// afterwards only if it had a value.
		style.finy().Remove(10010);
		style.finz().Remove(10010);
		if (style.Type == StyleType.Paragraph)
		{
			// Only paragraph styles get a paragraph block here; every type gets a run block.
			this.WriteParagraphProperties(style.finy(), style.finy().GetAutoSpaceDe());
			StyleSheetWriter.PadStream(this.writer.BaseStream, start);
		}
		this.WriteRunProperties(style.finz());
		StyleSheetWriter.PadStream(this.writer.BaseStream, start);
		style.finy().SetIfNotNull(10010, paragraphInfo);
		style.finz().SetIfNotNull(10010, runInfo);
		long lengthSize = 2L;
		// The length excludes its own two bytes, and the stream ends up positioned after the data.
		int length = (int)(this.writer.BaseStream.Position - position - lengthSize);
		this.writer.BaseStream.Position = position;
		this.writer.Write((ushort)length);
		this.writer.BaseStream.Position += (long)length;
	}

	private int WriteStyleBase(Style style)
	{
		int value = (int)style.StyleIdentifier;
		value |= (style.fimb ? 8192 : 0);
		value |= (style.fimc ? 16384 : 0);
		this.writer.Write((ushort)value);
		value = (int)style.Type;
		// The low bits hold the type, with the base style's id shifted left by 4. An out-of-limit
		// id writes 65520, which is 4095 shifted left by 4.
		value |= (DocumentHelpers.IsWithinLimit(style.fino()) ? style.fino() << 4 : 65520);
		this.writer.Write((ushort)value);
		value = StyleSheetWriter.GetUpxCount(style);
		// If the next-style id finp() is out of limit, the style's own index finn() is used
		// instead.
		value |= (DocumentHelpers.IsWithinLimit(style.finp()) ? (style.finp() << 4) : style.finn() << 4);
		this.writer.Write((ushort)value);
		// This position is returned so WriteStyle can later overwrite the zero word with the
		// record length.
		int result = (int)this.writer.BaseStream.Position;
		this.writer.Write((ushort)0);
		value = 0;
		value |= (style.AutomaticallyUpdate ? 1 : 0);
		value |= (style.fins() ? 2 : 0);
		// finw() sets two bits at once, 4 and 8.
		value |= (style.finw() ? 12 : 0);
		value |= (style.fint() ? 16 : 0);
		value |= (style.finu() ? 32 : 0);
		value |= (style.finv() ? 64 : 0);
		value |= (style.SemiHidden ? 256 : 0);
		value |= (style.Locked ? 512 : 0);
		value |= (style.fimd ? 1024 : 0);
		value |= (style.UnhideWhenUsed ? 2048 : 0);
		value |= (style.IsQuickStyle ? 4096 : 0);
		this.writer.Write((ushort)value);
		// 12287 or an out-of-limit value is written as 0. Bit 4096 marks that extended data
		// follows.
		int value2 = (style.finq() == 12287 || !DocumentHelpers.IsWithinLimit(style.finq())) ? 0 : DocumentHelpers.MapLimitBackward(style.finq());
		if (style.fioa())
		{
			value2 |= 4096;
		}
		this.writer.Write((ushort)value2);
		this.writer.Write(style.finr());
		value = 0;
		value |= style.Priority << 4;
		this.writer.Write((ushort)value);
		return result;
	}

	private void WriteParagraphProperties(ParagraphFormatData2 paragraphFormat, bool autoSpace)
	{
		DocumentInfo properties = this.listWriter.ayhd(paragraphFormat, this.listState, autoSpace);
		properties.WriteTo(this.writer, false);
	}

	private void WriteRunProperties(FontProperties fontProperties)
	{
		SizedByteBlock properties = this.fontWriter.dxou(this.GetExportedRunProperties(fontProperties), this.cacheState, false);
		properties.WriteTo(this.writer, false);
	}

	internal static void PadStream(Stream stream, int start)
	{
		// When efpg holds for the distance from start, one byte is added. The stream is lengthened
		// so that byte exists even if nothing else follows.
		if (MathUtil.efpg((long)((int)stream.Position - start)))
		{
			int padded = (int)(stream.Position + 1L);
			if (stream.Length < (long)padded)
			{
				stream.SetLength((long)padded);
			}
			stream.Position = (long)padded;
		}
	}

	private static int GetUpxCount(Style style)
	{
		// For example, a paragraph style with extended data gets 3. List styles always get 1 and
		// table styles 3, and any other type throws.
		switch (style.Type)
		{
		case StyleType.Character:
			if (!style.fioa())
			{
				return 1;
			}
			return 2;
		case StyleType.Paragraph:
			if (!style.fioa())
			{
				return 2;
			}
			return 3;
		case StyleType.List:
			return 1;
		case StyleType.Table:
			return 3;
		default:
			throw new InvalidOperationException(StringTable2.Lookup(-2076354158));
		}
	}

	private readonly Theme theme;

	private readonly ColorScheme colorScheme;

	private readonly FontInfoCollection fonts;

	private readonly StyleCollection styles;

	private readonly NumberingWriter numberingWriter;

	private readonly ListWriter listWriter;

	private readonly FontWriter2 fontWriter;

	private readonly IWarningCallback warningCallback;

	private BinaryWriter writer;

	private bool hasExtraFontProperties;

	private readonly FontProperties extraFontProperties;

	private readonly ListState listState = new ListState();

	private readonly CacheState cacheState = new CacheState();
}
