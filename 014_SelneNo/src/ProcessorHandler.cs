/// <summary>
/// Runs a CffOperandReader, bounded by the limit given at construction, and feeds operands into
/// palette.avbj. Integers and fixed-point reals are passed on directly. Operator names are reported
/// to the progress sink.
/// </summary>
internal sealed class ProcessorHandler : ExportPipelineBase
{
	int limit;

	public ProcessorHandler(int limit)
	{
		this.limit = limit;
	}

	public ProcessorHandler(ItemList2 items, int limit)
		: base(items)
	{
		this.limit = limit;
	}

	protected override void RunStep(SequenceCursor cursor)
	{
		CffOperandReader reader = (CffOperandReader)cursor;
		switch (reader.PeekKind())
		{
			case ActionKind.Operator:
			{
				string name = reader.ReadOperatorName();
				// A null name is logged and the step ends without reporting anything.
				if (name == null)
				{
					LogOnce(name);
					return;
				}

				GetProgressSink().qta(name);
				// For either of two particular operators, when palette.avbh() is positive, the
				// next avbm() bytes go into the palette one at a time: each is reached with
				// MoveNext and then peeked. A follow-up name is then reported. Otherwise the step
				// just ends.
				if (name == StringTable.GetString(1523040515) || name == StringTable.GetString(1523040752))
				{
					if (palette.avbh() > 0)
					{
						int i;
						long count = GetResources().avbm();
						if (count != 0L)
						{
							for (i = 0; i < count; i++)
							{
								reader.MoveNext();
								palette.avbj(reader.PeekByte());
							}
						}

						GetProgressSink().qta(StringTable.GetString(1523040482));
						return;
					}
				}

				break;
			}
			case ActionKind.Integer:
			{
				palette.avbj(reader.ReadInt());
				return;
			}
			case ActionKind.Real:
			{
				palette.avbj(reader.ReadFixed());
				break;
			}
		}
	}

	protected override SequenceCursor CreateRunner(ByteSegmentBuffer buffer)
	{
		return new CffOperandReader(buffer, limit);
	}
}
