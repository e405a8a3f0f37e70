/// <summary>
/// Copies bytes from the reader into a buffer as characters, dropping bytes equal to 37. It stops
/// at -1 or at a byte that IsPendingId accepts. It then logs the buffer and attaches the next
/// source: FlaggedPathItem after -1, FormulaTokenizer otherwise.
/// </summary>
internal sealed class TextState : TokenReaderBase2
{
	[System.Runtime.CompilerServices.SpecialName]
	internal override bool IsEnabled()
	{
		return false;
	}

	public override void ScanText()
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		int value;
		while (true)
		{
			value = GetReader().ReadNextByte();
			if (value != 37)
			{
				if (value == -1)
				{
					GetReader().AppendLog(stringBuilder.ToString());
					GetReader().AttachSource(new FlaggedPathItem(GetReader(), false));
					return;
				}
				if (GetReader().IsPendingId(value))
				{
					GetReader().AppendLog(stringBuilder.ToString());
					GetReader().AttachSource(new FormulaTokenizer(GetReader(), -1));
					return;
				}
				stringBuilder.Append((char)value);
			}
		}
	}
}
