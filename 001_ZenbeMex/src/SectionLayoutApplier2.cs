/// <summary>
/// Maps a bag of named style properties onto a section's SectionProperties: page size, margins, a
/// few named flags and distances, columns, page-number format and note options. The columns field
/// lives as long as the instance, so per-column values stored by one ApplySection call are merged
/// into the column sets parsed by later calls. ApplySectionDefaults works separately: it re-applies
/// the section start, calls ehnd, and sets eight fixed keys to the values SectionProperties.ehno
/// returns for them.
/// </summary>
sealed class SectionLayoutApplier2
{
	readonly ColumnCollection columns;
	internal SectionLayoutApplier2()
	{
		// Stored column values, where -1 in fiwt or fiwu marks a value not yet set.
		this.columns = new ColumnCollection();
	}

	internal void ApplySectionDefaults(ZenbeMex.Section section)
	{
		SectionProperties sectionProperties = section.fifw();
		ResetSectionStart(sectionProperties);
		sectionProperties.ehnd();
		if (section.figc())
			sectionProperties.ehmv(360);

		int[] propertyKeys = new int[] { 2330, 2320, 2312, 2370, 2300, 2290, 2310, 2280 };
		for (int index = 0; index < propertyKeys.Length; index++)
		{
			int key = propertyKeys[index];
			sectionProperties[key] = SectionProperties.ehno(key);
		}

	}

	internal void ApplySection(ZenbeMex.Document document, ZenbeMex.Section section, PropertyBag5 properties, bool forceFlag)
	{
		DocumentSettingsState settings = document.fcyf();
		SectionProperties sectionProperties = section.fifw();

		// Paper size is applied before margins because percentage margins scale ehob() and ehoa(),
		// which ApplyPaperSize may have just changed.
		ApplyPaperSize(sectionProperties, properties);
		ApplyMargins(sectionProperties, properties);
		// Names are matched in bag order. Unknown names are ignored, and a repeated name is
		// applied again.
		foreach (PropertyItem2 property in properties)
		{
			string name = property.cemy();
			if (name == StringTable2.Lookup(-2076191377))
				ApplyFlag(sectionProperties, property);
			else if (name == StringTable2.Lookup(-2076191342))
				ApplyDistance(sectionProperties, property, 2320);
			else if (name == StringTable2.Lookup(-2076191302))
				ApplyDistance(sectionProperties, property, 2330);
			else if (name == StringTable2.Lookup(-2076191326))
				ApplyDistance(sectionProperties, property, 2312);
			else if (name == StringTable2.Lookup(-2076191286))
				ApplySplitPageBreak(settings, property);
			else if (name == StringTable2.Lookup(-2076191245))
				ApplyLandscape(sectionProperties, property);
		}

		// forceFlag can only set ehmx(true); when it is false, ehmx keeps whatever the loop left.
		if (forceFlag)
			sectionProperties.ehmx(true);
		this.ApplyColumns(section.fifw(), section.figc(), properties);
		ApplyPageNumberFormat(section.fifw(), properties);

		// Note options are applied last, from the same bag.
		NoteOptionsReader.ApplyNoteOptions((IRevisionAccessor)section, properties);
	}

	static void ResetSectionStart(SectionProperties sectionProperties)
	{
		// The 2030 value is read before dlgx() runs, then set back through ehmt unless it is
		// NewPage, which is not restored.
		object obj = sectionProperties.dlgx(2030);
		sectionProperties.dlgx();
		if (obj != null)
		{
			ZenbeMex.SectionStart sectionStart = (ZenbeMex.SectionStart)obj;
			if (sectionStart != ZenbeMex.SectionStart.NewPage)
				sectionProperties.ehmt(sectionStart);
		}
	}

	static void ApplyPaperSize(SectionProperties sectionProperties, PropertyBag5 properties)
	{
		PropertyItem2 property = properties[StringTable2.Lookup(-2076726193)];
		if (property == null)
			return;

		int num;
		// With one value, a positive dimension sets ehmy and ehmx to the same size; otherwise a
		// value matching cjka switches to landscape and writes ehob() through ehmx and the old
		// ehoa() through ehmy. With two values, both must be positive, the first going to ehmx and
		// the second to ehmy, or nothing changes.
		if (property.dosx().abbg() == 1)
		{
			ValueKind3 value = property.dosx().abbo();
			num = GetPaperDimension(value);
			if (num > 0)
			{
				sectionProperties.ehmy(num);
				sectionProperties.ehmx(num);
			}
			else if (value.cjki(ValueKind3.cjka))
			{
				sectionProperties.ehmt(ZenbeMex.Orientation.Landscape);

				int previous = sectionProperties.ehoa();
				sectionProperties.ehmx(sectionProperties.ehob());
				sectionProperties.ehmy(previous);
			}
		}
		else if (property.dosx().abbg() == 2)
		{
			int num1 = GetPaperDimension(property.dosx()[0]);
			int num2 = GetPaperDimension(property.dosx()[1]);
			if (num1 > 0 && num2 > 0)
			{
				sectionProperties.ehmx(num1);
				sectionProperties.ehmy(num2);
			}
		}
	}

