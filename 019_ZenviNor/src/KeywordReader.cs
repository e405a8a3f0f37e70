/*
 * Reads bytes and checks that they spell a fixed keyword; on a match it turns capturing on,
 * collects the following bytes as the current name, and attaches the next source to the reader.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class KeywordReader : TokenReaderBase2
{
	private string keyword = ResourceStrings2.GetString(-923431354);

	internal KeywordReader(DocumentReader3 stream)
		: base(stream)
	{
	}

	[SpecialName]
	internal override bool CanNest()
	{
		return false;
	}

	public override void ReadKeyword()
	{
		StringBuilder buffer = new StringBuilder();
		int value;
		// Reads exactly as many bytes as the keyword has; end of input before that attaches a
		// flagged item with true and stops.
		for (int num = 0; num < keyword.Length; num++)
		{
			value = GetReader().ReadNextByte();
			if (value == -1)
			{
				GetReader().AttachSource(new FlaggedPathItem(GetReader(), true));
				return;
			}
			buffer.Append((char)value);
		}
		// A mismatch turns capturing off before attaching the same flagged item.
		if (!buffer.ToString().Equals(keyword, StringComparison.InvariantCulture))
		{
			GetReader().SetCapturing(false);
			GetReader().AttachSource(new FlaggedPathItem(GetReader(), true));
			return;
		}
		GetReader().SetCapturing(true);
		buffer.Clear();
		// Name bytes run until end of input, which attaches a flagged item with false, or until a
		// pending-id byte, which hands off to a formula tokenizer; that byte is not added to the
		// name.
		while (true)
		{
			value = GetReader().ReadNextByte();
			if (value == -1)
			{
				GetReader().SetCurrentName(buffer.ToString());
				GetReader().AttachSource(new FlaggedPathItem(GetReader(), false));
				return;
			}
			if (GetReader().IsPendingId(value))
			{
				GetReader().SetCurrentName(buffer.ToString());
				GetReader().AttachSource(new FormulaTokenizer(GetReader(), -1));
				return;
			}
			buffer.Append((char)value);
		}
	}
}
