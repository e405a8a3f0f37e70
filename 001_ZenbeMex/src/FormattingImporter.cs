/// <summary>
/// Reads table, row, cell and run formatting attributes from the reader of a DocumentContext9 into
/// sinks. Each attribute loop matches local names against looked-up strings and stores the values
/// it recognises. Names it knows but does not import are reported as major formatting loss, and
/// every other name goes to a two-string eoes overload. The table, row and cell imports then walk
/// child elements, reporting one flagged child as data loss and skipping the rest. The row and cell
/// imports keep their property set only when its bfvw() is non-zero.
/// </summary>
internal static class FormattingImporter
{
	internal static void ImportTableProperties(DocumentContext9 context, TableSink table)
	{
		// Attributes are read before the children, as both loops work through the same reader from
		// context.eofa().
		ReadTableAttributes(context, table);
		SkipTableChildren(context);
	}
	
	private static void SkipTableChildren(DocumentContext9 context)
	{
		PathDataStream reader = context.eofa();
		// The flagged child is only reported, while every other child is passed over with
		// SkipToEnd.
		while (reader.bcub(StringTable2.Lookup(-2076589633)))
		{
			if (reader.GetLocalName() == StringTable2.Lookup(-2076439827))
			{
				context.eoes(ZenbeMex.WarningType.DataLoss, true, StringTable2.Lookup(-2076588793));
				continue;
			}
			reader.SkipToEnd();
		}
		return;
	}
	
