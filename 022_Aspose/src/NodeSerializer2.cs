/// <summary>
/// Handles one dictionary operand per step by peeking its kind. Operator names go to the current
/// item, integer and real operands go to the inherited pathSet, and other kinds are ignored.
/// </summary>
internal sealed class NodeSerializer2 : ProcessorBase
{
	public NodeSerializer2()
	{
	}

	protected override void ProcessStep(ByteReaderBase reader)
	{
		// The cast holds because CreateIterator below supplies a DictOperandReader.
		DictOperandReader operandReader = (DictOperandReader)reader;
		ReadMode mode = operandReader.PeekOperandKind();
		switch (mode)
		{
		case ReadMode.Operator:
		{
			string operatorName = operandReader.ReadOperatorName();
			if (operatorName == null)
			{
				this.ReportOnce(operatorName);
				return;
			}
			this.GetCurrentItem().Add(operatorName);
			return;
		}
		case ReadMode.Integer:
		{
			this.pathSet.Add(operandReader.ReadInteger());
			return;
		}
		case ReadMode.Real:
		{
			this.pathSet.Add(operandReader.ReadReal());
			return;
		}
		}
	}

	protected override ByteReaderBase CreateIterator(ByteBuffer buffer)
	{
		return new DictOperandReader(buffer);
	}
}
