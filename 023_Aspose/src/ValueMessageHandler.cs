/// <summary>
/// Handles one operand message at a time: an operator name is run through the operator table, or
/// reported as undefined when null, while integers (widened to double) and reals are pushed onto
/// the operand stack. CreateMessage wraps buffers in the OperandReader that ApplyMessage casts
/// back.
/// </summary>
internal sealed class ValueMessageHandler : MessageHandlerBase
{
	public ValueMessageHandler()
	{
	}

	public ValueMessageHandler(ArrayTable table)
		: base(table)
	{
	}

	protected override void ApplyMessage(MessageBase message)
	{
		OperandReader reader = (OperandReader)message;
		switch (reader.PeekKind())
		{
			case OperandKind.Operator:
			{
				string name = reader.ReadOperatorName();
				if (name == null)
				{
					ReportUndefined(name);
				}
				else
				{
					GetOperatorTable().Execute(name);
				}
				break;
			}
			case OperandKind.Integer:
				operands.Push((double)reader.ReadInt());
				break;
			case OperandKind.Real:
				operands.Push(reader.ReadReal());
				break;
		}
	}

	protected override MessageBase CreateMessage(SegmentedBuffer buffer)
	{
		return new OperandReader(buffer);
	}
}