	private static void ReadTableAttributes(DocumentContext9 context, TableSink table)
	{
		PathDataStream reader = context.eofa();
		while (reader.HasAttributes())
		{
			// An attribute that DocumentContext9.eoes takes for table.etxu() bypasses all the name
			// checks below.
			if (!DocumentContext9.eoes(reader, table.etxu()))
			{
				string value, name;
				value = reader.GetValue();
				name = reader.GetLocalName();
				if (name == StringTable2.Lookup(-2076587848))
				{
					table.etxo = value;
					continue;
				}
				if (name == StringTable2.Lookup(-2076587859))
				{
					table.etxp = value;
					continue;
				}
				if (name == StringTable2.Lookup(-2076325607))
				{
					table.etxq(value == StringTable2.Lookup(-2076588686));
					table.etxq(ValueConverter2.bnta(value));
					continue;
				}
				if (name == StringTable2.Lookup(-2076904362))
				{
					// This width is applied only when table.etxt().fiua() is false; otherwise the
					// attribute is ignored.
					if (!table.etxt().fiua())
					{
						table.etxq(ZenbeMex.Tables.PreferredWidth.fits(MathUtils.evla(value)));
					}
					continue;
				}
				if (name == StringTable2.Lookup(-2076298170))
				{
					// The percent width is set without the fiua() check, so it replaces whatever
					// width is current.
					table.etxq(ZenbeMex.Tables.PreferredWidth.FromPercent(MathUtils.evlf(value)));
					continue;
				}
				if (name == StringTable2.Lookup(-2076430237))
				{
					// The value is always stored; a value that is not one of the two accepted ones
					// is stored too but also reported as major formatting loss along with the
					// stored value.
					table.etxq(value);
					if (value != StringTable2.Lookup(-2076433744) && value != StringTable2.Lookup(-2076431165))
					{
						context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076588793), StringTable2.Lookup(-2076585045), table.etxq());
					}
					continue;
				}
				// These names are recognised but not imported, and each occurrence is reported as
				// major formatting loss.
				if (name == StringTable2.Lookup(-2076939467)
					|| name == StringTable2.Lookup(-2076588713)
					|| name == StringTable2.Lookup(-2076584466)
					|| name == StringTable2.Lookup(-2077014539)
					|| name == StringTable2.Lookup(-2076440638)
					|| name == StringTable2.Lookup(-2076588766)
					|| name == StringTable2.Lookup(-2076426468))
				{
					context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076588793));
					continue;
				}
				// Every name not matched above is passed with its local name to the two-string
				// eoes overload.
				context.eoes(StringTable2.Lookup(-2076588793), reader.GetLocalName());
			}
		}
		return;
	}
	
	internal static void ImportRowProperties(DocumentContext9 context, RowSink row)
	{
		// A fresh TableProperties is attached first so that ReadRowAttributes can fill it through
		// row.ecil().
		row.ecil(new TableProperties());
		ReadRowAttributes(context, row);
		SkipRowChildren(context);
		// If bfvw() reports 0 after reading, the properties are replaced by null, so the row keeps
		// them only when bfvw() is non-zero.
		if (row.ecil().bfvw() == 0) row.ecil((TableProperties)null);
		return;
	}
	
	private static void SkipRowChildren(DocumentContext9 context)
	{
		PathDataStream reader = context.eofa();
		while (reader.bcub(StringTable2.Lookup(-2076589678)))
		{
			if (reader.GetLocalName() == StringTable2.Lookup(-2076439827))
			{
				context.eoes(ZenbeMex.WarningType.DataLoss, true, StringTable2.Lookup(-2076588692));
				continue;
			}
			reader.SkipToEnd();
		}
		return;
	}
	
	private static void ReadRowAttributes(DocumentContext9 context, RowSink row)
	{
		PathDataStream reader = context.eofa();
		TableProperties properties = row.ecil();
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076588669))
			{
				// The two height attributes share SetHeight and differ only in the rule: this one
				// gives AtLeast and the next gives Exactly. If both appear, the later one sets
				// both height and rule.
				properties.SetHeight(MathUtils.evla(reader.GetValue()));
				properties.SetHeightRule(ZenbeMex.HeightRule.AtLeast);
				continue;
			}
			if (name == StringTable2.Lookup(-2076588618))
			{
				properties.SetHeight(MathUtils.evla(reader.GetValue()));
				properties.SetHeightRule(ZenbeMex.HeightRule.Exactly);
				continue;
			}
			if (name == StringTable2.Lookup(-2076584925))
			{
				// Only one specific value writes false under key 4360; any other value leaves that
				// key unset.
				if (reader.GetValue() == StringTable2.Lookup(-2076936575))
				{
					properties.bvuf(4360, false);
				}
				continue;
			}
			if (name == StringTable2.Lookup(-2076588635))
			{
				// Once this attribute is present, the row's TriState becomes True or False and is
				// never left unset.
				row.ecil(reader.ValueBool() ? TriState.True : TriState.False);
				continue;
			}
			if (name == StringTable2.Lookup(-2076939467)
				|| name == StringTable2.Lookup(-2076587859)
				|| name == StringTable2.Lookup(-2076587848))
			{
				context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076588692));
				continue;
			}
			context.eoes(StringTable2.Lookup(-2076588692), reader.GetLocalName());
		}
		return;
	}
	
	internal static void ImportCellProperties(DocumentContext9 context, CellSink cell)
	{
		// Unlike the row import, cell properties are built locally and attached only when bfvw()
		// is positive.
		CellProperties properties = new CellProperties();
		ReadCellAttributes(context, cell, properties);
		SkipCellChildren(context);
		// ApplyCellMargins reads cell.cssn() and cell.csso(), the objects the attribute loop hands
		// to DocumentContext9.eoes, so it runs after that loop.
		ApplyCellMargins(properties, cell);
		if (properties.bfvw() > 0)
		{
			cell.esqi(properties);
		}
		return;
	}
	
	private static void SkipCellChildren(DocumentContext9 context)
	{
		PathDataStream reader = context.eofa();
		while (reader.bcub(StringTable2.Lookup(-2076589588)))
		{
			if (reader.GetLocalName() == StringTable2.Lookup(-2076439827))
			{
				context.eoes(ZenbeMex.WarningType.DataLoss, true, StringTable2.Lookup(-2076588608));
				continue;
			}
			reader.SkipToEnd();
		}
		return;
	}
	
	private static void ReadCellAttributes(DocumentContext9 context, CellSink cell, CellProperties properties)
	{
		string name;
		PathDataStream reader = context.eofa();
		while (reader.HasAttributes())
		{
			// Attributes that eoes takes for cell.cssm() or cell.cssn() are skipped entirely.
			// Those taken for cell.csso() still go through the compatibility check below.
			if (!DocumentContext9.eoes(reader, cell.cssm()) && !DocumentContext9.eoes(reader, cell.cssn()))
			{
				string value = reader.GetValue();
				if (DocumentContext9.eoes(reader, cell.csso()))
				{
					// For one particular name, when MathUtil.efpr is false for the parsed value,
					// compatibility is raised to Word2013 if it is lower; it is never lowered
					// here.
					if (reader.GetLocalName() == StringTable2.Lookup(-2076441945) && !MathUtil.efpr(MathUtils.evlb(value)) && context.eoey().CompatibilityOptions.figw() < CompatVersion.Word2013)
					{
						context.eoey().CompatibilityOptions.fign(CompatVersion.Word2013);
					}
					continue;
				}
				name = reader.GetLocalName();
				if (name == StringTable2.Lookup(-2076430237))
				{
					ReadTextDirection(context, properties);
					continue;
				}
				if (name == StringTable2.Lookup(-2076194648))
				{
					// Only one value sets Upward under key 3050, and other values are ignored. A
					// text-direction attribute read later can overwrite key 3050.
					if (!(value == StringTable2.Lookup(-2076847721)))
					{
						continue;
					}
					properties.bvuf(3050, ZenbeMex.TextOrientation.Upward);
					continue;
				}
				if (name == StringTable2.Lookup(-2076432183))
				{
					properties.bvuf(3060, ValueConverter2.bnsz(value));
					continue;
				}
				if (name == StringTable2.Lookup(-2076939467))
				{
					// ApplyShadingColor receives the shading currently stored under 3170, and its
					// result replaces that entry.
					properties.bvuf(3170, FormatHelper3.ApplyShadingColor(value, (ZenbeMex.Shading) properties[3170]));
					continue;
				}
				if (name == StringTable2.Lookup(-2076297985))
				{
					properties.bvuf(3180, value == StringTable2.Lookup(-2076316681));
					continue;
				}
				// These cell attributes are recognised but unsupported, and each is reported as
				// major formatting loss.
				if (name == StringTable2.Lookup(-2076588570)
					|| name == StringTable2.Lookup(-2076589045)
					|| name == StringTable2.Lookup(-2076310274)
					|| name == StringTable2.Lookup(-2076588994)
					|| name == StringTable2.Lookup(-2076589023)
					|| name == StringTable2.Lookup(-2076588972)
					|| name == StringTable2.Lookup(-2076305632)
					|| name == StringTable2.Lookup(-2076301072)
					|| name == StringTable2.Lookup(-2076588929)
					|| name == StringTable2.Lookup(-2076299386)
					|| name == StringTable2.Lookup(-2076588953)
					|| name == StringTable2.Lookup(-2076588925)
					|| name == StringTable2.Lookup(-2076300708)
					|| name == StringTable2.Lookup(-2076300736)
					|| name == StringTable2.Lookup(-2076300255)
					|| name == StringTable2.Lookup(-2076299471)
					|| name == StringTable2.Lookup(-2076301039)
					|| name == StringTable2.Lookup(-2076940242)
					|| name == StringTable2.Lookup(-2077014539))
				{
					context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076588608));
					continue;
				}
				context.eoes(StringTable2.Lookup(-2076588608), reader.GetLocalName());
			}
		}
		return;
	}
	
	/// <summary>
	/// Values other than the two accepted ones are reported but still converted. A result of
	/// Horizontal writes nothing, so key 3050 keeps any value set earlier.
	/// </summary>
	private static void ReadTextDirection(DocumentContext9 context, CellProperties properties)
	{
		string value = context.eofa().GetValue();
		if (value != StringTable2.Lookup(-2076431105) && value != StringTable2.Lookup(-2076585015))
		{
			context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076588608), StringTable2.Lookup(-2076585045), value);
		}
		ZenbeMex.TextOrientation orientation = ValueConverter2.bnst(value);
		if (orientation != ZenbeMex.TextOrientation.Horizontal)
		{
			properties.bvuf(3050, orientation);
		}
		return;
	}
	
	/// <summary>
	/// Each side pairs a border with a padding value. Border keys 3110, 3130, 3120 and 3140 go with
	/// padding keys 3070, 3080, 3090 and 3100, in that order.
	/// </summary>
	private static void ApplyCellMargins(CellProperties properties, CellSink cell)
	{
		EdgeDistances borders = cell.cssn();
		QuadValues padding = cell.csso();
		ApplyBorderAndPadding(properties, borders.dile(), 3110, padding.GetFirstValue(), 3070);
		ApplyBorderAndPadding(properties, borders.dilf(), 3130, padding.GetSecondValue(), 3080);
		ApplyBorderAndPadding(properties, borders.dilg(), 3120, padding.GetThirdValue(), 3090);
		ApplyBorderAndPadding(properties, borders.dilh(), 3140, padding.GetFourthValue(), 3100);
		return;
	}
	
	/// <summary>
	/// A null border, or a padding for which efpr is true, leaves its key untouched. Any other
	/// padding is converted by UnitConverter.dprl before it is stored.
	/// </summary>
	private static void ApplyBorderAndPadding(CellProperties properties, BorderSpec2 border, int borderKey, double padding, int paddingKey)
	{
		if (border != null)
		{
			properties.bvuf(borderKey, BorderSpec2.ToBorder(border));
		}
		if (!MathUtil.efpr(padding))
		{
			properties.bvuf(paddingKey, UnitConverter.dprl(padding));
		}
		return;
	}
	
	/// <summary>
	/// Reads attributes only; unlike the table, row and cell imports, it does not walk child
	/// elements.
	/// </summary>
	internal static void ImportStyleFlags(DocumentContext9 context, RunSink sink)
	{
		PathDataStream reader = context.eofa();
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076588881))
			{
				sink.djif(MathUtils.evla(reader.GetValue()));
				continue;
			}
			if (name == StringTable2.Lookup(-2076588836))
			{
				sink.djig(MathUtils.evle(reader.GetValue()));
				continue;
			}
			if (name == StringTable2.Lookup(-2076588859))
			{
				// This djif overload takes a TriState, unlike the numeric one above, and both may
				// run for the same sink.
				sink.djif(reader.ValueBool() ? TriState.True : TriState.False);
				continue;
			}
			if (name == StringTable2.Lookup(-2076587859) || name == StringTable2.Lookup(-2076587848))
			{
				context.eoes(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076588826));
				continue;
			}
			context.eoes(StringTable2.Lookup(-2076588826), reader.GetLocalName());
		}
		return;
	}
}
