/*
 * Extends the common dimension fields for CadRadialDimension. After the base fields it writes a
 * 100 marker from the resource strings, then RadiusDefinitionPoint with codes Cad015, Cad025 and
 * Cad035, then LeaderLength under Cad040.
 */
#region Used namespaces

using global::ZenviNor;
#endregion

internal sealed class CadRadialDimensionHandler : DimensionEntryWriter
{
    #region Methods

    protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
    {
        ZenviNor.FileFormats.Cad.CadObjects.CadRadialDimension radialDimension = (ZenviNor.FileFormats.Cad.CadObjects.CadRadialDimension)entity;
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318732));
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad015, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad025, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad035, radialDimension.RadiusDefinitionPoint);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, radialDimension.LeaderLength, false);
    }
    #endregion
}
