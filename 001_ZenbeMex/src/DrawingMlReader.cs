/// <summary>
/// Static helpers that walk the names a reader exposes through bcuf and bcun, filling a Point,
/// Size, Rectangle or the boolean shape properties of a DrawingDefaults. An unrecognised name
/// produces an UnexpectedContent warning for DrawingML, and parsing carries on. Coordinates that
/// never appear stay 0, and a repeated name overwrites the earlier value.
/// </summary>
static class DrawingMlReader
{
	internal static System.Drawing.Point ParsePoint(ReaderBase2 reader, ParseState3 state)
	{
		// Each recognised name reads a double and converts it with MathUtil.efpo, so both
		// coordinates come back as integers.
		int num1 = 0;
		int num2 = 0;
		while (reader.bcuf())
		{
			string name = reader.bcun();
			if (name == StringTable2.Lookup(-2076896511))
				num1 = MathUtil.efpo(reader.ReadDoubleValue(state));
			else if (name == StringTable2.Lookup(-2076887426))
				num2 = MathUtil.efpo(reader.ReadDoubleValue(state));
			else
				reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), (object) reader.bcun()));
		}

		return new System.Drawing.Point(num1, num2);
	}

	internal static System.Drawing.Size ParseSize(ReaderBase2 reader, ParseState3 state)
	{
		int num1 = 0;
		int num2 = 0;
		while (reader.bcuf())
		{
			string name = reader.bcun();
			if (name == StringTable2.Lookup(-2076717929))
				num1 = MathUtil.efpo(reader.ReadDoubleValue(state));
			else if (name == StringTable2.Lookup(-2076717938))
				num2 = MathUtil.efpo(reader.ReadDoubleValue(state));
			else
				reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), (object) reader.bcun()));
		}

		return new System.Drawing.Size(num1, num2);
	}

	/// <summary>
	/// Unlike ParsePoint and ParseSize, these values go through ParseIntMeasure with the reader's
	/// options. The four numbers are left, top, right and bottom edges: 10, 20, 110, 70 gives a
	/// rectangle at (10, 20) that is 100 wide and 50 high.
	/// </summary>
	internal static System.Drawing.Rectangle ParseRectangle(DocxReader reader)
	{
		string str;
		int num1 = 0;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		while (reader.bcuf())
		{
			str = reader.bcun();
			if (str == StringTable2.Lookup(-2076887522))
				num1 = ReaderBase2.ParseIntMeasure(reader.bcuq(), reader.GetOptions());
			else if (str == StringTable2.Lookup(-2076887458))
				num2 = ReaderBase2.ParseIntMeasure(reader.bcuq(), reader.GetOptions());
			else if (str == StringTable2.Lookup(-2076887506))
				num3 = ReaderBase2.ParseIntMeasure(reader.bcuq(), reader.GetOptions());
			else if (str == StringTable2.Lookup(-2076873746))
				num4 = ReaderBase2.ParseIntMeasure(reader.bcuq(), reader.GetOptions());
			else
				reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), (object) reader.bcun()));
		}

		return System.Drawing.Rectangle.FromLTRB(num1, num2, num3, num4);
	}

	internal static void ParseShapeProperties(ReaderBase2 reader, DrawingDefaults defaults)
	{
		while (reader.bcuf())
		{
			string str = reader.bcun();
			// This one name is accepted and skipped without a warning, unlike every other
			// unmatched name.
			if (str == StringTable2.Lookup(-2076887082))
				continue;
			// Each recognised name stores its boolean under a fixed numeric property key in
			// defaults, so a later duplicate replaces the earlier value.
			if (str == StringTable2.Lookup(-2076322433))
				defaults.bvuf(127, (object) reader.ValueBool());
			else if (str == StringTable2.Lookup(-2076322453))
				defaults.bvuf(119, (object) reader.ValueBool());
			else if (str == StringTable2.Lookup(-2076322516))
				defaults.bvuf(123, (object) reader.ValueBool());
			else if (str == StringTable2.Lookup(-2076322465))
				defaults.bvuf(121, (object) reader.ValueBool());
			else if (str == StringTable2.Lookup(-2076322457))
				defaults.bvuf(4141, (object) reader.ValueBool());
			else if (str == StringTable2.Lookup(-2076322416))
				defaults.bvuf(122, (object) reader.ValueBool());
			else if (str == StringTable2.Lookup(-2076322538))
				defaults.bvuf(4142, (object) reader.ValueBool());
			else if (str == StringTable2.Lookup(-2076322486))
				defaults.bvuf(124, (object) reader.ValueBool());
			else if (str == StringTable2.Lookup(-2076323101))
				defaults.bvuf(120, (object) reader.ValueBool());
			else if (str == StringTable2.Lookup(-2076323118))
				defaults.bvuf(126, (object) reader.ValueBool());
			else if (str == StringTable2.Lookup(-2076322556))
				defaults.bvuf(828, (object) reader.ValueBool());
			else if (str == StringTable2.Lookup(-2076323132))
				defaults.bvuf(4140, (object) reader.ValueBool());
			else
				reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), (object) reader.bcun()));
		}

		// After the first loop, bcue is called and the current name is captured; bcub then steps
		// through what follows, and every entry except one specific name is skipped to its end.
		reader.bcue();
		string str1 = reader.bcun();
		while (reader.bcub(str1))
		{
			if (reader.bcun() != StringTable2.Lookup(-2076322431))
				reader.SkipToEnd();
		}
	}
}
