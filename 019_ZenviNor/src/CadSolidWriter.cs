/// <summary>
/// Writes a four-corner solid entity: the shared entity fields from the base, a code-100 marker
/// string, the four corner points, fqex under 039 only when it is not NaN, and the extrusion
/// direction.
/// </summary>
internal sealed class CadSolidWriter : EntityWriterBase2
{
    protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase A_0, CadFileWriter A_1)
    {
        // Casting before the base call means a wrong entity type throws before any bytes are
        // written.
        ZenviNor.FileFormats.Cad.CadObjects.CadSolid val = (ZenviNor.FileFormats.Cad.CadObjects.CadSolid)A_0;
        base.WriteCommonFields(A_0, A_1);
        A_1.WriteAttribute(100, ResourceStrings2.GetString(-923318385));
        A_1.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad030, val.FirstCorner);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad011, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad021, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad031, val.SecondCorner);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad012, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad022, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad032, val.ThirdCorner);
        A_1.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad013, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad023, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad033, val.FourthCorner);
        // NaN stands for no value here: the 039 attribute is left out entirely rather than written
        // as NaN.
        if (!double.IsNaN(val.fqex))
        {
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad039, val.fqex, false);
        }
        A_1.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad210, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad220, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad230, val.ExtrusionDirection);
    }
}
