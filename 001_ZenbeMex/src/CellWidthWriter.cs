/// <summary>
/// Writes the start and end attributes for a cell width. The start sets one class attribute and
/// delegates to AttributeWriter.bjxg; the end sets a CellWidth plus a second class attribute. With
/// useFixedSize the width is a constant 24 in the eyet unit. Otherwise GetRelativeSize walks up the
/// agtp chain and counts ancestors whose agtx equals one of four strings, stopping at the chain's
/// end or at five matches. It maps a count of 0, 1, 2, 3, 4 and 5 to 2.0, 1.5, 1.17, 1.0, 0.83 and
/// 0.67 eyew; for example, two matches give 1.17.
/// </summary>
internal sealed class CellWidthWriter : AttributeWriter
{
	private readonly bool useFixedSize;

	internal CellWidthWriter(bool useFixedSize)
	{
		this.useFixedSize = useFixedSize;
	}

	protected override void WriteStart(DocumentContext5 context, FieldCollection fields)
	{
		fields.Set(new ClassAttribute(StringTable.cgza(1247615198), ColorKind2.eznz));
		AttributeWriter.bjxg(context, fields, false);
	}

	protected override void WriteEnd(DocumentContext5 context, FieldCollection fields)
	{
		CellWidth width = (useFixedSize ? new CellWidth(24.0, UnitKind.eyet) : GetRelativeSize(context));
		fields.Set(new ClassAttribute(StringTable.cgza(1247103544), width));
		fields.Set(new ClassAttribute(StringTable.cgza(1247207591), ColorKind2.ezmp));
	}

	private static CellWidth GetRelativeSize(DocumentContext5 context)
	{
		int num = 0;
		for (AttributeSource source = context.agtp(); source != null && num < 5; source = source.agtp())
		{
			if (source.agtx() == StringTable.cgza(1247739535) || source.agtx() == StringTable.cgza(1247739513) || source.agtx() == StringTable.cgza(1247739367) || source.agtx() == StringTable.cgza(1247021916))
			{
				num++;
			}
		}
		CellWidth result = num switch
		{
			0 => new CellWidth(2.0, UnitKind.eyew), 
			1 => new CellWidth(1.5, UnitKind.eyew), 
			2 => new CellWidth(1.17, UnitKind.eyew), 
			3 => new CellWidth(1.0, UnitKind.eyew), 
			4 => new CellWidth(0.83, UnitKind.eyew), 
			_ => new CellWidth(0.67, UnitKind.eyew), 
		};
		return result;
	}
}
