/*
 * Writes a color object's subclass data, which is the base writer's fields followed by the color
 * index, true color and color name as optional Cad062, Cad420 and Cad430 attributes.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ColorObjectSerializer : CadObjectWriter2
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string GetSubclassName()
    {
        return ResourceStrings2.GetString(-923313150);
    }

    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
    {
        // Base fields are written before this class's own attributes.
        base.WriteSubclassData(obj, writer);
        CadDbColor cadDbColor = (CadDbColor)obj;
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad062, cadDbColor.ColorIndex);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad420, cadDbColor.TrueColor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad430, cadDbColor.ColorName);
    }
}
