using System;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using Aspose.Slides;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;

/// <summary>
/// Represents a presentation table column.
/// </summary>
internal sealed class ColumnWrapper : ShapeList
{
	// The underlying instance.
	private readonly IColumn column = null;

	private ChangeType changeType;

	private List<ComparisonNode3> children;

	private List<StyleChangeInfo> styleChanges;

	private RectangleF bounds;

	private ChartTitleStyle styleTarget;

	internal ColumnWrapper (IColumn col)
	{
		styleChanges = new List<StyleChangeInfo>();
		column = col;
		changeType = ChangeType.None;
		children = new List<ComparisonNode3>();
		// Runs after the column is assigned, because it enumerates the column's cells.
		PopulateChildren();
	}

	
	 public override string GetDisplayText ()
	{
		return "Column";
	}
	
	// Gets a revision's type.
	internal sealed override ChangeType ReadChangeType ()
	{
		return changeType;
	}

	internal sealed override void WriteChangeType (ChangeType value)
	{
		changeType = value;
	}
	
	// Gets a list with revision boxes.
	internal sealed override List<ComparisonNode3> ReadChildren ()
	{
		return children;
	}

	internal sealed override void WriteChildren (List<ComparisonNode3> value)
	{
		children = value;
	}

	// Gets a list with the style revisions.
	internal sealed override List<StyleChangeInfo> ReadStyleChanges ()
	{
		return styleChanges;
	}

	/// <summary>
	/// This overload is chosen by the element type and assigns the style-change list, not the
	/// children.
	/// </summary>
	internal sealed override void WriteChildren (List<StyleChangeInfo> value)
	{
		styleChanges = value;
	}

	// Gets the boundaries of the column.
	internal override RectangleF ReadBounds ()
	{
		return bounds;
	}

	internal override void WriteBounds (RectangleF value)
	{
		bounds = value;
	}

	// Gets the style object of the column.
	internal override ChartTitleStyle ReadStyleTarget ()
	{
		return styleTarget;
	}

	internal override void WriteStyleTarget (ChartTitleStyle value)
	{
		styleTarget = value;
	}
	
	// Gets an object that represents the cell item at the specific index.
	[System.Runtime.CompilerServices.IndexerName("csfn")]
	internal override ParagraphStyleBase this[int index] {
		get {
			// A new wrapper is created on every access, so two reads of the same index give
			// distinct objects.
			return new CellComparisonItem (column [index]);
		}
	}
	
	// Gets the width of a column.
	internal override double Value ()
	{
		return column.Width;
	}

	// Sets the width of a column.
	internal override void SetValue (double value)
	{
		// Writes straight through to the presentation column, so the width change lands in the
		// document.
		column.Width = value;
	}

	#region ICollection

	// Gets the number of elements contained in the ICollection.
	public override int Count {
		get {
			return ((ICollection)column).Count;
		}
	}

	// Gets an object that can be used to synchronize access to the ICollection.
	public override Object SyncRoot {
		get {
			return ((ICollection)column).SyncRoot;
		}
	}

	// Gets a value indicating whether access to the ICollection is synchronized (thread safe).
	public override bool IsSynchronized {
		get {
			return ((ICollection)column).IsSynchronized;
		}
	}
	
	// Returns a string built from the cells at the given indexes.
	internal override String FormatValue (int[] changeEnumerator)
	{
		StringBuilder textBuilder = new StringBuilder ();
		// Walks the column in order and keeps only listed indexes, so the output follows column
		// order and ignores indexes at or beyond Count. Example: indexes {2, 0} with cells "A",
		// "B", "C" give "A C ".
		for (int i = 0; i < Count; i++) {
			if (DocumentHelpers.ContainsValue (changeEnumerator, i)) {
				textBuilder.Append (this [i].GetKey ());
				textBuilder.Append (' ');
			}
		}
		// '\a' becomes a space so it goes through the same collapsing as the separators.
		return DocumentHelpers.CollapseSpaces (textBuilder.ToString().Replace('\a', ' '));
	}
	
	// Converts cells to Cell objects.
	internal override ParagraphStyleBase [] ToArray ()
	{
		List<ParagraphStyleBase> lst = new List<ParagraphStyleBase> ();
		foreach (ICell oCell in column)
			lst.Add (new CellComparisonItem (oCell));
		return lst.ToArray ();
	}
	
	// Copies the elements of the ICollection to an Array, starting at a particular Array.
	public override void CopyTo (Array array, int index)
	{
		// Builds a snapshot of the cells, so later changes to the column do not reach the copy or
		// enumerator.
		List<ParagraphStyleBase> lst = new List<ParagraphStyleBase> ();
		foreach (ICell oCell in column)
			lst.Add (new CellComparisonItem (oCell));
		lst.ToArray ().CopyTo (array, index);
	}
	
	// IEnumerable

	// Returns an enumerator that can iterate through the ICollection.
	public override System.Collections.IEnumerator GetEnumerator ()
	{
		List<ParagraphStyleBase> lst = new List<ParagraphStyleBase> ();
		foreach (ICell oCell in column)
			lst.Add (new CellComparisonItem (oCell));
		return lst.GetEnumerator ();
	}

	#endregion

	internal override void AttachChild (ComparisonNode3 rb)
	{
		ReadChildren ().Add (rb);
	}

	private void PopulateChildren ()
	{
		foreach (ICell oCell in column)
			childNodes.Add (new CellComparisonItem (oCell));
	}

	
	internal override object ReadSource ()
	{
		return column;
	}

	
	internal override string GetKey ()
	{
		StringBuilder builder = new StringBuilder ();
		// Each cell's text is followed by a space, so a non-empty column gives a key with a
		// trailing space and an empty column gives "".
		foreach (ParagraphStyleBase cell in this)
		{
			builder.Append (cell.ReadContent ().GetPlainText ());
			builder.Append (' ');
		}
		return builder.ToString ();
	}
}
