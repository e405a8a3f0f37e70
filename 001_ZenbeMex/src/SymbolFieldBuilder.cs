/*
 * Builds a field from parsed switches and arguments. One switch sets a number, and another sets a
 * symbol either inline or from the next argument. ApplyResult writes the flag text, the number and
 * the symbol, in that order. Start and end toggle IsInFootnote around the base processing and, in
 * legacy mode, open and close a field.
 */
using System.Runtime.CompilerServices;

internal sealed class SymbolFieldBuilder : FieldBlockBase
{
	private readonly bool hasFlag;

	private object symbol;

	private bool awaitingSymbol;

	/// <summary>
	/// 1 is treated as not given, so ApplyResult writes the number only when it differs from 1.
	/// </summary>
	private int numericValue = 1;

	internal SymbolFieldBuilder(RtfReaderState state, bool hasFlag)
		: base(state)
	{
		this.hasFlag = hasFlag;
	}

	internal override void ApplyStart(ValueBuffer value)
	{
		if (this.GetReader().GetCompatMode() == CompatMode.Legacy)
		{
			this.InsertField();
		}
		this.ReaderState.IsInFootnote = true;
		base.ApplyStart(value);
	}

	internal override void ApplyEnd()
	{
		if (this.GetReader().GetCompatMode() == CompatMode.Legacy)
		{
			this.EndField();
		}
		base.ApplyEnd();
		// Cleared only after base.ApplyEnd, so the base end processing still sees the flag set.
		this.ReaderState.IsInFootnote = false;
	}

	protected override void ApplyResult()
	{
		if (this.hasFlag)
		{
			this.GetResultBuilder().Append(StringTable.GetString(1247189130));
		}
		if (this.numericValue != 1)
		{
			this.GetResultBuilder().Append(string.Format(StringTable.GetString(1247410121), this.numericValue));
		}
		if (this.symbol != null)
		{
			this.GetResultBuilder().Append(string.Format(StringTable.GetString(1247410107), this.symbol));
		}
	}

	internal override void ParseSwitch(ValueBuffer value)
	{
		// Any switch cancels a pending symbol argument.
		this.awaitingSymbol = false;
		string text = value.GetAsString();
		if (text == StringTable.GetString(1247410101))
		{
			this.numericValue = value.ParseInt();
			return;
		}
		if (text == StringTable.GetString(1247410082))
		{
			if (value.GetTrailingBytes() > 0)
			{
				// The parsed integer becomes the character code, for example 65 gives 'A'.
				this.symbol = (char)value.ParseInt();
				return;
			}
			this.awaitingSymbol = true;
			return;
		}
		base.ParseSwitch(value);
	}

	internal override void ParseArgument(ValueBuffer value)
	{
		if (this.awaitingSymbol)
		{
			if (value.GetTextLength() > 0)
			{
				this.symbol = value.GetText()[0];
			}
			// An empty argument ends the wait but keeps any earlier symbol.
			this.awaitingSymbol = false;
		}
		else
		{
			base.ParseArgument(value);
		}
	}

	[SpecialName]
	protected override string GetResultText()
	{
		return StringTable.GetString(1247410079);
	}
}
