/*
 * Writes a Comparison document from a HeaderSource2: fixed header fields, an optional column list,
 * then an OLAP section when bxxo is false and a table section when bxxo or bxxm is set, followed
 * by the closing calls.
 */
using System.Diagnostics;

internal sealed class XmlPartWriter : WriterBase3
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HeaderSource2 source;

	internal XmlPartWriter(HeaderSource2 a)
	{
		source = a;
	}

	internal override void WriteBody(MarkupWriter a)
	{
		a.thj(true);
		a.thj("Comparison");
		WriteHeader(a);
		WriteColumns(a);
		if (!source.bxxo)
		{
			WriteOlapComparison(a);
		}
		if (source.bxxo || source.bxxm)
		{
			WriteTableComparison(a);
		}
		a.thh();
		a.thj();
		a.thk();
	}

	private void WriteTableComparison(MarkupWriter a)
	{
		a.thj("TableComparison");
		// The first DataRegion needs bxxo and requires both bxxp and bxxq to differ from -1;
		// otherwise it is skipped, and the bxxm region may still be written.
		if (source.bxxo && source.bxxp != -1 && source.bxxq != -1)
		{
			a.thj("DataRegion");
			a.thh("Name", source.bxxn);
			a.thh("IdType", "region_id");
			a.thj("From");
			a.thh("DataGroupingIndex", ColorCodec.agrl(source.bxxp));
			a.thh("DataGroupIndex", ColorCodec.agrl(source.bxxq));
			WriteMatchOptions(a);
			a.thh();
			a.thh();
		}
		if (source.bxxm)
		{
			a.thj("DataRegion");
			a.thh("Name", source.bxxl);
			a.thh("IdType", "region_id");
			a.thj("From");
			a.thh();
			a.thh();
		}
		a.thh();
	}

	private void WriteColumns(MarkupWriter a)
	{
		// The whole list is skipped when there are no columns, and null names are written as empty
		// text.
		int count = source.bxyu().Count;
		if (count > 0)
		{
			a.thj("Columns");
			for (int i = 0; i < count; i++)
			{
				a.thj("Column");
				a.thh("Index", ColorCodec.agrl(source.bxyu()[i].aqou()));
				a.thh("Name", ValueOrEmpty(source.bxyu()[i].aqov()));
				a.thh();
			}
			a.thh();
		}
	}

	private void WriteOlapComparison(MarkupWriter a)
	{
		// Writes nothing unless bxyj() holds, or bxya is set and bxyi() is true.
		if (!source.bxyj() && (source.bxya == null || !source.bxyi()))
		{
			return;
		}
		a.thj("OlapComparison");
		if (source.bxyj())
		{
			a.thj("Unit");
			a.thh("MdxRow", StringConverter.LongToText(source.bxxs));
			WriteMatchOptions(a);
			FontCollection columns = source.bxyl();
			int num = columns.Count();
			if (num > 0)
			{
				a.thj("Path");
				a.thh("Count", ColorCodec.agrl(num));
				for (int i = 0; i < num; i++)
				{
					a.thj("ColumnIndex");
					a.thh("Index", ColorCodec.agrl(columns[i].bafv));
					if (columns[i].bafw)
					{
						a.thh("IgnoreCase", "true");
					}
					if (columns[i].bafx)
					{
						a.thh("IgnoreWhiteSpace", "true");
					}
					a.thh();
				}
				a.thh();
			}
			if (source.bxxy != null)
			{
				a.thh(source.bxxy);
			}
			a.thh();
		}
		if (source.bxya != null && source.bxyi())
		{
			a.thl(source.bxya);
		}
		a.thh();
	}

	/// <summary>
	/// Writes only a match type other than exact, a column count type other than ignore, and each
	/// of the two ignore-mismatch flags only when it is false.
	/// </summary>
	private void WriteMatchOptions(MarkupWriter a)
	{
		string text = FontCodec.bovr(source.bxxt);
		if (!text.Equals("exact"))
		{
			a.thh("DataOffsetMatchType", text);
		}
		if (!source.bxxu)
		{
			a.thh("IgnoreMismatchRows", "false");
		}
		text = FontCodec.bovr(source.bxxv);
		if (!text.Equals("ignore"))
		{
			a.thh("ColumnCountMatchType", text);
		}
		if (!source.bxxw)
		{
			a.thh("IgnoreMismatchColumns", "false");
		}
	}

	private bool IsEmptyText(string a)
	{
		return string.IsNullOrEmpty(a);
	}

	/// <summary>
	/// Maps null to an empty string, so the written element never receives null.
	/// </summary>
	private string ValueOrEmpty(string a)
	{
		if (!IsEmptyText(a))
		{
			return a;
		}
		return string.Empty;
	}

	private void WriteHeader(MarkupWriter a)
	{
		a.thh("Version", Defaults2.bvrw);
		a.thh("DatabaseType", "Microsoft_Access");
		a.thh("Command", "SELECT_TABLE");
		a.thh(StringPool.Lookup(-187841548), Defaults2.bvru);
		a.thh("DataSource", ValueOrEmpty(source.bxyn()));
		a.thh("DataMember", ValueOrEmpty(source.bxyo()));
	}
}
