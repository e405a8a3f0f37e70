/*
 * Writes a CAD entity as group-code/value pairs: the shared fields, then extended data, then its
 * child objects through writer.drli.bspe. Subclasses may override the type name, the shared field
 * block and the proxy part. Optional values go through WriteOptionalAttribute, and several are
 * written only when they differ from a sentinel.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal abstract class EntityWriterBase2 : CadEntityHandler
{
    public void WriteEntity(CadEntityBase entity, CadFileWriter writer)
    {
        this.WriteCommonFields(entity, writer);
        WriteExtendedData(entity, writer);
        writer.drli.bspe(entity.ChildObjects, writer);
    }
    protected virtual string GetEntityTypeName(CadEntityBase entity, CadFileWriter writer)
    {
        return writer.GetEntityTypeName(entity.TypeName);
    }
    protected virtual void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
    {
        // The type name under code 0 is written first, ahead of the handle.
        writer.WriteAttribute(0, this.GetEntityTypeName(entity, writer));
        writer.WriteAttribute(CadEntityAttribute.Cad005, entity.ObjectHandle);
        writer.WriteApplicationCodes(entity.ApplicationCodesContainer, string.Empty);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad330, entity.SoftOwner);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923320159));
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad067, entity.SpaceModeCode);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad410, entity.LayoutTabName);
        writer.WriteAttribute(CadEntityAttribute.Cad008, entity.LayerName);
        // The line-type value fosd is left out when LineTypeName equals a fixed resource string.
        if (entity.LineTypeName != ResourceStrings2.GetString(-923316879))
        {
            writer.WriteOptionalAttribute(CadEntityAttribute.Cad006, entity.fosd);
        }
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad160, entity.EntitySize);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad347, entity.fose);
        // -32768 means unset, here and for lineWeightValue, so those codes are skipped in that
        // case.
        if (entity.fosg != -32768)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad062, entity.fosg);
        }
        // Proxy data is written at this point, between the style values and the color value, so
        // overrides land at the same place in the output.
        this.WriteProxyData(entity, writer);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad420, entity.ColorValue);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad440, entity.Transparency);
        // -128 means unset; any other foso value is narrowed to short for writing.
        if (entity.foso != -128)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad060, (short)entity.foso);
        }
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad430, entity.ColorName);
        // NaN means unset, so this double is written only when it holds a number.
        if (!double.IsNaN(entity.fosi))
        {
            writer.WriteAttribute(CadEntityAttribute.Cad048, entity.fosi, false);
        }
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad348, entity.VisualStyleHandle);
        if (entity.lineWeightValue != -32768)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad370, entity.lineWeightValue);
        }
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad390, entity.PlotStyle);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad284, entity.ShadowModeCode);
    }
    private void WriteExtendedData(CadEntityBase entity, CadFileWriter writer)
    {
        writer.WriteXdata(entity.XdataContainer);
    }
    protected virtual void WriteProxyData(CadEntityBase entity, CadFileWriter writer)
    {
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad092, entity.ProxyBytesCount);
        // The binary block is written only for a non-null, non-empty array, while the byte count
        // above goes through the optional path either way.
        if (entity.ProxyData != null && entity.ProxyData.Length != 0)
        {
            writer.WriteBinary(entity.ProxyData, CadEntityAttribute.Cad310);
        }
    }
}
