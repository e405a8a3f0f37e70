/*
 * Serializes a table-style object. After the base writer's subclass data it writes the style-wide
 * values: version, description, flow direction, flags, the two cell margins and two suppression
 * flags. It then writes one fixed block of attributes for each entry of TableStyleCellList, in
 * list order. Some values go through WriteAttribute and the rest through WriteOptionalAttribute,
 * and the order of calls is the order of the output.
 */
using System;
using System.Text;

using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.TableStyle;

/// <internal/>
internal sealed class CadTableStyleHandler : CadObjectWriter2
{
    protected override string __nccee5204db7a81a8c7f43a5f()
    {
        // Supplies this writer's name member from the resource table.
        return ResourceStrings2.GetString(-923315776);
    }

    protected override void WriteSubclassData(CadBaseObject objectToWrite, CadFileWriter writer)
    {
        // Declared once outside the loop and reassigned for each cell.
        ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyleCell cell = default(ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyleCell);
        // The base data is written first, so the shared fields come before the table-style fields.
        base.WriteSubclassData(objectToWrite, writer);
        CadTableStyle objectToWrite2 = (CadTableStyle)objectToWrite;
        // Code 280 is used here for the version and again below for the title-suppression flag, so
        // only their position in the sequence tells them apart.
        writer.WriteAttribute(CadEntityAttribute.Cad280, objectToWrite2.VersionNumber);
        writer.WriteAttribute(CadEntityAttribute.Cad003, objectToWrite2.Description);
        writer.WriteAttribute(CadEntityAttribute.Cad070, objectToWrite2.FlowDirection);
        writer.WriteAttribute(CadEntityAttribute.Cad071, objectToWrite2.Flags);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad040, objectToWrite2.HorizontalCellMargin);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad041, objectToWrite2.VerticalCellMargin);
        writer.WriteAttribute(CadEntityAttribute.Cad280, objectToWrite2.FlagForWhetherTitleIsSuppressed);
        writer.WriteAttribute(CadEntityAttribute.Cad281, objectToWrite2.FlagForWhetherColumnHeadingIsSuppressed);
        foreach (CadTableStyleCell item in objectToWrite2.TableStyleCellList)
        {
            cell = item;
            // Each cell starts with its text style, text height, alignment, text and fill colours,
            // background flag, data type, unit type and one attribute, before its border groups.
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad007, cell.TextStyleName);
            writer.WriteAttribute(CadEntityAttribute.Cad140, cell.TextHeight, false);
            writer.WriteAttribute(CadEntityAttribute.Cad170, cell.CellAlignment);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad062, cell.TextColor);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad063, cell.CellFillColor);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad283, cell.FlagForWhetherBackgroundColorIsEnabled);
            writer.WriteAttribute(CadEntityAttribute.Cad090, cell.CellDataType);
            writer.WriteAttribute(CadEntityAttribute.Cad091, cell.CellUnitType);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad001, cell.Attribute1);
            // Six border groups follow, each written as line weight, visibility flag and colour.
            // The codes step by one per group, from 274/284/064 up to 279/289/069.
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad274, cell.LineWeight1);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad284, cell.VisibilityFlag1);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad064, cell.ColorValue1);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad275, cell.LineWeight2);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad285, cell.VisibilityFlag2);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad065, cell.ColorValue2);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad276, cell.LineWeight3);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad286, cell.VisibilityFlag3);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad066, cell.ColorValue3);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad277, cell.LineWeight4);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad287, cell.VisibilityFlag4);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad067, cell.ColorValue4);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad278, cell.LineWeight5);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad288, cell.VisibilityFlag5);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad068, cell.ColorValue5);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad279, cell.LineWeight6);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad289, cell.VisibilityFlag6);
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad069, cell.ColorValue6);
        }
    }
}
