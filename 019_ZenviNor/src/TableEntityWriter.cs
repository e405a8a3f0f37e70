/*
 * Writes a table entity as a fixed sequence of coded attributes: the base class's common fields, a
 * first marker string, the block name, insertion point and three scales, then a second marker, the
 * table-level settings, three lists of doubles and finally each cell through WriteCell. Several
 * codes occur more than once: Cad041, Cad280, Cad140 and the Cad090–Cad094 range all appear both
 * at table level and in cells. Because of that, the order of the calls is part of the output
 * layout and must be kept when fields are added or moved.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable;

internal sealed class TableEntityWriter : EntityWriterBase2
{
    protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
    {
        // The cast throws InvalidCastException if this writer is handed any entity that is not a
        // CadTableEntity.
        CadTableEntity table = (CadTableEntity)entity;
        // Common fields go out first, so they come before the first marker string.
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923319352));
        writer.WriteAttribute(CadEntityAttribute.Cad002, table.BlockName);
        // One call emits the point under the three codes Cad010, Cad020 and Cad030.
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, table.InsertionPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad041, table.ScaleX, false);
        writer.WriteAttribute(CadEntityAttribute.Cad042, table.ScaleY, false);
        writer.WriteAttribute(CadEntityAttribute.Cad043, table.ScaleZ, false);
        // A second marker follows the insertion and scale data, and every table setting below
        // comes after it.
        writer.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923318455));
        writer.WriteAttribute(CadEntityAttribute.Cad280, table.TableDataVersionNumber);
        writer.WriteAttribute(CadEntityAttribute.Cad342, table.PointerIdTotablestyle);
        writer.WriteAttribute(CadEntityAttribute.Cad343, table.PointerIdToOwnerBlock);
        writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, table.gjxs);
        writer.WriteAttribute(CadEntityAttribute.Cad090, table.FlagForTableValue);
        writer.WriteAttribute(CadEntityAttribute.Cad091, table.NumberOfRows);
        writer.WriteAttribute(CadEntityAttribute.Cad092, table.NumberOfColumns);
        writer.WriteAttribute(CadEntityAttribute.Cad093, table.FlagOverride);
        writer.WriteAttribute(CadEntityAttribute.Cad094, table.FlagOverrideBorderColor);
        writer.WriteAttribute(CadEntityAttribute.Cad095, table.FlagOverrideBorderLineWeight);
        writer.WriteAttribute(CadEntityAttribute.Cad096, table.FlagOverrideBorderVisibility);
        writer.WriteAttribute(CadEntityAttribute.Cad040, table.HorizontalCellMargin, false);
        // Cad041 was already used for ScaleX above, so only position separates these two values.
        writer.WriteAttribute(CadEntityAttribute.Cad041, table.VerticalCellMargin, false);
        // Cad280 repeats the code used for TableDataVersionNumber above, so again only order tells
        // the two values apart.
        writer.WriteAttribute(CadEntityAttribute.Cad280, table.SuppressTitle);
        writer.WriteAttribute(CadEntityAttribute.Cad281, table.SuppressHeaderRow);

        // Each list writes one attribute per element in list order, and an empty list writes
        // nothing. No count is written, and nothing here checks list lengths against NumberOfRows
        // or NumberOfColumns.
        foreach (double value in table.Attribute140List)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad140, value, false);
        }

        foreach (double value in table.fnsu())
        {
            writer.WriteAttribute(CadEntityAttribute.Cad141, value, false);
        }

        foreach (double value in table.fnsw())
        {
            writer.WriteAttribute(CadEntityAttribute.Cad142, value, false);
        }

        // Cells follow all table-level fields, so cell codes that repeat table codes always come
        // after them.
        foreach (CadTableCell cell in table.TableCellList)
        {
            WriteCell(cell, writer);
        }
    }

    /// <summary>
    /// Emits every cell field in one fixed order through WriteOptionalAttribute. Each numeric value
    /// is cast to a nullable short, int or double, and that cast decides which overload is chosen,
    /// so changing a cast changes how the value is written.
    /// </summary>
    private void WriteCell(CadTableCell cell, CadFileWriter writer)
    {
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad171, (short?)cell.CellType);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad172, (short?)cell.CellFlagValue);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad173, (short?)cell.CellMergedValue);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad174, (short?)cell.BooleanFlag);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad175, (short?)cell.CellBorderWidth);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad176, (short?)cell.CellBorderHeight);
        // Cad091 and Cad092 are cast to int? rather than short?, so these two flags keep a 32-bit
        // range.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad091, (int?)cell.CellOverrideFlag);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad178, (short?)cell.VirtualEdgeFlagValue);
        // Rotation, and text height below, go through double? casts, unlike the other numeric cell
        // fields.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad145, (double?)cell.RotationValue);
        // Pointer and string fields such as Cad344, Cad001 and Cad300–Cad304 are passed without a
        // cast and use the overload that matches their own type.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad344, cell.HardPointerToField);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad170, (short?)cell.CellAlignment);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad140, (double?)cell.TextHeightValue);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad064, (short?)cell.CellContentColor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad063, (short?)cell.CellContentBackgroundColor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad069, (short?)cell.CellTopBorderColor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad065, (short?)cell.CellRightBorderColor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad066, (short?)cell.CellBottomBorderColor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad068, (short?)cell.CellLeftBorderColor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad279, (short?)cell.CellTopBorderLineweight);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad275, (short?)cell.CellRightBorderLineweight);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad276, (short?)cell.CellBottomBorderLineweight);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad278, (short?)cell.CellLeftBorderLineweight);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad283, (short?)cell.FillColorFlag);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad289, (short?)cell.TopBorderVisibilityFlag);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad285, (short?)cell.RightBorderVisibilityFlag);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad286, (short?)cell.BottomBorderVisibilityFlag);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad288, (short?)cell.LeftBorderVisibilityFlag);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad092, (int?)cell.ExtendedCellFlag);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad301, cell.CellValueBlockBegin);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad093, (int?)cell.Attribute93);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad090, (int?)cell.Attribute90);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad001, cell.TextString);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad094, (int?)cell.Attribute94);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad300, cell.AttributeDefinitionTextString);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad302, cell.TextStringInCell);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad304, cell.Attribute304);
    }
}
