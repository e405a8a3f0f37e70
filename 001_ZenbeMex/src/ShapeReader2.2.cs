/*
 * Reads a drawing element through the context's reader and returns the shape it describes, or
 * null. ReadGraphic walks child elements until one matches its looked-up name, then
 * ReadGraphicData warns about each unexpected attribute and hands the first recognised child
 * element to a matching builder. Element names are compared against StringTable2 lookups, and
 * unrecognised elements are skipped to their end.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ShapeReader2
{
	private readonly ReaderContext context;

	/// <summary>
	/// Fetched from the context on every access, not cached.
	/// </summary>
	private ReaderBase2 Reader => context.akhr();

	private ShapeReader2(ReaderContext context)
	{
		this.context = context;
	}

	internal static ShapeBase ReadShape(ReaderContext context)
	{
		return new ShapeReader2(context).ReadGraphic();
	}

	private ShapeBase ReadGraphic()
	{
		while (Reader.bcub(StringTable2.Lookup(-2076313213)))
		{
			if (Reader.GetLocalName() == StringTable2.Lookup(-2076314381))
			{
				return ReadGraphicData();
			}
			Reader.SkipToEnd();
		}
		return null;
	}

	private ShapeBase ReadGraphicData()
	{
		while (Reader.HasAttributes())
		{
			if (Reader.GetLocalName() != StringTable2.Lookup(-2076743479))
			{
				Reader.EmitWarning(WarningType.UnexpectedContent, WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076794710), (object)Reader.GetLocalName()));
			}
		}
		while (Reader.bcub(StringTable2.Lookup(-2076314381)))
		{
			string text = Reader.GetLocalName();
			if (text != null)
			{
				// Switching on length and one character narrows the candidates, but each branch
				// still compares the full looked-up name, so a mismatch falls through to
				// SkipToEnd. Two different names lead to TryCreateFlaggedGroup, two to
				// TryCreateGroup, and two to LineShapeFactory.
				switch (text.Length)
				{
				case 3:
					switch (text[1])
					{
					case 'g':
						if (text == StringTable2.Lookup(-2076794107))
						{
							return GroupShapeBuilder.TryCreateFlaggedGroup(context);
						}
						break;
					case 'i':
						if (text == StringTable2.Lookup(-2076794061))
						{
							return ShapeBuilder2.Build(context);
						}
						break;
					case 'p':
						if (text == StringTable2.Lookup(-2076794097))
						{
							return GroupShapeBuilder.TryCreateGroup(context);
						}
						break;
					case 's':
						if (text == StringTable2.Lookup(-2076794095))
						{
							return LineShapeFactory.dtdy(context);
						}
						break;
					}
					break;
				case 5:
					switch (text[0])
					{
					case 'c':
						if (text == StringTable2.Lookup(-2076794031))
						{
							return ChartReader.ReadChartShape(context);
						}
						break;
					case 'g':
						if (text == StringTable2.Lookup(-2076794075))
						{
							return GroupShapeBuilder.TryCreateFlaggedGroup(context);
						}
						break;
					}
					break;
				case 12:
					if (text == StringTable2.Lookup(-2076794035))
					{
						return GroupShapeBuilder.TryCreateGroup(context);
					}
					break;
				case 6:
					if (text == StringTable2.Lookup(-2076793966))
					{
						return ShapeBuilder4.CreateShape(context);
					}
					break;
				case 2:
					if (text == StringTable2.Lookup(-2076766694))
					{
						return LineShapeFactory.dtdy(context);
					}
					break;
				case 11:
					if (text == StringTable2.Lookup(-2076313103))
					{
						return ShapeReader.CreateShape(context);
					}
					break;
				case 16:
					if (text == StringTable2.Lookup(-2076324063))
					{
						return ReadAlternative();
					}
					break;
				}
			}
			Reader.SkipToEnd();
		}
		return null;
	}

	/// <summary>
	/// Later matching children overwrite earlier results, so the last one read wins; it returns
	/// null when none matched.
	/// </summary>
	private Shape ReadAlternative()
	{
		Shape shape = null;
		while (Reader.bcub(StringTable2.Lookup(-2076324063)))
		{
			string text = Reader.GetLocalName();
			if (text == StringTable2.Lookup(-2076324022))
			{
				shape = ReadAlternativeBody();
			}
			else
			{
				Reader.SkipToEnd();
			}
		}
		return shape;
	}

	private Shape ReadAlternativeBody()
	{
		// Uses the current element's own name as the loop bound and returns the first
		// ShapeReader.CreateShape result among its children.
		string text = Reader.GetLocalName();
		while (Reader.bcub(text))
		{
			if (Reader.GetLocalName() == StringTable2.Lookup(-2076313103))
			{
				return ShapeReader.CreateShape(context);
			}
			Reader.SkipToEnd();
		}
		return null;
	}
}