	static int GetPaperDimension(ValueKind3 value)
	{
		// Returns 0, which callers treat as no size, unless the value passes cjki(true) and efpt
		// is false. The converted size then goes through MathUtil.efpg with 144 and 31680.
		int num = 0;
		if (value.cjki(true))
		{
			double size = FontSizeCalculator.bkhp(value);
			if (!MathUtil.efpt(size))
				num = MathUtil.efpg(UnitConverter.dprs(size), 144, 31680);
		}

		return num;
	}

	static void ApplyMargins(SectionProperties sectionProperties, PropertyBag5 properties)
	{
		int num = GetMargin(properties[StringTable2.Lookup(-2076441875)], sectionProperties.ehob());
		if (num >= 0)
			sectionProperties.ehnc(num);
		num = GetMargin(properties[StringTable2.Lookup(-2076441900)], sectionProperties.ehoa());
		if (num >= 0)
			sectionProperties.ehna(num);
		num = GetMargin(properties[StringTable2.Lookup(-2076441316)], sectionProperties.ehob());
		if (num >= 0)
			sectionProperties.ehng(num);
		num = GetMargin(properties[StringTable2.Lookup(-2076441935)], sectionProperties.ehoa());
		if (num >= 0)
			sectionProperties.ehmz(num);
	}

	static int GetMargin(PropertyItem2 property, int length)
	{
		// int.MinValue is returned for a missing property or for one without exactly one value;
		// ApplyMargins skips any negative result.
		int num = int.MinValue;
		if (property == null || property.dosx().abbg() != 1)
			return num;
		ValueKind3 value = property.dosx().abbo();
		if (value.cjkm() == ElementKind.Percentage)
		{
			// Percentages scale the given page length, so 10 with a length of 12240 gives 1224.
			num = NumberRounding.RoundToInt(((AbsoluteUnit)value).ayve() / 100.0 * length);
		}
		else
		{
			double measure = FontSizeCalculator.bkhp(value);
			if (!MathUtil.efpg(measure, double.MinValue))
				num = UnitConverter.dprs(measure);
		}

		return num;
	}

	static void ApplyFlag(SectionProperties sectionProperties, PropertyItem2 property)
	{
		if (!property.dosx().abbg(ValueKind3.cjjy))
			return;
		sectionProperties.ehmt(true);
	}

	static void ApplyDistance(SectionProperties sectionProperties, PropertyItem2 property, int key)
	{
		double value = FontSizeCalculator.bkhp(property.dosx());
		if (MathUtil.efpt(value))
			return;
		// The value goes through efpg with 0.0 and 1080.0, is converted with dprs, and is stored
		// under the caller's key.
		int length = UnitConverter.dprs(MathUtil.efpg(value, 0.0, 1080.0));
		sectionProperties.bvuf(key, (object)length);
	}

	static void ApplySplitPageBreak(DocumentSettingsState settings, PropertyItem2 property)
	{
		settings.SplitPageBreakAndParagraphMark = property.dosx().abbg(ValueKind3.cjjy);
	}

	static void ApplyLandscape(SectionProperties sectionProperties, PropertyItem2 property)
	{
		if (!property.dosx().abbg(ValueKind3.cjka))
			return;
		sectionProperties.ehmt(ZenbeMex.Orientation.Landscape);
	}

