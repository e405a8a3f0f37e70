/*
 * Reads the byte after an escape and attaches a matching token source to the reader. Byte 60 goes
 * through the named reference in scope plus a formula tokenizer, and the listed escape characters
 * get a delimited reader keyed by that character. End of input or any other byte gets a flagged
 * path item.
 */
using System;

internal sealed class EscapeSequenceRule : TokenReaderBase2
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool AllowsNesting()
	{
		return false;
	}

	public override void ReadToken()
	{
		var escapeChars = "oOkKuUdDpPcCLl{}\\";
		var next = this.GetReader().ReadNextByte();
		if ((ushort)next == 60)
		{
			var reference = this.GetReader().FindInScopes("Rh") as NamedReference;
			if (reference == null)
			{
				// Throws when no scope holds that name or the entry is of another type.
				throw new Exception("Invalid color processor");
			}
			reference.Accept(this.GetReader());
			this.GetReader().AttachSource(new FormulaTokenizer(this.GetReader(), -1));
			return;
		}
		if (next == -1)
		{
			this.GetReader().AttachSource(new FlaggedPathItem(this.GetReader(), true));
			return;
		}
		if (escapeChars.IndexOf((char)next) != -1)
		{
			this.GetReader().AttachSource(new DelimitedTokenReader(this.GetReader(), ((char)next).ToString()));
			return;
		}
		this.GetReader().AttachSource(new FlaggedPathItem(this.GetReader(), true));
	}
}
