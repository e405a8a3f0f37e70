/*
 * Reads a table object's linked data from one sequential stream. The body walks through the
 * columns, then the rows with their cells and cell contents, then the merged cell ranges. Each
 * list is preceded by a count that ReadCount checks against the space left. ReadTail then collects
 * object references until 24 units before the stream's czfd value. The helpers read cell styles,
 * custom data and field values, which appear at several levels. Every field follows the previous
 * one in the stream, so changing the order of any read shifts all the reads after it.
 * ReadCommonData adds the finished table to the document's object table.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadObjects.CadPlotSettings;
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.Enums;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Table entity reader for R13+.
/// </summary>
internal class TableObjectReader : DwgObjectReader
{
	/// <summary>
	/// The table.
	/// </summary>
	private readonly CadTableContent table;

	/// <summary>
	/// The entities.
	/// </summary>
	private List<HandleEntry> entities;

	/// <summary>
	/// Initializes a new instance of the <see cref="TableObjectReader"/> class.
	/// </summary>
	/// <param name="cadObject">The table.</param>
	/// <param name="acDbObjectType">Type of the ac database object.</param>
	/// <param name="objectReader">The object reader.</param>
	public TableObjectReader(CadTableContent cadObject, AcDbObjectType acDbObjectType, DimensionData objectReader)
		: base(cadObject, acDbObjectType, objectReader)
	{
		table = cadObject;
		SetEntities(new List<HandleEntry>());
	}

	/// <summary>
	/// Reads table specific data.
	/// </summary>
	public override void ReadBody()
	{
		table.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
		ReadExtendedData(table.XdataContainer);
		GetHelpReader().__na8c07b4a13cb67cb80e58eac();
		table.Numreactors = ReadInt();
		GetHelpReader().__nafba8b74e603200b51aadd67();
		table.StorageFlag = GetHelpReader().__n6a004f1fbd2ff00de0e6d861();
		table.Name = ReadText();
		table.Description = ReadText();
		// Each column is read as a name, an int, a counted list of custom data, a cell style, a
		// style id and a width.
		int num = ReadCount();
		for (int i = 0; i < num; i++)
		{
			TableDataColumn tableDataColumn = new TableDataColumn();
			tableDataColumn.ColumnName = ReadText();
			tableDataColumn.CustomData = ReadInt();
			int num2 = ReadCount();
			for (int j = 0; j < num2; j++)
			{
				tableDataColumn.CustomDataCollection.Add(ReadCustomData());
			}
			tableDataColumn.CellStyle = ReadCellStyle();
			tableDataColumn.StyleId = ReadInt();
			tableDataColumn.Width = ReadDoubleField();
			table.LinkedTableData.Columns.Add(tableDataColumn);
		}
		int num3 = ReadCount();
		for (int k = 0; k < num3; k++)
		{
			TableDataRow tableDataRow = new TableDataRow();
			// The row is added before its cells are read. If a count check throws partway through,
			// the table keeps a partly filled row.
			table.LinkedTableData.Rows.Add(tableDataRow);
			int num4 = ReadCount();
			for (int l = 0; l < num4; l++)
			{
				TableDataCell tableDataCell = new TableDataCell();
				tableDataRow.Cells.Add(tableDataCell);
				tableDataCell.StateFlag = ReadInt();
				tableDataCell.Tooltip = ReadText();
				tableDataCell.CustomData = ReadInt();
				int num5 = ReadCount();
				for (int m = 0; m < num5; m++)
				{
					tableDataCell.CustomDataCollection.Add(ReadCustomData());
				}
				tableDataCell.HasLinkedFlags = ReadInt();
				// Only a value of exactly 1 reads the three extra ints; any other value reads
				// nothing more here.
				if (tableDataCell.HasLinkedFlags == 1)
				{
					tableDataCell.RowCount = ReadInt();
					tableDataCell.ColumnCount = ReadInt();
					tableDataCell.UnknownLinkedValue = ReadInt();
				}
				int num6 = ReadCount();
				for (int n = 0; n < num6; n++)
				{
					TableDataCellContent tableDataCellContent = new TableDataCellContent();
					tableDataCell.CellContents.Add(tableDataCellContent);
					tableDataCellContent.Type = ReadInt();
					// Only type 1 carries field data. Types 0, 2, 3, 4 and any other value read
					// nothing at this point.
					switch (tableDataCellContent.Type)
					{
					case 1:
						tableDataCellContent.FieldValue = ReadFieldData();
						break;
					case 0:
					case 2:
					case 3:
					case 4:
						break;
					}
					// These text and int pairs are read only to move the position past them; their
					// values are discarded.
					int num7 = ReadCount();
					for (int num8 = 0; num8 < num7; num8++)
					{
						ReadText();
						ReadInt();
					}
					tableDataCellContent.HasContent = ReadShort();
					// Any non-zero value reads the whole property block, and zero skips it.
					if (tableDataCellContent.HasContent != 0)
					{
						tableDataCellContent.PropertyOverrideFlags2 = ReadInt();
						tableDataCellContent.PropertyFlags = ReadInt();
						tableDataCellContent.ValueDataType = ReadInt();
						tableDataCellContent.ValueUnitType = ReadInt();
						tableDataCellContent.ValueFormatString = ReadText();
						tableDataCellContent.Rotation = ReadDoubleField();
						tableDataCellContent.BlockScale = ReadDoubleField();
						tableDataCellContent.Alignment = ReadInt();
						tableDataCellContent.ContentColor = ReadColorIndex();
						tableDataCellContent.TextHeight = ReadDoubleField();
					}
				}
				tableDataCell.CellStyle = ReadCellStyle();
				tableDataCell.StyleId = ReadInt();
				tableDataCell.UnknownFlag = ReadInt();
				// A non-zero flag reads three values and the geometry flags. The geometry block is
				// read only when those flags are also non-zero.
				if (tableDataCell.UnknownFlag != 0)
				{
					tableDataCell.Unknown1 = ReadInt();
					tableDataCell.Unknown2 = ReadDoubleField();
					tableDataCell.Unknown3 = ReadDoubleField();
					tableDataCell.GeometryDataFlags = ReadInt();
					if (tableDataCell.GeometryDataFlags != 0)
					{
						Read3DPointInto(tableDataCell.ContentGeometry.DistanceToTopLeft);
						Read3DPointInto(tableDataCell.ContentGeometry.DistanceToCenter);
						tableDataCell.ContentGeometry.ContentWidth = ReadDoubleField();
						tableDataCell.ContentGeometry.ContentHeight = ReadDoubleField();
						tableDataCell.ContentGeometry.Width = ReadDoubleField();
						tableDataCell.ContentGeometry.Height = ReadDoubleField();
						tableDataCell.ContentGeometry.Unknown = ReadInt();
					}
				}
			}
			tableDataRow.CustomData = ReadInt();
			int num9 = ReadCount();
			for (int num10 = 0; num10 < num9; num10++)
			{
				tableDataRow.CustomDataCollection.Add(ReadCustomData());
			}
			tableDataRow.CellStyle = ReadCellStyle();
			tableDataRow.StyleId = ReadInt();
			tableDataRow.Height = ReadDoubleField();
		}
		table.LinkedTableData.NumberOfCellThatContainsFieldRefs = ReadInt();
		table.FormattedTableData.CellStyle = ReadCellStyle();
		// Each merged range is read as four ints: top row, left column, bottom row and right
		// column.
		int num11 = ReadCount();
		for (int num12 = 0; num12 < num11; num12++)
		{
			FormattedTableCellRange item = new FormattedTableCellRange
			{
				TopRowIndex = ReadInt(),
				LeftColumnIndex = ReadInt(),
				BottomRowIndex = ReadInt(),
				RightColumnIndex = ReadInt()
			};
			table.FormattedTableData.MergedCellRanges.Add(item);
		}
		// This must come last, because it consumes everything up to 24 units before the end value.
		ReadTail();
	}

	/// <summary>
	/// Enumerates the collected entities.
	/// </summary>
	/// <param name="collection">The entity collection.</param>
	public override void ReadExtraData(EntityCollection collection)
	{
		foreach (HandleEntry entity in GetEntities())
		{
		}
	}

	/// <summary>
	/// Adds the table to the document's object table.
	/// </summary>
	/// <param name="document">The document.</param>
	public override void ReadCommonData(CadDocument2 document)
	{
		document.GetObjectTable().Add(table);
	}

	/// <summary>
	/// Gets the entities.
	/// </summary>
	/// <returns></returns>
	private List<HandleEntry> GetEntities()
	{
		return entities;
	}

	/// <summary>
	/// Sets the entities.
	/// </summary>
	/// <param name="value">The entities.</param>
	private void SetEntities(List<HandleEntry> value)
	{
		entities = value;
	}

	/// <summary>
	/// Reads an item count that cannot exceed the remaining stream data.
	/// </summary>
	/// <returns>The item count.</returns>
	private int ReadCount()
	{
		// The count is compared with the units left, not scaled by item size. With czfd at 100 and
		// the position at 90, a count of 11 throws and 10 passes. A negative count passes the
		// check, and the loops then run zero times.
		int count = ReadInt();
		if (count > GetStream().czfd() - GetPosition())
		{
			throw new InvalidDataException();
		}
		return count;
	}

	/// <summary>
	/// Skips the given number of 8-unit values within the stream.
	/// </summary>
	/// <param name="count">The number of values.</param>
	private void SkipValues(int count)
	{
		// The check is done in long arithmetic so that count * 8 cannot overflow. With 40 units
		// left, a count of 5 moves the position by 40 and a count of 6 throws, as does any
		// negative count.
		if (count < 0 || (long)count * 8 > GetStream().czfd() - GetPosition())
		{
			throw new InvalidDataException();
		}
		SetPosition(GetPosition() + count * 8);
	}

	/// <summary>
	/// Reads all common data.
	/// </summary>
	protected override void ReadTail()
	{
		// References are read while the position is more than 24 below czfd, so the last 24 units
		// are left unread.
		while (GetPosition() < GetStream().czfd() - 24)
		{
			GetEntities().Add(ReadObjectRef());
		}
	}

	/// <summary>
	/// Reads the table style cell
	/// </summary>
	/// <returns></returns>
	protected virtual CadTableStyleCell ReadCellStyle()
	{
		CadTableStyleCell cadTableStyleCell = new CadTableStyleCell();
		cadTableStyleCell.CellContent.CellStyleType = ReadInt();
		cadTableStyleCell.CellContent.DataFlags = ReadShort();
		// For any value other than 1, the style keeps only its type and flags, and nothing more is
		// read.
		if (cadTableStyleCell.CellContent.DataFlags != 1)
		{
			return cadTableStyleCell;
		}
		cadTableStyleCell.CellContent.PropertyOverrideFlags1 = ReadInt();
		cadTableStyleCell.CellContent.MergeFlags = ReadInt();
		cadTableStyleCell.CellContent.BackgroundColor = ReadColorIndex();
		cadTableStyleCell.CellContent.ContentLayoutFlags = ReadInt();
		cadTableStyleCell.CellContent.PropertyOverrideFlags2 = ReadInt();
		cadTableStyleCell.CellContent.PropertyFlags = ReadInt();
		cadTableStyleCell.CellContent.ValueDataType = ReadInt();
		cadTableStyleCell.CellContent.ValueUnitType = ReadInt();
		cadTableStyleCell.CellContent.ValueFormatString = ReadText();
		cadTableStyleCell.CellContent.Rotation = ReadDoubleField();
		cadTableStyleCell.CellContent.BlockScale = ReadDoubleField();
		cadTableStyleCell.CellContent.CellAlignment = ReadInt();
		cadTableStyleCell.CellContent.ContentColor = ReadColorIndex();
		cadTableStyleCell.CellContent.TextHeight = ReadDoubleField();
		cadTableStyleCell.CellContent.MarginFlag = ReadShort();
		// The six margin values are present only when the flag is exactly 1.
		if (cadTableStyleCell.CellContent.MarginFlag == 1)
		{
			cadTableStyleCell.CellContent.VerticalMargin = ReadDoubleField();
			cadTableStyleCell.CellContent.HorizontalMargin = ReadDoubleField();
			cadTableStyleCell.CellContent.BottomMargin = ReadDoubleField();
			cadTableStyleCell.CellContent.RightMargin = ReadDoubleField();
			cadTableStyleCell.CellContent.MarginHorizontalSpacing = ReadDoubleField();
			cadTableStyleCell.CellContent.MarginVerticalSpacing = ReadDoubleField();
		}
		int num = ReadCount();
		for (int i = 0; i < num; i++)
		{
			TableStyleCellBorder tableStyleCellBorder = new TableStyleCellBorder();
			tableStyleCellBorder.EdgeFlag = (CellBorderEdgeType)ReadInt();
			// A border with an edge flag of zero or less reads nothing further and is not added,
			// although it still counts toward the loop.
			if (tableStyleCellBorder.EdgeFlag <= 0)
			{
				continue;
			}
			tableStyleCellBorder.Overrides = ReadInt();
			tableStyleCellBorder.Type = ReadInt();
			tableStyleCellBorder.Color = ReadColorIndex();
			tableStyleCellBorder.LineWeight = ReadInt();
			tableStyleCellBorder.Invisibility = ReadInt();
			tableStyleCellBorder.LineSpacing = ReadDoubleField();
			cadTableStyleCell.CellContent.CellBorders.Add(tableStyleCellBorder);
		}
		return cadTableStyleCell;
	}

	/// <summary>
	/// Reads table <see cref="T:ZenviNor.FileFormats.Cad.CadObjects.AcadTable.TableCustomData" />
	/// </summary>
	/// <returns></returns>
	protected virtual TableCustomData ReadCustomData()
	{
		TableCustomData tableCustomData = new TableCustomData();
		tableCustomData.Name = ReadText();
		tableCustomData.FieldData = ReadFieldData();
		return tableCustomData;
	}

	/// <summary>
	/// Reads <see cref="T:ZenviNor.FileFormats.Cad.CadObjects.Field.CadFieldData" />
	/// </summary>
	/// <returns></returns>
	protected virtual CadFieldData ReadFieldData()
	{
		CadFieldData cadFieldData = new CadFieldData();
		cadFieldData.FieldValueDataType = ReadInt();
		// Types 0 and 1 read an int, 2 reads a double, and 4 reads text. Types 8 and 512 read a
		// count and skip that many 8-unit values. Any other type reads nothing and leaves the
		// defaults.
		switch (cadFieldData.FieldValueDataType)
		{
		case 0:
		case 1:
			cadFieldData.LongValue = ReadInt();
			break;
		case 2:
			cadFieldData.DoubleValue = ReadDoubleField();
			break;
		case 4:
			cadFieldData.Attribute001 = ReadText();
			break;
		case 8:
		{
			int num = ReadInt();
			SkipValues(num);
			break;
		}
		case 512:
		{
			int num = ReadInt();
			SkipValues(num);
			break;
		}
		}
		return cadFieldData;
	}
}
