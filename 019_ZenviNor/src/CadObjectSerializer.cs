/*
 * Writes a render-global object under a name from the resource table. After the base subclass
 * data, it emits nine values read from the object's getters.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadObjectSerializer : CadObjectWriter2
{
    protected override string GetObjectName()
    {
        return ResourceStrings2.GetString(-923316017);
    }

    protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
    {
        base.WriteSubclassData(cadObject, writer);
        RenderGlobalObject renderGlobal = (RenderGlobalObject)cadObject;
        // Several values share one code (Cad090 five times, Cad290 three times), so only their
        // order tells them apart; reordering these lines changes the written layout.
        writer.WriteAttribute(CadEntityAttribute.Cad090, renderGlobal.GetDisplayMode());
        writer.WriteAttribute(CadEntityAttribute.Cad090, renderGlobal.GetSampleCount());
        writer.WriteAttribute(CadEntityAttribute.Cad090, renderGlobal.GetQualityLevel());
        writer.WriteAttribute(CadEntityAttribute.Cad290, renderGlobal.GetEnabled());
        writer.WriteAttribute(CadEntityAttribute.Cad001, renderGlobal.GetLabel());
        writer.WriteAttribute(CadEntityAttribute.Cad090, renderGlobal.GetMaxDepth());
        writer.WriteAttribute(CadEntityAttribute.Cad090, renderGlobal.GetTileSize());
        writer.WriteAttribute(CadEntityAttribute.Cad290, renderGlobal.GetUseSky());
        writer.WriteAttribute(CadEntityAttribute.Cad290, renderGlobal.GetUseLights());
    }
}
