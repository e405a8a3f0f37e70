/*
 * Writes the attributes of an MTEXT context-data object after whatever the base writer emits, each
 * one tagged with its CadEntityAttribute code. Which trailing groups appear depends on the column
 * count and the background flags.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;

/// <summary>
/// Writes MTEXT object context data.
/// </summary>
internal sealed class MTextObjectContextWriter : ObjectContextDataWriter
{
    // Methods

    protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
    {
        base.WriteSubclassData(cadObject, writer);
        CadAcDbMTextObjectContextData data = (CadAcDbMTextObjectContextData)cadObject;
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad340, data.ScaleName);
        writer.WriteAttribute(CadEntityAttribute.Cad070, data.ContextFlag);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad010,CadEntityAttribute.Cad020,CadEntityAttribute.Cad030,data.Position);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad011,CadEntityAttribute.Cad021,CadEntityAttribute.Cad031,data.XAxisDirection);
        writer.WriteAttribute(CadEntityAttribute.Cad040, data.Height,false);
        writer.WriteAttribute(CadEntityAttribute.Cad041, data.Width, false);
        writer.WriteAttribute(CadEntityAttribute.Cad042, data.LineSpacing, false);
        writer.WriteAttribute(CadEntityAttribute.Cad043, data.Extent, false);
        writer.WriteAttribute(CadEntityAttribute.Cad071, data.ColumnCount);
        // With no columns the record ends after the column count; column type, width, gutter,
        // background flags and fill style are written only for a nonzero count.
        if (data.ColumnCount == 0)
            return;
        writer.WriteAttribute(CadEntityAttribute.Cad072, data.ColumnType);
        writer.WriteAttribute(CadEntityAttribute.Cad044, data.ColumnWidth,false);
        writer.WriteAttribute(CadEntityAttribute.Cad045, data.ColumnGutter, false);
        writer.WriteAttribute(CadEntityAttribute.Cad073, data.BackgroundFlags);
        writer.WriteAttribute(CadEntityAttribute.Cad074, data.FillStyle);
        // Per-column heights follow only for a column count of 2 with background flags 0; every
        // other case ends after the fill style.
        if (data.ColumnCount !=2 || data.BackgroundFlags!=0)
            return;
        // Writes one Cad046 value per height returned by GetColumnHeights, in that order.
        foreach (double columnHeight in data.GetColumnHeights())
            writer.WriteAttribute(CadEntityAttribute.Cad046, columnHeight, false);
    }
}
