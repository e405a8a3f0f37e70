using System;
using System.Collections.Generic;
using Aspose.Cells.Charts;
using GalnoRas.Comparison.Result;

/// <summary>
/// Wraps one chart point as a comparison item. The wrapped point and its item name are fixed at
/// construction; index, bounds, target and name stay settable. The label is always "ChartPoint",
/// and Value hands back the wrapped point.
/// </summary>
internal sealed class ChartPointItem2 : NamedBase
{
	private readonly ChartPoint chartPoint;

	private readonly string itemName;

	private int index;

	private Rectangle bounds;

	private IShapeStyle target;

	private string name;

	internal ChartPointItem2(ChartPoint chartPoint, string itemName, string name)
	{
		// The inherited StyleChanges receives a fresh empty list before any field is assigned.
		StyleChanges(new List<StyleChangeInfo>());
		this.chartPoint = chartPoint;
		this.itemName = itemName;
		// Calling the virtual SetName from the constructor is fine here, because it is sealed in a
		// sealed class.
		SetName(name);
	}

	internal override int Index()
	{
		return index;
	}

	internal override void SetIndex(int value)
	{
		index = value;
	}

	internal override Rectangle Bounds()
	{
		return bounds;
	}

	internal override void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	internal override IShapeStyle Target()
	{
		return target;
	}

	internal override void SetTarget(IShapeStyle value)
	{
		target = value;
	}

	internal sealed override string Name()
	{
		return name;
	}

	internal sealed override void SetName(string value)
	{
		name = value;
	}

	internal override string ItemName()
	{
		return itemName;
	}

	internal override void SetItemName(string value)
	{
		// The item name is readonly, so this setter always throws.
		throw new InvalidOperationException("Failed to set TableText property value.");
	}

	internal override string Label()
	{
		return "ChartPoint";
	}

	internal override object Value()
	{
		return chartPoint;
	}
}
