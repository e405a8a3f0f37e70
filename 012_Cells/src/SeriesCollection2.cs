/*
 * Keeps one Worksheet3's ChartItem objects in list order and the sheet's shape list in step with
 * them. Each add method creates an item, appends it, registers its shape with the sheet, then
 * positions the shape. On a sheet in Chart state the shape always gets a fixed 900 by 600 box at
 * the origin; otherwise it is placed from the caller's coordinates. The returned list index is
 * what the naming variants use to set the name.
 */
using System.Collections;
using System.ComponentModel;

internal sealed class SeriesCollection2 : CollectionBase
{
	[Tracked]
	private Worksheet3 worksheet;

	internal SeriesCollection2( Worksheet3 worksheet )
	{
		this.worksheet = worksheet;
	}

	internal Worksheet3 GetChart()
	{
		return worksheet;
	}

	public int AddSeries( BuildOptions options, int left, int top, int width, int height )
	{
		ChartItem item = new ChartItem( worksheet, options );
		InnerList.Add( item );
		worksheet.GetShapes().AddShape( item.GetShape() );
		if ( worksheet.GetState() == SheetState.Chart )
		{
			item.GetShape().SetRawGeometry( Anchor.None, false, 0d, 0d, 900d, 600d );
		}
		else
		{
			item.GetShape().SetRawGeometry( Anchor.None, false, left, top, width, height );
		}
		// Count - 1 is the item just appended; for example, adding to a list of two returns 2.
		return Count - 1;
	}

	/// <summary>
	/// Same as AddSeries, except that the non-chart case sets bounds rather than geometry with an
	/// anchor and flag.
	/// </summary>
	public int AddSeriesBounded( BuildOptions options, int left, int top, int width, int height )
	{
		ChartItem item = new ChartItem( worksheet, options );
		InnerList.Add( item );
		worksheet.GetShapes().AddShape( item.GetShape() );
		if ( worksheet.GetState() == SheetState.Chart )
		{
			item.GetShape().SetRawGeometry( Anchor.None, false, 0d, 0d, 900d, 600d );
		}
		else
		{
			item.GetShape().SetRawBounds( left, top, width, height );
		}
		return Count - 1;
	}

	[EditorBrowsable( EditorBrowsableState.Never )]
	[Browsable( false )]
	[InternalUse]
	public int AddLabeledSeries( BuildOptions options, string name, int left, int top, int width, int height )
	{
		int index = AddSeriesBounded( options, left, top, width, height );
		this[index].SetName( name, true );
		return index;
	}

	public int AddBinarySeries( byte[] data, string name, bool isAutoName, int left, int top, int width, int height )
	{
		int index = AddSeriesBounded( BuildOptions.Binary, left, top, width, height );
		ChartItem item = this[index];
		item.SetName( name, isAutoName );
		item.SetData( data );
		return index;
	}

	public int AddNamedSeries( BuildOptions options, string name, bool isAutoName, int left, int top, int width, int height )
	{
		int index = AddSeriesBounded( options, left, top, width, height );
		this[index].SetName( name, isAutoName );
		return index;
	}

	internal int AddSeriesFull( BuildOptions options, int upperLeftRow, int upperLeftColumn, int lowerRightRow, int lowerRightColumn, int width, int height )
	{
		ChartItem item = new ChartItem( worksheet, options );
		InnerList.Add( item );
		worksheet.GetShapes().AddShape( item.GetShape() );
		if ( worksheet.GetState() == SheetState.Chart )
		{
			item.GetShape().SetRawGeometry( Anchor.None, false, 0d, 0d, 900d, 600d );
		}
		else
		{
			item.GetShape().SetRawLayout( upperLeftRow, upperLeftColumn, lowerRightRow, lowerRightColumn, width, height );
		}
		return Count - 1;
	}

	public ChartItem this[int index]
	{
		get
		{
			return (ChartItem)InnerList[index];
		}
	}

	public ChartItem FindByName( string name )
	{
		for ( int i = 0; i < Count; i++ )
		{
			ChartItem item = this[i];
			string itemName = item.GetName();
			// Returns the first match in list order, or null if there is none; a null name never
			// matches because null item names are skipped.
			if ( itemName != null && itemName == name )
			{
				return item;
			}
		}
		return null;
	}

	internal void ApplyToAll( CellRange6 range, int count, ShiftKind shiftKind, Worksheet3 sheet, bool isSameSheet )
	{
		foreach ( ChartItem item in this )
		{
			item.ApplyShift( range, count, shiftKind, sheet, isSameSheet );
		}
	}

	internal void AdjustLayout( SeriesCollection2 source, int rowOffset, int columnOffset, int count )
	{
	}

	/// <summary>
	/// AddItem and RemoveItem touch only the list, not the sheet's shapes.
	/// </summary>
	internal void AddItem( ChartItem item )
	{
		InnerList.Add( item );
	}

	internal void RemoveItem( ChartItem item )
	{
		InnerList.Remove( item );
	}

	public new void RemoveAt( int index )
	{
		ChartItem item = this[index];
		// On a sheet in Worksheet state, only the shape is detached and the method returns with
		// the list as is; in other states the list entry is removed.
		if ( worksheet.GetState() == SheetState.Worksheet )
		{
			worksheet.GetShapes().DetachShape( item.GetShape() );
			return;
		}
		InnerList.RemoveAt( index );
	}

	/// <summary>
	/// Clears only the list, unlike ResetSeries, which also removes chart shapes.
	/// </summary>
	internal void ClearSeries()
	{
		InnerList.Clear();
	}

	public void ResetSeries()
	{
		// With no items, nothing is removed, not even chart shapes on the sheet.
		if ( Count > 0 )
		{
			InnerList.Clear();
			for ( int i = 0; i < worksheet.GetShapes().Count; i++ )
			{
				CellData shape = worksheet.GetShapes()[i];
				if ( shape.GetKind() == ShapeKind4.Chart )
				{
					worksheet.GetShapes().RemoveShape( shape );
					// Stepping back keeps the next shape from being skipped once removal shifts
					// the list; with chart shapes at 1 and 2, both are removed at index 1.
					i--;
				}
			}
		}
	}

	internal void ApplyOptions( Table table )
	{
		foreach ( ChartItem item in this )
		{
			item.ApplyOptions( table );
		}
	}
}
