/*
 * Adapts a spreadsheet chart shape into a container node for the comparison tree. The constructor
 * fills its state in order: the text style from the shape's text body, target options from the
 * chart, an empty style-change list, one series adapter per chart series, and a title model only
 * when the title has text. GetChildItems then exposes the series followed by the title as child
 * change states.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Aspose.Cells;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing;
using GalnoRas.Comparison.Result;

internal sealed class ChartShapeAdapter : ContainerBase
{
	private readonly ChartShape chartShape;

	private BoxStyleBase layout;

	private ITextBody style;

	private List<SeriesItem> sections;

	private IShapeStyle target;

	private Rectangle bounds;

	private string styleName;

	private int index;

	internal ChartShapeAdapter(ChartShape chartShape, Cells cells, GroupBase[] groups)
	{
		this.chartShape = chartShape;
		this.SetStyle(new TextParagraphSource(this.chartShape.TextBody));
		this.SetTarget(new ChartOptions(chartShape.Chart));
		this.StyleChanges(new List<StyleChangeInfo>());
		// Sections must exist before GetChildItems is called, because it iterates Sections()
		// without a null check.
		this.CreateSections(cells, groups);
		this.CreateTitle();
	}

	internal override BoxStyleBase Layout()
	{
		return this.layout;
	}

	internal override void SetLayout(BoxStyleBase value)
	{
		this.layout = value;
	}

	internal sealed override ITextBody Style()
	{
		return this.style;
	}

	internal sealed override void SetStyle(ITextBody value)
	{
		this.style = value;
	}

	internal sealed override List<SeriesItem> Sections()
	{
		return this.sections;
	}

	internal sealed override void SetSections(List<SeriesItem> value)
	{
		this.sections = value;
	}

	internal sealed override IShapeStyle Target()
	{
		return this.target;
	}

	internal sealed override void SetTarget(IShapeStyle value)
	{
		this.target = value;
	}

	internal override Rectangle Bounds()
	{
		return this.bounds;
	}

	internal override void SetBounds(Rectangle value)
	{
		this.bounds = value;
	}

	internal override string StyleName()
	{
		return this.styleName;
	}

	internal override void SetStyleName(string value)
	{
		this.styleName = value;
	}

	internal override int Index()
	{
		return this.index;
	}

	internal override void SetIndex(int value)
	{
		this.index = value;
	}

	internal override object Value()
	{
		return this.chartShape;
	}

	/// <summary>
	/// Series come first, in chart order, and the title model is appended last only when
	/// CreateTitle set one, so a chart with no series and no title yields an empty list.
	/// </summary>
	internal override List<ChangeStateBase> GetChildItems()
	{
		List<ChangeStateBase> result = new List<ChangeStateBase>();
		foreach (SeriesItem item in this.Sections())
		{
			result.Add(item);
		}
		if (this.Layout() != null)
		{
			result.Add(this.Layout());
		}
		return result;
	}

	internal override string Description()
	{
		return this.chartShape.GetType().ToString();
	}

	/// <summary>
	/// The name is the chart type enum as text, so two charts of the same type get the same name.
	/// </summary>
	internal override string ItemName()
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(this.chartShape.Chart.Type.ToString());
		return stringBuilder.ToString();
	}

	internal override void SetItemName(string value)
	{
		// The item name is derived from the chart type, so any attempt to set it throws.
		throw new InvalidOperationException("Failed to set TableText property value.");
	}

	internal string CategoryName()
	{
		// Strips each sheet prefix ending in '!' and every '$'; for example, the category range
		// 'Sheet1!$A$1:$A$5' becomes 'A1:A5'.
		return System.Text.RegularExpressions.Regex.Replace(this.chartShape.Chart.NSeries.CategoryData, "\\S+!", string.Empty).Replace("$", string.Empty);
	}

	internal override string Label()
	{
		return "Chart";
	}

	private void CreateSections(Cells cells, GroupBase[] groups)
	{
		this.SetSections(new List<SeriesItem>());
		foreach (Series item in this.chartShape.Chart.NSeries)
		{
			this.Sections().Add(new ChartSeriesAdapter(item, cells, groups));
		}
	}

	private void CreateTitle()
	{
		// When the title has no text, Layout stays null and GetChildItems leaves the title out.
		if (this.chartShape.Chart.Title.Text != null)
		{
			this.SetLayout(new ChartTitleModel(this.chartShape.Chart.Title));
		}
	}
}
