/*
 * Reads a table entity from a bit stream into the CadTableEntity given at construction.
 * HasExtendedData drives the order: insertion point, scale, insert data, header, linked table
 * data, a discarded short, the gjxs point, optional break settings and heights, then break rows.
 * Linked data is columns, rows of cells with contents and styles, a parent cell style and merged
 * ranges. These are read through shared helpers for cell styles, custom data and field values, so
 * each read relies on every earlier one consuming exactly its bits. ReadExtraData later resolves
 * the block name from references, and subclasses may override ReadTableHeader and ReadTableScale
 * to change the layout.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.CadObjects.Field;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Represents base class for table
/// </summary>
internal class CadTableReader : CadEntityHandler2
{
    /// <summary>
    /// The same object the base receives, kept with its table type so table fields can be set
    /// without casting.
    /// </summary>
    private readonly CadTableEntity _tableEntity;

    /// <summary>
    /// Initializes a new instance of the <see cref="CadTableReader" /> class.
    /// </summary>
    /// <param name="cadTableEntity">The table entity.</param>
    /// <param name="objType">Type of the object.</param>
    /// <param name="writer">Binary data writer</param>
    public CadTableReader(CadTableEntity cadTableEntity, AcDbObjectType objType, DimensionData writer)
        : base(cadTableEntity, objType, writer)
    {
        _tableEntity = cadTableEntity;
    }

    #region Base

    /// <inheritdoc />
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    /// <summary>
    /// Reads the table scale.
    /// </summary>
    protected virtual void ReadTableScale()
    {
        // The mode picks which scale parts are stored. Mode 2 reads one double, say 2.5, and uses
        // it for X, Y and Z. Mode 1 fixes X at 1.0 and reads Y and Z through ReadThickness, each
        // given X. Mode 0 reads X and then Y and Z the same way. Any other value reads nothing and
        // leaves the scale as it was.
        int scaleMode = ReadByteField();
        switch (scaleMode)
        {
            case 0:
                _tableEntity.ScaleX = ReadDouble();
                _tableEntity.ScaleY = ReadThickness(_tableEntity.ScaleX);
                _tableEntity.ScaleZ = ReadThickness(_tableEntity.ScaleX);
                break;
            case 1:
                _tableEntity.ScaleX = 1.0;
                _tableEntity.ScaleY = ReadThickness(_tableEntity.ScaleX);
                _tableEntity.ScaleZ = ReadThickness(_tableEntity.ScaleX);
                break;
            case 2:
                _tableEntity.ScaleX = ReadDouble();
                _tableEntity.ScaleY = _tableEntity.ScaleX;
                _tableEntity.ScaleZ = _tableEntity.ScaleX;
                break;
        }
    }

    /// <summary>
    /// Reads a double, a 3D point and a bit and keeps none of them, only to step past those fields.
    /// </summary>
    private void ReadInsertData()
    {
        ReadDoubleField();
        Read3DPoint();
        ReadBit();
    }

    /// <inheritdoc />
    public override bool HasExtendedData()
    {
        // Any exception ends reading silently. Fields set before the failure keep their values,
        // later ones stay at their defaults, and the method still returns true.
        try
        {
            Read3DPointInto(_tableEntity.InsertionPoint);
            ReadTableScale();
            ReadInsertData();
            ReadTableHeader();
            ReadLinkedData();
            ReadShort();
            Read3DPointInto(_tableEntity.gjxs);
            // Break settings follow only when this integer is exactly 1; any other value skips to
            // the break rows.
            _tableEntity.HasBreakData = ReadInt() == 1;
            if (_tableEntity.HasBreakData)
            {
                _tableEntity.BreakOptionFlag = (CadTableOptionFlag) ReadInt();
                _tableEntity.BreakFlowDirection = ReadInt();
                _tableEntity.BreakSpacing = ReadDoubleField();

                // Two integers are consumed and dropped.
                ReadInt();
                ReadInt();

                int breakHeightSize = ReadInt();

                // The count comes from the stream; zero or a negative value adds no heights.
                for (int i = 0; i < breakHeightSize; i++)
                {
                    TableDataBreakHeight breakHeight = new TableDataBreakHeight();
                    Read3DPointInto(breakHeight.Position);
                    breakHeight.Height = ReadDoubleField();
                    breakHeight.Flags = ReadInt(); // flags
                    _tableEntity.TableDataBreakHeights.Add(breakHeight);
                }
            }

            // Break rows are read whether or not break data was present.
            int breakRowSize = ReadInt();

            for (int i = 0; i < breakRowSize; i++)
            {
                TableDataBreakRow breakRow = new TableDataBreakRow();
                Read3DPointInto(breakRow.Position);
                breakRow.StartRowIndex = ReadInt();
                breakRow.EndRowIndex = ReadInt();
                _tableEntity.TableDataBreakRows.Add(breakRow);
            }
        }
        catch
        {

        }

        return true;
    }

    /// <inheritdoc />
    public override void ReadExtraData(EntityCollection genContext)
    {
        base.ReadExtraData(genContext);
        // Only references with code 5 count. The first one that resolves to a BlockRecord3 sets
        // BlockName and ends the loop; if none does, BlockName is left unchanged.
        foreach (HandleEntry record in GetReferences())
        {
            if (record.GetCode() != 5)
            {
                continue;
            }
            var block = genContext.FindByHandle(record.GetHandle()) as BlockRecord3;
            if (block == null)
            {
                continue;
            }
            _tableEntity.BlockName = block.GetTableObject().BlockName;
            return;
        }
    }

    /// <summary>
    /// Reads the table header values.
    /// </summary>
    protected virtual void ReadTableHeader()
    {
        // A byte value, an integer and two byte fields are read and dropped; SimpleTableReader
        // replaces this with a different layout.
        ReadByteValue();
        ReadInt();
        ReadByteField();
        ReadByteField();
    }

    /// <inheritdoc />
    internal override string ReadText()
    {
        // Every text in the linked data and in field values goes through here, as a plain
        // ReadString.
        return ReadString();
    }

    /// <inheritdoc />
    protected override void ReadTail()
    {
        // The stream is moved to the owner handle before the base tail reads from it.
        SeekToOwnerHandle();
        base.ReadTail();
    }

    #endregion

    #region Linked

    private void ReadLinkedData()
    {
        _tableEntity.LinkedDataName = ReadText();
        _tableEntity.LinkedDataDescription = ReadText();

        //Column properties
        int columnPropertyCount = ReadInt();
        for (int i = 0; i < columnPropertyCount; i++)
        {
            TableDataColumn column = new TableDataColumn();
            // The column is added before its fields are read, so if a later read throws, a partly
            // filled column stays in the list.
            _tableEntity.LinkedTableData.Columns.Add(column);
            column.ColumnName = ReadText();
            column.CustomData = ReadInt();
            int customDataCount = ReadInt();
            for (int j = 0; j < customDataCount; j++)
            {
                column.CustomDataCollection.Add(ReadCustomData());
            }

            column.CellStyle = ReadCellStyle();
            column.StyleId = ReadInt();
            column.Width = ReadDoubleField();
        }

        //Rows
        int rowTotalCount = ReadInt();
        for (int i = 0; i < rowTotalCount; i++)
        {
            TableDataRow row = new TableDataRow();
            _tableEntity.LinkedTableData.Rows.Add(row);

            //Cells
            int totalCellCount = ReadInt();
            // Each cell holds a state flag, a tooltip and custom data, then linked counts when
            // HasLinkedFlags is 1, then its contents, a style, a style id and an optional geometry
            // block.
            for (int j = 0; j < totalCellCount; j++)
            {
                TableDataCell cell = new TableDataCell();
                row.Cells.Add(cell);
                cell.StateFlag = ReadInt();
                cell.Tooltip = ReadText();
                cell.CustomData = ReadInt();

                int cellCustomData = ReadInt();
                for (int k = 0; k < cellCustomData; k++)
                {
                    cell.CustomDataCollection.Add(ReadCustomData());
                }

                //linked table properties
                cell.HasLinkedFlags = ReadInt();

                if (cell.HasLinkedFlags == 1)
                {
                    cell.RowCount = ReadInt();
                    cell.ColumnCount = ReadInt();
                    cell.UnknownLinkedValue = ReadInt();
                }

                int cellContentIndex = ReadInt();
                for (int contentIndex = 0; contentIndex < cellContentIndex; contentIndex++)
                {
                    TableDataCellContent cellContent = new TableDataCellContent();
                    cell.CellContents.Add(cellContent);
                    // Only type 1 carries field data; types 0, 2, 3, 4 and any other value read
                    // nothing more at this point.
                    cellContent.Type = ReadInt();

                    switch (cellContent.Type)
                    {
                        case 1:
                            cellContent.FieldValue = ReadFieldData();
                            break;
                        case 2:
                        case 4:
                        case 0:
                        case 3:
                            break;
                    }

                    // Each entry is a text and an integer, both read only to advance.
                    int blockAttributedDefinition = ReadInt();
                    for (int attIndex = 0; attIndex < blockAttributedDefinition; attIndex++)
                    {
                        ReadText();
                        ReadInt();
                    }

                    // A nonzero value means the content's formatting properties follow; zero
                    // leaves them at their defaults.
                    cellContent.HasContent = ReadShort();
                    if (cellContent.HasContent != 0)
                    {
                        cellContent.PropertyOverrideFlags2 = ReadInt();
                        cellContent.PropertyFlags = ReadInt();
                        cellContent.ValueDataType = ReadInt();
                        cellContent.ValueUnitType = ReadInt();
                        cellContent.ValueFormatString = ReadText();
                        cellContent.Rotation = ReadDoubleField();
                        cellContent.BlockScale = ReadDoubleField();
                        cellContent.Alignment = ReadInt();
                        cellContent.ContentColor = ReadColorIndex();
                        cellContent.TextHeight = ReadDoubleField();
                    }
                }

                //Style, variable size.
                cell.CellStyle = ReadCellStyle();

                cell.StyleId = ReadInt();
                cell.UnknownFlag = ReadInt();

                // The three values and the geometry flags are present only when this flag is
                // nonzero, and the geometry itself only when GeometryDataFlags is also nonzero.
                if (cell.UnknownFlag != 0)
                {
                    cell.Unknown1 = ReadInt();
                    cell.Unknown2 = ReadDoubleField();
                    cell.Unknown3 = ReadDoubleField();

                    cell.GeometryDataFlags = ReadInt();
                    if (cell.GeometryDataFlags != 0)
                    {
                        Read3DPointInto(cell.ContentGeometry.DistanceToTopLeft);
                        Read3DPointInto(cell.ContentGeometry.DistanceToCenter);
                        cell.ContentGeometry.ContentWidth = ReadDoubleField();
                        cell.ContentGeometry.ContentHeight = ReadDoubleField();
                        cell.ContentGeometry.Width = ReadDoubleField();
                        cell.ContentGeometry.Height = ReadDoubleField();
                        cell.ContentGeometry.Unknown = ReadInt();
                    }
                }
            }

            //rows
            row.CustomData = ReadInt();

            // Row custom data uses the same count-then-entries layout as columns and cells.
            int customDataRowCount = ReadInt();
            for (int j = 0; j < customDataRowCount; j++)
            {
                row.CustomDataCollection.Add(ReadCustomData());
            }

            row.CellStyle = ReadCellStyle();
            row.StyleId = ReadInt();
            row.Height = ReadDoubleField();
        }

        //other properties
        _tableEntity.LinkedTableData.NumberOfCellThatContainsFieldRefs =
            ReadInt();

        //Style - fixed size parent cell info
        _tableEntity.FormattedTableData.CellStyle = ReadCellStyle();

        //Merged Cell Ranges
        int mergedCellRangeCount = ReadInt();
        for (int i = 0; i < mergedCellRangeCount; i++)
        {
            // Object initializers run in the order written, so the four integers are taken as top,
            // left, bottom, right.
            FormattedTableCellRange cellRange = new FormattedTableCellRange()
            {
                TopRowIndex = ReadInt(),
                LeftColumnIndex = ReadInt(),
                BottomRowIndex = ReadInt(),
                RightColumnIndex = ReadInt()
            };
            _tableEntity.FormattedTableData.MergedCellRanges.Add(cellRange);
        }
    }

    /// <summary>
    /// A style always starts with a type and a data flags short. Unless the flags equal exactly 1,
    /// the rest stays at its defaults. Otherwise a fixed run of properties follows, then six
    /// margins when MarginFlag is 1, then a counted list of borders.
    /// </summary>
    private CadTableStyleCell ReadCellStyle()
    {
        CadTableStyleCell cellStyle = new CadTableStyleCell();
        cellStyle.CellContent.CellStyleType = ReadInt();
        cellStyle.CellContent.DataFlags = ReadShort();

        //this flag tells us to stop, nothing more to do.
        //it means the rest of the parameters will just be defaults
        if (cellStyle.CellContent.DataFlags != 1)
        {
            return cellStyle;
        }

        cellStyle.CellContent.PropertyOverrideFlags1 = ReadInt();
        cellStyle.CellContent.MergeFlags = ReadInt();
        cellStyle.CellContent.BackgroundColor = ReadColorIndex();
        cellStyle.CellContent.ContentLayoutFlags = ReadInt();
        cellStyle.CellContent.PropertyOverrideFlags2 = ReadInt();
        cellStyle.CellContent.PropertyFlags = ReadInt();
        cellStyle.CellContent.ValueDataType = ReadInt();
        cellStyle.CellContent.ValueUnitType = ReadInt();
        cellStyle.CellContent.ValueFormatString = ReadText();
        cellStyle.CellContent.Rotation = ReadDoubleField();
        cellStyle.CellContent.BlockScale = ReadDoubleField();
        cellStyle.CellContent.CellAlignment = ReadInt();
        cellStyle.CellContent.ContentColor = ReadColorIndex();
        cellStyle.CellContent.TextHeight = ReadDoubleField();

        cellStyle.CellContent.MarginFlag = ReadShort();
        if (cellStyle.CellContent.MarginFlag == 1)
        {
            cellStyle.CellContent.VerticalMargin = ReadDoubleField();
            cellStyle.CellContent.HorizontalMargin = ReadDoubleField();
            cellStyle.CellContent.BottomMargin = ReadDoubleField();
            cellStyle.CellContent.RightMargin = ReadDoubleField();
            cellStyle.CellContent.MarginHorizontalSpacing = ReadDoubleField();
            cellStyle.CellContent.MarginVerticalSpacing = ReadDoubleField();
        }

        // Each border starts with an edge flag. Only a positive flag has properties after it and
        // is added; zero or a negative flag consumes just the flag.
        int bordersCount = ReadInt();
        for (int i = 0; i < bordersCount; i++)
        {
            TableStyleCellBorder cellBorder = new TableStyleCellBorder();
            cellBorder.EdgeFlag = (CellBorderEdgeType) ReadInt();
            if ((int) cellBorder.EdgeFlag > 0)
            {
                cellBorder.Overrides = ReadInt();
                cellBorder.Type = ReadInt();
                cellBorder.Color = ReadColorIndex();
                cellBorder.LineWeight = ReadInt();
                cellBorder.Invisibility = ReadInt();
                cellBorder.LineSpacing = ReadDoubleField();
                cellStyle.CellContent.CellBorders.Add(cellBorder);
            }
        }
        return cellStyle;
    }

    /// <summary>
    /// Custom data is a name followed by a field value in the ReadFieldData layout.
    /// </summary>
    private TableCustomData ReadCustomData()
    {
        TableCustomData customData = new TableCustomData();
        customData.Name = ReadText();
        customData.FieldData = ReadFieldData();
        return customData;
    }

    /// <summary>
    /// Reads Attribute93 and a data type, then a value only when bit 0 of Attribute93 is clear,
    /// then always Attribute94 and two texts.
    /// </summary>
    private CadFieldData ReadFieldData()
    {
        CadFieldData fieldData = new CadFieldData();
        // The long value of the variant
        fieldData.Attribute93 = ReadInt();
        // The datatype value of the variant
        fieldData.FieldValueDataType = ReadInt();

        short sizeOfBuffer;

        // Bit 0 of Attribute93 decides whether a value is stored: 3 has it set, so no value is
        // read, while 2 has it clear, so one is.
        if ((fieldData.Attribute93 & 1) != 1)
        {
            switch (fieldData.FieldValueDataType)
            {
                // Types 0 and 1 hold an integer, 2 a double, 4 a length-prefixed string and 8 a
                // block that is skipped; other types read no value.
                case 1:
                case 0:
                    fieldData.LongValue = ReadInt();
                    break;
                case 2:
                    fieldData.DoubleValue = ReadDoubleField();
                    break;
                case 4:
                    // The size is in bytes and the string is decoded as size / 2 characters. The
                    // position is moved here in bits: a size of 10 gives 5 characters and moves 80
                    // bits, or 96 bits when tmpOffset comes back as -1.
                    sizeOfBuffer = ReadShort();
                    // eventual Field unicode characters
                    if (sizeOfBuffer > 0)
                    {
                        byte[] bytes = ByteConverter.ReadBytesFromBits(GetStream(), position, sizeOfBuffer);
                        int tmpOffset;
                        fieldData.Attribute001 =
                            ByteConverter.DecodeUnicodeString(bytes, sizeOfBuffer / 2, GetEncoding().GetStyle(),
                                out tmpOffset);
                        if (tmpOffset == -1)
                        {
                            sizeOfBuffer += 2;
                        }

                        position += sizeOfBuffer * 8;
                    }

                    break;
                case 8:
                    // The size is in bytes and the position moves by size × 8 bits, so 6 skips 48
                    // bits.
                    int skipSize = ReadInt();
                    SetPosition(GetPosition() + skipSize * 8);
                    break;
            }
        }

        // These three are read whatever the flags and type are.
        fieldData.Attribute94 = ReadInt();
        fieldData.Attribute300 = ReadText();
        fieldData.Attribute302 = ReadText();
        return fieldData;
    }
    #endregion
}
