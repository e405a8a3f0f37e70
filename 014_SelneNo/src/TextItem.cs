/// <summary>
/// Represents a text form field. The constructor copies the field's settings and at once renders a
/// fixed appearance stream from the plain text. WriteHeaderExtras emits the max length, the value
/// in rich or plain form, the displayed text and a dictionary that references the appearance
/// object. The separate write override then serializes that same appearance object, so the
/// reference and the object stay paired.
/// </summary>
sealed class TextItem : ElementBase2
{
	#region Fields and constructors

	private static readonly char[] LineSeparators = { '\n', '\r' };

	private readonly bool isRichText;
	private readonly string value;
	private readonly FontSpec defaultFont;
	private readonly ArgbColor fontColor;
	private readonly int maxLength;
	private readonly string plainText;
	private TransformedContentWriter appearance;

	internal TextItem(PageRenderer4 host, TextField field) : base(host, field)
	{
		isRichText = field.IsRichText;
		value = field.Value;
		defaultFont = field.DefaultFont;
		fontColor = field.FontColor;
		maxLength = field.MaxLength;
		plainText = field.PlainText;

		CreateAppearance();
	}
	#endregion

	protected override FieldKind __n791b0589f50bacbd0ea1b2e9()
	{
		return FieldKind.Tx;
	}

	protected override int GetHiddenFlag()
	{
		int value = 0;
		// Rich text sets bit 25 (0x2000000), which is merged with the base class flags.
		value |= (isRichText ? 1 : 0) << 25;
		return value | base.GetHiddenFlag();
	}

	protected override void WriteHeaderExtras(IndexWriter writer)
	{
		// A max length of zero means no limit entry is written.
		if (maxLength != 0)
		{
			writer.WriteEntry(
				StringDecoder.DecodeString(312833684),
				maxLength);
		}
		if (isRichText)
		{
			// Rich text writes its value and a second fixed entry only when the value is
			// non-empty. Plain text always writes the formatted font and color label, and writes
			// its value only when non-empty.
			if (value.Length != 0)
			{
				writer.WriteUnicodeEntry(
					StringDecoder.DecodeString(312833702),
					value);
				writer.WriteUnicodeEntry(
					StringDecoder.DecodeString(312833724),
					StringDecoder.DecodeString(312833714));
			}
		}
		else
		{
			writer.WriteStringEntry(
				StringDecoder.DecodeString(312833694),
				FormatLabel(defaultFont, fontColor),
				false);
			if (value.Length != 0)
			{
				writer.WriteUnicodeEntry(
					StringDecoder.DecodeString(312833845),
					value);
			}
		}
		writer.WriteUnicodeEntry(
			StringDecoder.DecodeString(312833673),
			GetText());
		writer.Write(
			StringDecoder.DecodeString(312833739));
		writer.BeginDictionary();
		writer.WriteLine(
			StringDecoder.DecodeString(312833331)
			);
		writer.Write(
			appearance.DescribeIndex());
		writer.EndDictionary();
	}

	protected override void __n3fad79ccba2da534f5e86670(IndexWriter writer)
	{
		appearance.Write(writer);
	}

	private void CreateAppearance()
	{
		appearance = new TransformedContentWriter(cons);
		appearance.SetBounds(new global::System.Drawing.RectangleF(0, 0, GetBoundingBox().Width, GetBoundingBox().Height));
		appearance.SetContentStream(RenderAppearance());
	}

	private global::System.IO.MemoryStream RenderAppearance()
	{
		var stream = new global::System.IO.MemoryStream();
		var graphics = new ActionTarget(stream);

		WriteSaveState(graphics);
		WriteFontSelection(graphics, fontColor);
		var brush = WriteFontResource(graphics, defaultFont);

		// The first baseline sits one point below the box height minus the font size.
		WriteLineWidth(graphics, GetBoundingBox().Height - defaultFont.SizePoints - 1);
		float itHeight = 0;
		// Splitting on both '\n' and '\r' turns "\r\n" into two breaks with an empty entry between
		// them, and every entry, drawn or not, moves itHeight down one font size.
		string[] lines = plainText.Split(LineSeparators);
		for (int line = 0; line < lines.Length; line++)
		{
			// Stops once the accumulated drop exceeds the box height; e.g. with a 10pt font in a
			// 25pt box, lines draw at 0, -10 and -20, and the loop stops before the fourth.
			if (-itHeight > GetBoundingBox().Height)
				break;

			if (DataHelper.buvm(lines[line]))
			{
				WriteMoveTo(graphics, 0, itHeight);
				WriteResource(graphics, lines[line], brush);
			}
			itHeight -= defaultFont.SizePoints;
		}

		WriteRestoreState(graphics);

		return stream;
	}

	internal string GetText()
	{
		// Plain fields return the stored value; rich-text fields return the plain text instead of
		// the markup.
		if (!isRichText)
		{
			return value;
		}
		return plainText;
	}
}
