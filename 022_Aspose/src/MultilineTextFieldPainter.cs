/*
 * Writes a multiline text form field. The constructor copies the field's rich-text flag, value,
 * font, color, length limit and content, then builds an appearance block whose stream draws the
 * content line by line. WriteBody emits the optional length limit, value entries that depend on
 * the rich-text flag, the text, and a reference to the appearance. WriteTrailer then writes the
 * appearance's own content.
 */
using System.Drawing;
using System.IO;

internal sealed class MultilineTextFieldPainter : FormFieldWriter
{
	private readonly bool isRichText;

	private readonly string fieldValue;

	private readonly TextFontMetrics font;

	private readonly RgbColor color;

	private readonly int maxLength;

	private readonly string content;

	private ResourceBlock3 appearance;

	internal MultilineTextFieldPainter(CanvasRenderer device, Aspose.Rendering.GarmenixTextField fieldToPrint)
		: base(device, fieldToPrint)
	{
		isRichText = fieldToPrint.IsRichText();
		fieldValue = fieldToPrint.GetValue();
		font = fieldToPrint.GetFont();
		color = fieldToPrint.GetColor();
		maxLength = fieldToPrint.GetMaxLength();
		content = fieldToPrint.GetContent();
		// This call must stay after the copies above, because the appearance stream reads font,
		// color and content.
		InitializeAppearance();
	}

	private static readonly char[] lineSeparators = new char[2] { '\n', '\r' };

	protected override ControlKind GetFieldKind()
	{
		return ControlKind.Tx;
	}

	protected override int GetFlags()
	{
		int flags = 0;
		// Bit 25 marks rich text; rich text alone gives 0x2000000 before the base flags are merged
		// in.
		flags |= (isRichText ? 1 : 0) << 25;
		return flags | base.GetFlags();
	}

	protected override void WriteBody(ImageResourceWriter writer)
	{
		if (maxLength != 0)
		{
			writer.WriteNamedInt(StringTable.DecodeString(2109723574), maxLength);
		}
		if (isRichText)
		{
			// fieldValue must be non-null here because its Length is read. An empty value writes
			// neither entry.
			if (fieldValue.Length != 0)
			{
				writer.WriteNamedUnicode(StringTable.DecodeString(2109723552), fieldValue);
				writer.WriteNamedUnicode(StringTable.DecodeString(2109723566), StringTable.DecodeString(2109723604));
			}
		}
		else
		{
			writer.WriteNamedString(StringTable.DecodeString(2109723528), DescribeTarget(font, color), false);
			if (fieldValue.Length != 0)
			{
				writer.WriteNamedUnicode(StringTable.DecodeString(2109725783), fieldValue);
			}
		}
		writer.WriteNamedUnicode(StringTable.DecodeString(2109723523), GetText());
		writer.WriteText(StringTable.DecodeString(2109725789));
		writer.WriteOpen();
		writer.WriteTextLine(StringTable.DecodeString(2109726278));
		writer.WriteText(appearance.DescribeIndex());
		writer.WriteClose();
	}

	protected override void WriteTrailer(ImageResourceWriter writer)
	{
		appearance.WriteContent(writer);
	}

	private void InitializeAppearance()
	{
		appearance = new ResourceBlock3(layer);
		appearance.SetBounds(new RectangleF(0f, 0f, Bounds().Width, Bounds().Height));
		appearance.SetBuffer(CreateAppearanceStream());
	}

	private MemoryStream CreateAppearanceStream()
	{
		MemoryStream memoryStream = new MemoryStream();
		PdfWriter obj = new PdfWriter(memoryStream);
		FormFieldWriter.WriteOpen(obj);
		FormFieldWriter.WriteReference(obj, color);
		FontDescriptorBase obj2 = this.WriteTarget(obj, font);
		FormFieldWriter.WriteNumber(obj, Bounds().Height - font.GetSize() - 1f);
		float num2 = 0f;
		// Splitting on '\n' and '\r' separately turns "a\r\nb" into "a", "" and "b". The empty
		// piece is not drawn but still moves later lines down, so "b" lands two font sizes below
		// "a".
		string[] array = content.Split(lineSeparators);
		for (int i = 0; i < array.Length; i++)
		{
			if (num2 > Bounds().Height)
			{
				break;
			}
			if (StringUtil.HasContent(array[i]))
			{
				FormFieldWriter.WritePair(obj, 0f, num2);
				FormFieldWriter.WriteNamed(obj, array[i], obj2);
			}
			num2 -= font.GetSize();
		}
		FormFieldWriter.WriteEnd(obj);
		return memoryStream;
	}

	internal string GetText()
	{
		if (!isRichText)
		{
			return fieldValue;
		}
		return content;
	}
}
