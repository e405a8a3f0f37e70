/*
 * Applies one parsed operand record to the handler's target. When the target is an OutputCapture,
 * it also copies the raw bytes the record spans into the capture stream.
 */
using System;

internal sealed class RecordHandler : MessageHandlerBase
{
	public RecordHandler()
	{
	}

	protected override void ApplyRecord(MessageBase message)
	{
		OperandRecord record = (OperandRecord)message;
		OutputCapture capture = this.GetTarget() as OutputCapture;
		bool flag = capture != null;
		if (flag)
		{
			// The skip flag is cleared for each record. If handling sets it again, this record's
			// bytes are not copied.
			capture.SetSkipped(false);
		}
		int num = record.GetPosition();
		OperandKind kind = record.GetKind();
		switch (kind)
		{
		case OperandKind.String:
		{
			string value = record.GetString();
			bool flag2 = value == null;
			if (flag2)
			{
				// A null string goes to SetText instead of being appended to the target.
				this.SetText(value);
			}
			else
			{
				this.GetTarget().AppendText(value);
			}
			break;
		}
		case OperandKind.Integer:
			this.numericValue.SetValue((double)record.GetInteger());
			break;
		case OperandKind.Real:
			this.numericValue.SetValue(record.GetReal());
			break;
		}
		// The bytes copied are those between the positions read before and after the record is
		// handled.
		int num2 = record.GetPosition();
		bool flag3 = capture != null && !capture.IsSkipped();
		if (flag3)
		{
			checked
			{
				for (int i = num; i < num2; i++)
				{
					capture.GetStream().WriteByte(record.GetBuffer()[i]);
				}
			}
		}
	}

	protected override MessageBase CreateRecord(SegmentedBuffer buffer)
	{
		return new OperandRecord(buffer);
	}
}
