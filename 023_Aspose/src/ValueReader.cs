/*
 * Dispatches each CBOR item by kind: strings go to Parent().vfiFd, integers (widened to double)
 * and reals go to timer.d, and other kinds are skipped. CreateIterator supplies the CborReader
 * that StepIterator casts back.
 */
using System;

internal sealed class ValueReader : PipelineBase
{
	public ValueReader()
	{
	}

	protected override void StepIterator(ReaderBase readerBase)
	{
		CborReader reader = (CborReader)readerBase;
		switch (reader.GetItemKind())
		{
		default:
			return;
		case ItemKind.String:
		{
			string text = reader.ReadSpecialString();
			if (text == null)
			{
				this.LogOnce(text);
				return;
			}
			this.Parent().vfiFd(text);
			return;
		}
		case ItemKind.Integer:
			this.timer.d((double)reader.ReadInteger());
			return;
		case ItemKind.Real:
			this.timer.d(reader.ReadReal());
			return;
		}
	}

	protected override ReaderBase CreateIterator(ByteWindowStack stack)
	{
		return new CborReader(stack);
	}
}