	void ApplyColumns(SectionProperties sectionProperties, bool flag, PropertyBag5 properties)
	{
		SectionProperties parsed = ParseColumns(properties);
		if (parsed == null)
			return;

		// Only the parts that ParseColumns actually set, as bfvz reports them, are copied.
		if (parsed.bfvz(2350))
			sectionProperties.ehon(parsed.ehom());
		if (parsed.bfvz(2360))
		{
			sectionProperties.ehnq(parsed.ehoi());
			if (parsed.ehoi() && this.columns.GetColumnCount() > 0)
			{
				ZenbeMex.TextColumn textColumn = this.columns[0];
				textColumn.fiwu(textColumn.fiwu());
			}
		}
		if (parsed.bfvz(2370))
			sectionProperties.ehop(parsed.ehoo());
		if (parsed.bfvz(2380))
		{
			ColumnCollection parsedColumns = parsed.ehoq();
			// The stored list grows to the parsed count, and each new column starts with -1 in
			// both fiwt and fiwu.
			while (this.columns.GetColumnCount() < parsedColumns.GetColumnCount())
			{
				ZenbeMex.TextColumn column = new ZenbeMex.TextColumn();
				column.fiwt(-1);
				column.fiwu(-1);
				this.columns.AddColumn(column);
			}
			// Unless there are exactly two columns while flag is true, each stored column whose
			// fiwu is -1 takes fiwt from the parsed column's fiwu.
			if (parsedColumns.GetColumnCount() != 2 || !flag)
			{
				for (int i = 0; i < parsedColumns.GetColumnCount(); ++i)
				{
					if (this.columns[i].fiwu() == -1)
						this.columns[i].fiwt(parsedColumns[i].fiwu());
				}
			}
			// The second-to-last stored column takes fiwu from the parsed column's fiwv; with a
			// single column the index is -1 and this step is skipped.
			int index = parsedColumns.GetColumnCount() - 2;
			if (index >= 0)
				this.columns[index].fiwu(parsedColumns[index].fiwv());
			// Each parsed column then takes fiwt from the stored fiwu when that is set, and fiwu
			// from the stored fiwv, before the collection is passed to ehmt.
			for (int i = 0; i < parsedColumns.GetColumnCount(); ++i)
			{
				ZenbeMex.TextColumn target = parsedColumns[i];
				ZenbeMex.TextColumn stored = this.columns[i];
				if (stored.fiwu() != -1)
					target.fiwt(stored.fiwu());
				target.fiwu(stored.fiwv());
			}
			sectionProperties.ehmt(parsedColumns);
		}
	}

	static SectionProperties ParseColumns(PropertyBag5 properties)
	{
		SectionProperties sectionProperties = new SectionProperties();
		PropertyItem2 property = properties[StringTable2.Lookup(-2076191720)];
		if (property == null)
			return null;

		// The value list must be an integer, then optionally an identifier, then only dimensions;
		// any other shape yields null and leaves the columns unchanged.
		if (property.dosx()[0].cjkm() != ElementKind.Integer)
			return null;
		if (property.dosx().abbg() > 1 && property.dosx()[1].cjkm() != ElementKind.Identifier)
			return null;
		for (int index = 2; index < property.dosx().abbg(); index++)
		{
			if (property.dosx()[index].cjkm() != ElementKind.Dimension)
				return null;
		}

		int columnCount = MathUtil.efpq(property.dosx()[0].ayve());
		// Column counts outside 1 to 45 are rejected.
		if (columnCount < 1 || columnCount > 45)
			return null;

		sectionProperties.ehon(columnCount);
		if (property.dosx().abbg() == 1)
			return sectionProperties;

		LevelIndentList values = new LevelIndentList();

		double[] lastPair = new double[2];
		// Dimensions are converted to points. lastPair keeps the latest value at each even and odd
		// position, which line up with the width and spacing slots.
		for (int index1 = 2; index1 < property.dosx().abbg(); index1++)
		{
			double value = ((CssNumber)property.dosx()[index1]).digt(LengthUnit.Point);
			lastPair[index1 % 2] = value;
			values.cgbb(value);
		}

		string lowerInvariant = ((StringArgument)property.dosx()[1]).GetRawValue().ToLowerInvariant();

		// One keyword sets ehnq(true) and uses the first dimension, if there is one, for ehop. A
		// second keyword builds explicit columns, and any other identifier yields null.
		if (lowerInvariant == StringTable2.Lookup(-2076430280))
		{
			sectionProperties.ehnq(true);
			if (values.cgbh() != 0)
				sectionProperties.ehop(UnitConverter.dprs(values[0]));
			return sectionProperties;
		}
		else if (lowerInvariant != StringTable2.Lookup(-2076191730))
		{
			return null;
		}

		sectionProperties.ehnq(false);
		sectionProperties.ehmt(new ColumnCollection());
		// Missing width and spacing pairs repeat the last pair: 3 columns given 100 and 20 become
		// 100, 20, 100, 20, 100, 20, so each column is 100 wide with 20 after it. Values beyond
		// count times two are ignored.
		for (int index1 = values.cgbh(); index1 < columnCount * 2; ++index1)
		{
			double num = lastPair[index1 % 2];
			values.cgbb(num);
		}
		for (int index1 = 0; index1 < columnCount; ++index1)
		{
			ZenbeMex.TextColumn column = new ZenbeMex.TextColumn();
			column.Width = values[index1 * 2];
			column.SpaceAfter = values[index1 * 2 + 1];
			sectionProperties.ehoq().AddColumn(column);
		}
		return sectionProperties;
	}

	static void ApplyPageNumberFormat(SectionProperties sectionProperties, PropertyBag5 properties)
	{
		string toLowerInvariant = properties.fbeb(StringTable2.Lookup(-2076191681)).ToLowerInvariant();
		// Only a value equal to one specific keyword, after lowering case, sets ehnd(true);
		// anything else leaves the format alone.
		if (toLowerInvariant != StringTable2.Lookup(-2076936680) && toLowerInvariant == StringTable2.Lookup(-2076799836))
			sectionProperties.ehnd(true);
	}
}
