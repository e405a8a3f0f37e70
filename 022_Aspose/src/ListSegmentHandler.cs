/// <summary>
/// Handles one token per ProcessStep call, read from the CharStringReader2 that CreateIterator
/// builds with the stored fill rule. Numbers and fixed values go straight to pathSet.aeul, and
/// operator names are appended to the current item.
/// </summary>
internal sealed class ListSegmentHandler : ProcessorBase
{
	private int fillRule;

	public ListSegmentHandler(int pathFillRule)
	{
		fillRule = pathFillRule;
	}

	public ListSegmentHandler(ItemArrayHolder localDescriptorPool, int pathFillRule)
		: base(localDescriptorPool)
	{
		fillRule = pathFillRule;
	}

	protected override void ProcessStep(ByteReaderBase descriptorValue)
	{
		CharStringReader2 reader = (CharStringReader2)descriptorValue;
		switch (reader.GetTokenKind())
		{
		case ReadMode.Operator:
		{
			string text = reader.ReadOperatorName();
			if (text == null)
			{
				ReportOnce(text);
				break;
			}
			GetCurrentItem().rcw(text);
			if (!(text == StringTable.DecodeString(2109482607)) && !(text == StringTable.DecodeString(2109482398)))
			{
				break;
			}
			// This runs only for two particular operator names, and only while pathSet.aeul() is
			// positive. It pulls GetColorTable().atrx() values, each through aiyh() followed by
			// PeekByte(), then appends a further fixed name from the string table.
			if (pathSet.aeul() > 0)
			{
				long count = GetColorTable().atrx();
				if (count != 0L)
				{
					for (int i = 0; i < count; i++)
					{
						reader.aiyh();
						pathSet.aeul(reader.PeekByte());
					}
				}
				GetCurrentItem().rcw(StringTable.DecodeString(2109482113));
			}
			break;
		}
		case ReadMode.Number:
			pathSet.aeul(reader.ReadNumber());
			break;
		case ReadMode.Fixed:
			pathSet.aeul(reader.ReadFixed());
			break;
		}
	}

	protected override ByteReaderBase CreateIterator(ByteBuffer binaryReader)
	{
		return new CharStringReader2(binaryReader, fillRule);
	}
}
