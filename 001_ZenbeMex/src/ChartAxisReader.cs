/*
 * Builds a ChartAxis from the XML element the reader is on. The axis type comes from the element's
 * name. Attributes are read only when the element is in the DrawingML chart-ex namespace. Each
 * child element is then routed by its local name, and any child that is not recognised goes to
 * ReaderBase.agve. After all children are read, a -90 rotation is copied into the axis's text
 * formats when fdhz() holds, and a rotation equal to -1000 is replaced by a flipped flag.
 */
using System;
using ZenbeMex.Drawing.Charts;

internal sealed class ChartAxisReader : ReaderBase
{
	/// <summary>
	/// Only ReadSettings reads this; every other method takes its stream as an argument.
	/// </summary>
	private readonly ReaderContext context;

	private ChartAxisReader(ReaderContext commonStream)
	{
		context = commonStream;
	}

	/// <summary>
	/// GetAxisType runs before anything else is read, so an element name it does not know throws
	/// ArgumentException and no axis is created.
	/// </summary>
	public static ChartAxis ReadChartAxis(ReaderContext stream, ChartContext chart, bool isFromChartEx)
	{
		ChartAxisReader axisReader = new ChartAxisReader(stream);
		ReaderBase2 reader = stream.akhr();
		string elementName = reader.GetLocalName();
		ChartAxis chartAxis = new ChartAxis(GetAxisType(elementName), chart, stream.akhs(), isFromChartEx);
		// The flag is true only for the element name that GetAxisType also maps to Category, and
		// it is set only when fdia() holds.
		if (chartAxis.fdia())
		{
			chartAxis.fdfz().auqj(AxisPropertyKey.IsCategory, elementName == StringTable2.Lookup(-2076322372));
		}
		if (reader.GetNamespaceUri() == NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLChartEx, false))
		{
			while (reader.HasAttributes())
			{
				string attributeName = reader.GetLocalName();
				if (attributeName == StringTable2.Lookup(-2076903949))
				{
					chartAxis.fdga(reader.ValueInt());
					// The raw integer is stored first and then replaced by what chart.bbrt returns
					// for chartAxis.fdgc(), so the stored value ends up as the mapped one.
					chartAxis.fdga(chart.bbrt(chartAxis.fdgc()));
				}
				else if (attributeName == StringTable2.Lookup(-2076936620))
				{
					chartAxis.fdhs(reader.ValueBool());
				}
				else
				{
					ReaderBase.agvg(reader);
				}
			}
			// Chart-ex axes start with fdgf false, and it becomes true only when the child handled
			// by ReadAxisAttributes is present.
			chartAxis.fdgf(false);
		}
		// Reading attributes leaves the reader on an attribute, so it has to move back to the
		// element before bcub can step through the children.
		reader.MoveToElement();
		// bcub steps through the children of the element named elementName, and each branch has to
		// consume its child before the loop advances.
		while (reader.bcub(elementName))
		{
			string text = reader.GetLocalName();
			if (text == StringTable2.Lookup(-2076322385))
			{
				chartAxis.fdga(reader.ReadAttribute(0));
			}
			else if (text == StringTable2.Lookup(-2076768867))
			{
				if (reader.ReadFlag(true))
				{
					chartAxis.CategoryType = AxisCategoryType.Automatic;
				}
			}
			else if (text == StringTable2.Lookup(-2076322396))
			{
				ChartXmlReader.aohw(stream, chartAxis.fdgk());
			}
			else if (text == StringTable2.Lookup(-2076322351))
			{
				ChartXmlReader.aohw(stream, chartAxis.fdgq());
			}
			else if (text == StringTable2.Lookup(-2076322354))
			{
				// These children also force the axis type, which overrides the type taken from the
				// element name.
				chartAxis.fdga(ChartAxisType.Category);
				ChartXmlReader.aohw(reader, chartAxis.Scaling);
			}
			else if (text == StringTable2.Lookup(-2076322307))
			{
				chartAxis.fdga(ChartAxisType.Value);
				ChartXmlReader.aohw(reader, chartAxis);
			}
			else if (text == StringTable2.Lookup(-2076322324))
			{
				// The same element name is also the loop bound inside ReadAxisAttributes, so that
				// method reads this child's own children.
				chartAxis.fdgf(true);
				ReadAxisAttributes(stream, chartAxis);
			}
			else if (text == StringTable2.Lookup(-2076322797))
			{
				chartAxis.TickLabels.Position = EnumNameTables.ParseAxisTickLabelPosition(reader.ReadAttribute(string.Empty));
			}
			else if (text == StringTable2.Lookup(-2076322814))
			{
				ChartXmlReader.aohw(stream, chartAxis.Scaling);
			}
			else if (text == StringTable2.Lookup(-2076322756))
			{
				chartAxis.fdgf(reader.ReadAttribute(0));
			}
			else if (text == StringTable2.Lookup(-2076322770))
			{
				// Crosses can also be set to Custom by the crossesAt branch, so document order
				// decides the result. If this child comes after that one, the parsed value
				// replaces Custom; if it comes before, Custom wins.
				chartAxis.Crosses = EnumNameTables.ParseAxisCrosses(reader.ReadAttribute(string.Empty));
			}
			else if (text == StringTable2.Lookup(-2076322728))
			{
				chartAxis.fdga(EnumNameTables.ParseGfu(reader.ReadAttribute(string.Empty)));
			}
			else if (text == StringTable2.Lookup(-2076322742))
			{
				chartAxis.fdhs(reader.ReadFlag(true));
			}
			else if (text == StringTable2.Lookup(-2076322747))
			{
				chartAxis.fdga(ChartXmlReader.aohy(reader));
			}
			else if (text == StringTable2.Lookup(-2076322431))
			{
				((IListHolder)chartAxis).TabStops(ChartFormatter2.cstx(stream));
			}
			else if (text == StringTable2.Lookup(-2076322704))
			{
				chartAxis.fdga(EnumNameTables.ParseDbx(reader.ReadAttribute(string.Empty)));
			}
			else if (text == StringTable2.Lookup(-2076873805))
			{
				chartAxis.fdgf(ChartXmlReader.aohw((IShapeProps)chartAxis, stream));
			}
			else if (text == StringTable2.Lookup(-2076904209) || text == StringTable2.Lookup(-2076321980))
			{
				chartAxis.fdga(ChartXmlReader.aohx((IShapeProps)chartAxis, stream));
			}
			else if (text == StringTable2.Lookup(-2076322708))
			{
				chartAxis.fdga(axisReader.ReadSettings(StringTable2.Lookup(-2076322708)));
			}
			else if (text == StringTable2.Lookup(-2076322665))
			{
				ChartXmlReader.aohw(stream, chartAxis.fdfz(), AxisPropertyKey.MajorGridlines, AxisPropertyKey.MajorGridlinesFormat);
			}
			else if (text == StringTable2.Lookup(-2076322630))
			{
				chartAxis.fdgf(axisReader.ReadSettings(StringTable2.Lookup(-2076322630)));
			}
			else if (text == StringTable2.Lookup(-2076322643))
			{
				ChartXmlReader.aohw(stream, chartAxis.fdfz(), AxisPropertyKey.MinorGridlines, AxisPropertyKey.MinorGridlinesFormat);
			}
			else if (text == StringTable2.Lookup(-2076322608))
			{
				chartAxis.MajorTickMark = EnumNameTables.ParseAxisTickMark(reader.ReadAttribute(string.Empty));
			}
			else if (text == StringTable2.Lookup(-2076322620))
			{
				chartAxis.MajorUnitScale = EnumNameTables.ParseAxisTimeUnit(reader.ReadAttribute(string.Empty));
			}
			else if (text == StringTable2.Lookup(-2076322584))
			{
				chartAxis.MinorTickMark = EnumNameTables.ParseAxisTickMark(reader.ReadAttribute(string.Empty));
			}
			else if (text == StringTable2.Lookup(-2076322020))
			{
				chartAxis.MinorUnitScale = EnumNameTables.ParseAxisTimeUnit(reader.ReadAttribute(string.Empty));
			}
			else if (text == StringTable2.Lookup(-2076322048))
			{
				chartAxis.fdga(reader.ReadFlag(true));
			}
			else if (text == StringTable2.Lookup(-2076321996))
			{
				// The axis keeps the custom crossing point only while Crosses stays Custom, which
				// is why both values are set together.
				chartAxis.CrossesAt = reader.ReadAttribute(0.0);
				chartAxis.Crosses = AxisCrosses.Custom;
			}
			else if (text == StringTable2.Lookup(-2076322012))
			{
				chartAxis.fdgl().bzzt(reader.ReadAttribute(1.0));
			}
			else if (text == StringTable2.Lookup(-2076321964))
			{
				chartAxis.fdgm().bzzt(reader.ReadAttribute(0.5));
			}
			else if (text == StringTable2.Lookup(-2076321932))
			{
				chartAxis.fdfz().auqj(AxisPropertyKey.TickLabelOffset, reader.ReadAttribute(100));
			}
			else if (text == StringTable2.Lookup(-2076321948))
			{
				chartAxis.fdga(EnumNameTables.ParseGh(reader.ReadAttribute(string.Empty)));
			}
			else if (text == StringTable2.Lookup(-2076321911))
			{
				chartAxis.fdfz().auqj(AxisPropertyKey.TickMarkSpacing, reader.ReadAttribute(1));
			}
			else if (text == StringTable2.Lookup(-2076321858))
			{
				chartAxis.BaseTimeUnit = EnumNameTables.ParseAxisTimeUnit(reader.ReadAttribute(string.Empty));
			}
			else if (text == StringTable2.Lookup(-2076321885))
			{
				// An explicit label spacing turns automatic spacing off, so the stored spacing is
				// the one that applies.
				chartAxis.fdfz().auqj(AxisPropertyKey.TickLabelSpacing, reader.ReadAttribute(1));
				chartAxis.TickLabels.IsAutoSpacing = false;
			}
			else
			{
				ReaderBase.agve(reader);
			}
		}
		// These steps run after all children are read because they depend on fdhz(), fdhq() and
		// DisplayUnit, which children may have set.
		ApplyAxisLineFormat(chartAxis);
		ResetInvalidRotation(chartAxis);
		return chartAxis;
	}

	/// <summary>
	/// Only one kind of child is taken from this element; every other child goes to
	/// ReaderBase.agve.
	/// </summary>
	internal static void ReadAxisAttributes(ReaderContext stream, ChartAxis axis)
	{
		ReaderBase2 reader = stream.akhr();
		while (reader.bcub(StringTable2.Lookup(-2076322324)))
		{
			if (reader.GetLocalName() == StringTable2.Lookup(-2076322431))
			{
				axis.fdga(ChartFormatter2.cstx(stream));
			}
			else
			{
				ReaderBase.agve(reader);
			}
		}
	}

	/// <summary>
	/// The same ShapeProperties object is copied into the axis's fdhq() format and into the display
	/// unit's format, but only into those that are non-null. When fdhz() is false the copied set
	/// carries no rotation.
	/// </summary>
	internal static void ApplyAxisLineFormat(ChartAxis axis)
	{
		ShapeProperties properties = new ShapeProperties();
		if (axis.fdhz())
		{
			properties.Rotation(Angle.etek(-90.0));
		}
		if (axis.fdhq() != null)
		{
			axis.fdhq().bxor().capm()
				.CopyFrom(properties);
		}
		if (axis.DisplayUnit.fdcb() != null)
		{
			axis.DisplayUnit.fdcb().bxor().capm()
				.CopyFrom(properties);
		}
	}

	private static void ResetInvalidRotation(ChartAxis axis)
	{
		// The rotation is removed rather than kept at this value, and the flipped flag is set in
		// its place.
		if (MathUtil.efpg(axis.fdgq().capm().Rotation().eteo(), -1000.0))
		{
			axis.fdgq().capm().ClearProperty(CharacterProperty.Rotation);
			axis.fdgq().capm().IsFlipped(true);
		}
	}

	/// <summary>
	/// Always returns a new holder, even when the element has no children. Only two kinds of child
	/// are read into it, and the rest are skipped through ReaderBase.agve.
	/// </summary>
	private SettingsHolder2 ReadSettings(string elementName)
	{
		SettingsHolder2 settings = new SettingsHolder2();
		while (context.akhr().bcub(elementName))
		{
			string name = context.akhr().GetLocalName();
			if (name == StringTable2.Lookup(-2076322396))
			{
				ChartXmlReader.aohw(context, settings.GetSettings());
			}
			else if (name == StringTable2.Lookup(-2076322431))
			{
				settings.TabStops(ChartFormatter2.cstx(context));
			}
			else
			{
				ReaderBase.agve(context.akhr());
			}
		}
		return settings;
	}

	/// <summary>
	/// Five element names map to three axis types: two to Category, one to Series and two to Value.
	/// </summary>
	private static ChartAxisType GetAxisType(string elementName)
	{
		if (elementName == StringTable2.Lookup(-2076321839) || elementName == StringTable2.Lookup(-2076322372))
		{
			return ChartAxisType.Category;
		}
		if (elementName == StringTable2.Lookup(-2076321843))
		{
			return ChartAxisType.Series;
		}
		if (elementName == StringTable2.Lookup(-2076321799) || elementName == StringTable2.Lookup(-2076321803))
		{
			return ChartAxisType.Value;
		}
		// Any other name ends ReadChartAxis with an ArgumentException.
		throw new ArgumentException(StringTable2.Lookup(-2076321822));
	}
}
