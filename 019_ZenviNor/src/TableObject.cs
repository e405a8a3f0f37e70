/*
 * Reads a table entity from a bit stream into a CadTableEntity, then resolves handles to
 * text-style names and a block name. HasExtendedData does the main read in a fixed order:
 * insertion point, scale, skipped fields, value flag, extrusion, column and row counts with their
 * widths and heights, one record per cell, table-wide overrides, then border colour, lineweight
 * and visibility maps. Every step consumes stream bits, so the calls must stay in the order of the
 * data. ReadExtraData takes the document's object collection and looks objects up by handle. The
 * writing side only emits the insertion point.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class TableObject : CadEntityHandler2
{
    private CadTableEntity tableEntity;
    private readonly List<HandleEntry> tableCommomCellDatas;

    public TableObject(CadTableEntity tableEntity, AcDbObjectType objectType, DimensionData callback) : base(tableEntity, objectType, callback)
    {
        this.tableEntity = tableEntity;
        this.tableCommomCellDatas = new List<HandleEntry>();
    }

    protected CadTableEntity GetTableEntity()
    {
        return tableEntity;
    }

    protected void SetTableEntity(CadTableEntity tableEntity)
    {
        this.tableEntity = tableEntity;
    }

    /// <summary>
    /// Main method to read CadTable entity
    /// </summary>
    public override bool HasExtendedData()
    {
        Read3DPointInto(tableEntity.InsertionPoint);
        ReadScale();
        SkipReservedFields();
        tableEntity.FlagForTableValue = ReadShort();
        Read3DPointInto(tableEntity.ExtrusionDirection);
        tableEntity.NumberOfColumns = ReadInt();
        tableEntity.NumberOfRows = ReadInt();

        // Each column gives one width and each row one height, appended to the entity's lists in
        // stream order.
        for (int col = 0; col < tableEntity.NumberOfColumns; col++)
        {
            tableEntity.GetColWidthValues().Add(ReadDoubleField());
        }

        for (int row = 0; row < tableEntity.NumberOfRows; row++)
        {
            tableEntity.GetRowHeightValues().Add(ReadDoubleField());
        }

        // Cell records are read as one flat run of rows times columns. For example, 3 rows and 4
        // columns read 12 cells, and a zero in either count reads none.
        var nCellCount = tableEntity.NumberOfRows * tableEntity.NumberOfColumns;
        ReadCellData(nCellCount);
        ReadTableOverrides();
        ReadTableBorderColors();
        ReadTableBorderLineWeights();
        ReadTableBorderVisibility();
        // Every completed read returns true.
        SetPosition(GetOwnerHandle());
        return true;
    }
    
    
    public override void ReadExtraData(EntityCollection cadObject)
    {
        // The base part runs first. Each stored cell handle is then looked up; one that finds a
        // TextStyleRecord2 appends that style's name, and other or missing objects are skipped.
        base.ReadExtraData(cadObject);
        //Reading Table text style name
        foreach (HandleEntry commomCell in tableCommomCellDatas)
        {
            var textStyle = cadObject.FindByHandle(commomCell.GetHandle()) as TextStyleRecord2;
            if (textStyle == null)
            {
                continue;
            }
            tableEntity.TextStyleName.Add(textStyle.GetStyle().StyleName);
        }
        //Reading Name of block table
        foreach (HandleEntry obj in GetReferences()) 
        {
            // Only references with code 5 are checked. The first one that finds a BlockRecord3
            // sets BlockName and ends the loop, so later matches are ignored. If none matches,
            // BlockName keeps its earlier value.
            if (obj.GetCode() == 5)
            {
                if (cadObject.FindByHandle(obj.GetHandle()) is BlockRecord3 blockHeaderObject)
                {
                    tableEntity.BlockName = blockHeaderObject.GetTableObject().BlockName;
                    break;
                }
            }
        }
    }
    
    protected override bool HasExtraData(BitWriter5 writer)
    {
        // Only the insertion point is written, and the method always returns true.
        reader.WritePoint3D(tableEntity.InsertionPoint);
        return true;
    }

    /// <summary>
    /// Reads and discards a double, a 3D point and a bit, so that the next read starts at the table
    /// value flag.
    /// </summary>
    private void SkipReservedFields()
    {
        ReadDoubleField();
        Read3DPoint();
        ReadBit();
    }

    /// <summary>
    /// The leading byte chooses how the three scale factors are stored. 0 reads X, then Y and Z
    /// through ReadThickness given X. 1 fixes X at 1.0 and reads Y and Z the same way. 2 reads X
    /// and copies it to Y and Z. 3, or any other value, reads nothing and leaves the scales
    /// unchanged.
    /// </summary>
    protected virtual void ReadScale()
    {
        switch (ReadByteField())
        {
            case 0:
                tableEntity.ScaleX = ReadDouble();
                tableEntity.ScaleY = ReadThickness(tableEntity.ScaleX);
                tableEntity.ScaleZ = ReadThickness(tableEntity.ScaleX);
                break;
            case 1:
                tableEntity.ScaleX = 1.0;
                tableEntity.ScaleY = ReadThickness(tableEntity.ScaleX);
                tableEntity.ScaleZ = ReadThickness(tableEntity.ScaleX);
                break;
            case 2:
                tableEntity.ScaleX = ReadDouble();
                tableEntity.ScaleY = tableEntity.ScaleX;
                tableEntity.ScaleZ = tableEntity.ScaleX;
                break;
            case 3:
                break;
        }
    }

    /// <summary>
    /// Each cell record has a fixed head (a type short, a flag byte, merged and boolean bits, two
    /// ints and a rotation double). Type-specific data follows, then an optional override block.
    /// </summary>
    private void ReadCellData(int nCount)
    {
        for (int i = 0; i < nCount; ++i)
        {
            CadTableCell pCellData = new CadTableCell();

            pCellData.CellType = ReadShort();
            pCellData.CellFlagValue = ReadByteValue();
            pCellData.CellMergedValue = ReadBit() ? (short)1 : (short)0;
            pCellData.BooleanFlag = ReadBit() ? (short)1 : (short)0;
            pCellData.CellBorderWidth = (short)ReadInt();
            pCellData.CellBorderWidth = (short)ReadInt();
            // The cast truncates the rotation double to a short, so 1.57 becomes 1.
            pCellData.RotationValue = (short)ReadDoubleField();

            // Type 1 cells carry a text. Type 2 cells carry a block scale, kept as its string
            // form, plus an optional attribute group behind a bit. Other types carry nothing here.
            if (pCellData.CellType == 1)
            {
                pCellData.HardPointerToField = ReadText();
            }

            if (pCellData.CellType == 2)
            {
                double scale = ReadDoubleField();
                pCellData.BlockScale = scale.ToString();

                if (ReadBit())
                {
                    pCellData.AttributeDefinitionsCount = ReadShort();
                    pCellData.AttributeDefinitionsIndex = ReadShort();
                    pCellData.AttributeDefinitionTextString = ReadText();
                }
            }

            // The override block starts with an int mask and a virtual-edge byte. Each set mask
            // bit then adds one field.
            if (ReadBit())
            {
                pCellData.CellOverrideFlag = ReadInt();

                pCellData.VirtualEdgeFlagValue = ReadByteValue();

                // Fields are read in this written order, not in bit order. After alignment, fill
                // flag, the two content colours and text height, the borders come top, right,
                // bottom, left. Each border reads its colour (0x40–0x200), lineweight
                // (0x400–0x2000) and visibility (0x4000–0x20000). For example, mask 0x41 reads an
                // alignment short, then a top-border colour.
                if ((pCellData.CellOverrideFlag & 0x1) != 0)
                    pCellData.CellAlignment = ReadShort();
                
                if ((pCellData.CellOverrideFlag & 0x2) != 0)
                    pCellData.FillColorFlag = ReadBit() ? (short)1 : (short)0;
                
                if ((pCellData.CellOverrideFlag & 0x4) != 0)
                    pCellData.CellContentBackgroundColor = ReadColorIndex();

                if ((pCellData.CellOverrideFlag & 0x8) != 0)
                    pCellData.CellContentColor = ReadColorIndex();

                if ((pCellData.CellOverrideFlag & 0x20) != 0)
                    pCellData.TextHeightValue = ReadDoubleField();

                if ((pCellData.CellOverrideFlag & 0x40) != 0)
                    pCellData.CellTopBorderColor = ReadColorIndex();

                if ((pCellData.CellOverrideFlag & 0x400) != 0)
                    pCellData.CellTopBorderLineweight = ReadShort();

                if ((pCellData.CellOverrideFlag & 0x4000) != 0)
                    pCellData.TopBorderVisibilityFlag = ReadShort();

                if ((pCellData.CellOverrideFlag & 0x80) != 0)
                    pCellData.CellRightBorderColor = ReadColorIndex();

                if ((pCellData.CellOverrideFlag & 0x800) != 0)
                    pCellData.CellRightBorderLineweight = ReadShort();

                if ((pCellData.CellOverrideFlag & 0x8000) != 0)
                    pCellData.RightBorderVisibilityFlag = ReadShort();

                if ((pCellData.CellOverrideFlag & 0x100) != 0)
                    pCellData.CellBottomBorderColor = ReadColorIndex();

                if ((pCellData.CellOverrideFlag & 0x1000) != 0)
                    pCellData.CellBottomBorderLineweight = ReadShort();

                if ((pCellData.CellOverrideFlag & 0x10000) != 0)
                    pCellData.BottomBorderVisibilityFlag = ReadShort();

                if ((pCellData.CellOverrideFlag & 0x200) != 0)
                    pCellData.CellLeftBorderColor = ReadColorIndex();

                if ((pCellData.CellOverrideFlag & 0x2000) != 0)
                    pCellData.CellLeftBorderLineweight = ReadShort();

                if ((pCellData.CellOverrideFlag & 0x20000) != 0)
                    pCellData.LeftBorderVisibilityFlag = ReadShort();

                GetTableEntity().TableCellList.Add(pCellData);
            }
        }
    }

    private void ReadTableOverrides()
    {
        // A leading bit says whether table-wide overrides follow. When it is clear, nothing more
        // is read and the entity's values stay as they were.
        if (!ReadBit())
            return;
         
        tableEntity.FlagOverride = ReadInt();

        if ((tableEntity.FlagOverride & 0x1) != 0)
        {
            tableEntity.SuppressTitle = ReadBit() ? (short)1 : (short)0;
        }
        // Bit 0x2 sets SuppressHeaderRow to 1 without reading from the stream, unlike bit 0x1,
        // which reads a bit.
        if ((tableEntity.FlagOverride & 0x2) != 0)
            tableEntity.SuppressHeaderRow = (short)1;
        if ((tableEntity.FlagOverride & 0x4) != 0)
            tableEntity.FlowDirection = ReadShort();
        if ((tableEntity.FlagOverride & 0x8) != 0)
            tableEntity.HorizontalCellMargin = ReadDoubleField();
        if ((tableEntity.FlagOverride & 0x10) != 0)
            tableEntity.VerticalCellMargin = ReadDoubleField();
        if ((tableEntity.FlagOverride & 0x20) != 0)
            tableEntity.TitleRowColor = ReadColorIndex();
        if ((tableEntity.FlagOverride & 0x40) != 0)
            tableEntity.HeaderRowColor = ReadColorIndex();
        if ((tableEntity.FlagOverride & 0x80) != 0)
            tableEntity.DataRowColor = ReadColorIndex();
        if ((tableEntity.FlagOverride & 0x100) != 0)
            tableEntity.TitleRowFillNone = ReadBit();
        if ((tableEntity.FlagOverride & 0x200) != 0)
            tableEntity.HeaderRowFillNone = ReadBit();
        if ((tableEntity.FlagOverride & 0x400) != 0)
            tableEntity.DataRowFillNone = ReadBit();
        if ((tableEntity.FlagOverride & 0x800) != 0)
            tableEntity.TitleRowFillColor = ReadColorIndex();
        if ((tableEntity.FlagOverride & 0x1000) != 0)
            tableEntity.HeaderRowFillColor = ReadColorIndex();
        if ((tableEntity.FlagOverride & 0x2000) != 0)
            tableEntity.DataRowFillColor = ReadColorIndex();
        if ((tableEntity.FlagOverride & 0x4000) != 0)
            tableEntity.TitleRowAlign = ReadShort();
        if ((tableEntity.FlagOverride & 0x8000) != 0)
            tableEntity.HeaderRowAlign = ReadShort();
        if ((tableEntity.FlagOverride & 0x10000) != 0)
            tableEntity.DataRowAlign = ReadShort();

        if ((tableEntity.FlagOverride & 0x100000) != 0)
            tableEntity.TitleRowHeight = ReadDoubleField();
        if ((tableEntity.FlagOverride & 0x200000) != 0)
            tableEntity.HeaderRowHeight = ReadDoubleField();
        if ((tableEntity.FlagOverride & 0x400000) != 0)
            tableEntity.DataRowHeight = ReadDoubleField();
    }

    private void ReadTableBorderColors()
    {
        if (!ReadBit())
        {
            return;
        }

        tableEntity.FlagOverrideBorderColor = ReadInt();
        // The int is reinterpreted as the border flag enum. Each non-zero member whose bits are
        // all set reads one colour, in the order Enum.GetValues returns members, ascending by
        // unsigned value. For example, if members 1 and 2 exist, a mask of 3 reads two colours.
        CadTableBorderOverrideFlag flagBitSet = (CadTableBorderOverrideFlag)tableEntity.FlagOverrideBorderColor;
        foreach (CadTableBorderOverrideFlag item in System.Enum.GetValues(typeof(CadTableBorderOverrideFlag)))
        {
            // A zero member must be skipped, because flagBitSet & 0 == 0 always holds and would
            // read an extra colour for every table.
            if (item == 0) continue;
            if ((flagBitSet & item) == item)
            {
                tableEntity.GetMapPropertyBorderColor().Add(item, ReadColorIndex());
            }
        }
    }

    private void ReadTableBorderLineWeights()
    {
        if (!ReadBit())
        {
            return;
        }

        // Uses the same scheme as the colour map, but each set member reads a short lineweight.
        tableEntity.FlagOverrideBorderLineWeight = ReadInt();
        CadTableBorderOverrideFlag flagBitSet1 = (CadTableBorderOverrideFlag)tableEntity.FlagOverrideBorderLineWeight;
        foreach (CadTableBorderOverrideFlag item in System.Enum.GetValues(typeof(CadTableBorderOverrideFlag)))
        {
            if (item == 0) continue;
            if ((flagBitSet1 & item) == item)
            {
                tableEntity.GetMapPropertyBorderBorderLineWeight().Add(item, ReadShort());
            }
        }
    }

    private void ReadTableBorderVisibility()
    {
        if (!ReadBit())
        {
            return;
        }

        // Uses the same scheme again, reading one short visibility value per set member.
        tableEntity.FlagOverrideBorderVisibility = ReadInt();
        CadTableBorderOverrideFlag flagBitSet2 = (CadTableBorderOverrideFlag)tableEntity.FlagOverrideBorderVisibility;
        foreach (CadTableBorderOverrideFlag item in System.Enum.GetValues(typeof(CadTableBorderOverrideFlag)))
        {
            if (item == 0) continue;
            if ((flagBitSet2 & item) == item)
            {
                tableEntity.GetMapPropertyBorderVisibility().Add(item, ReadShort());
            }
        }
    }
}
