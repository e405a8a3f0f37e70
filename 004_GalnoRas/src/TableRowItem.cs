/*
 * Comparison node for one slide table row. It wraps an IRow and exposes the cells as
 * CellComparisonItem objects through the indexer, enumeration and copy members. Each access
 * creates fresh wrappers, so reading the same index twice gives two different objects. The
 * comparison state (change type, style changes, children, style target and bounds) is held in
 * plain fields that are only set through the Write methods and never derived from the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Aspose.Slides;
using System.Collections;
using System.Drawing;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

#pragma warning disable
internal sealed class TableRowItem : RowBase
{
	internal TableRowItem(IRow tableRow)
	{
		// The lists start empty and the change type starts as None. AddCellMarkers must run after
		// row is assigned because it iterates the row.
		WriteStyleChanges(new List<StyleChangeInfo>());
		row = tableRow;
		WriteChangeType(ChangeType.None);
		WriteChildren(new List<ComparisonNode3>());
		AddCellMarkers();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal sealed override List<StyleChangeInfo> ReadStyleChanges()
	{
		return styleChanges;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal sealed override void WriteStyleChanges(List<StyleChangeInfo> value)
	{
		styleChanges = value;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal override ParagraphStyleBase this[int index]
	{
		get
		{
			// The index goes straight to the row, so range checking is left to the row's own
			// indexer.
			return new CellComparisonItem(row[index]);
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override double Height()
	{
		return row.Height;
	}

	internal override ParagraphStyleBase[] GetCells()
	{
		List<ParagraphStyleBase> cells = new List<ParagraphStyleBase>();
		// Builds a new array of wrappers in row order on every call.
		foreach (ICell cell in row)
		{
			cells.Add(new CellComparisonItem(cell));
		}

		return cells.ToArray();
	}

	public override int Count
	{
		get
		{
			// Counts the row's cells directly, without creating wrappers.
			return row.Count;
		}
	}

	public override void CopyTo(System.Array array, int index)
	{
		// Wrappers are copied, not the cells themselves. The usual Array.CopyTo size and
		// element-type checks apply to the target.
		List<ParagraphStyleBase> cells = new List<ParagraphStyleBase>();
		foreach (ICell cell in row)
		{
			cells.Add(new CellComparisonItem(cell));
		}
		cells.ToArray().CopyTo(array, index);
	}

	public override object SyncRoot
	{
		get
		{
			// Delegated to the row, so locking this item locks the same object as locking the row.
			return row.SyncRoot;
		}
	}

	public override bool IsSynchronized
	{
		get
		{
			return row.IsSynchronized;
		}
	}

	public override IEnumerator GetEnumerator()
	{
		// The enumerator walks a snapshot list built when enumeration starts. Changes to the row
		// after that are not seen.
		List<ParagraphStyleBase> cells = new List<ParagraphStyleBase>();
		foreach (ICell cell in row)
		{
			cells.Add(new CellComparisonItem(cell));
		}
		return cells.GetEnumerator();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string GetDisplayText()
	{
		return "Row";
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal sealed override ChangeType ReadChangeType()
	{
		return changeType;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal sealed override void WriteChangeType(ChangeType value) => changeType = value;

	[System.Runtime.CompilerServices.SpecialName]
	internal sealed override List<ComparisonNode3> ReadChildren()
	{
		return children;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal sealed override void WriteChildren(List<ComparisonNode3> value)
	{
		children = value;
	}

	internal override void AttachChild(ComparisonNode3 child)
	{
		// The child goes into whichever list WriteChildren stored last.
		ReadChildren().Add(child);
	}

	internal void AddCellMarkers()
	{
		// This appends to the inherited childNodes collection, not to children. There is no
		// duplicate check, so a second call adds a second wrapper for every cell.
		foreach (ICell cell in row)
		{
			childNodes.Add(new CellComparisonItem(cell));
		}
	}

	internal override object ReadSource()
	{
		return row;
	}

	internal override string GetKey()
	{
		StringBuilder text = new StringBuilder();
		// Uses this item's own enumerator, and every cell's text is followed by a space, the last
		// one included. For example, cells "A" and "B" give "A B ".
		foreach (ParagraphStyleBase item in this)
		{
			text.Append(item.GetContent().GetText());
			text.Append(' ');
		}
		return text.ToString();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override ChartTitleStyle ReadStyleTarget()
	{
		return styleTarget;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override void WriteStyleTarget(ChartTitleStyle value) => styleTarget = value;

	internal override string GetFilteredText(int[] indexes)
	{
		var text = new StringBuilder();
		// Cells are taken in row order whatever the order of indexes. For example, indexes {2, 0}
		// over cells X, Y, Z yield "X Z " before the cleanup below.
		for (var index = 0; index < Count; index++)
		{
			if (DocumentHelpers.ContainsValue(indexes, index))
			{
				text.Append(this[index].GetKey());
				text.Append(' ');
			}
		}

		// Bell characters are turned into spaces before the text is passed to CollapseSpaces.
		return DocumentHelpers.CollapseSpaces(text.ToString().Replace('\u0007', ' '));
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override RectangleF ReadBounds()
	{
		return bounds;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override void WriteBounds(RectangleF value)
	{
		bounds = value;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly IRow row;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo> styleChanges;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private GalnoRas.Comparison.Options.ChangeType changeType;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Collections.Generic.List<ComparisonNode3> children;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ChartTitleStyle styleTarget;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Drawing.RectangleF bounds;
}
#pragma warning restore
