/*
 * Writes a CadXLine entity after the base class's common fields: a marker string under code 100,
 * then FirstPoint on codes 010/020/030 and UnitDirectionVector on 011/021/031, in that order.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class XLineWriter : EntityWriterBase2
{
    protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
    {
        CadXLine xline = (CadXLine)entity;
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923313956));
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, xline.FirstPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, xline.UnitDirectionVector);
    }
}
