/*
 * Writes the subclass data of a light-list object after the base writer's data. The order is a
 * version number, then the light count, then one handle and one name per light, all written as
 * attributes.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadLightListSerializer : CadObjectWriter2
{
    protected override string GetObjectName()
    {
        return ResourceStrings2.GetString(-923312481);
    }

    protected override void WriteSubclassData(CadBaseObject baseObject, CadFileWriter writer)
    {
        base.WriteSubclassData(baseObject, writer);
        CadLightList lightList = (CadLightList)baseObject;
        writer.WriteAttribute(CadEntityAttribute.Cad090, lightList.VersionNumber);
        writer.WriteAttribute(CadEntityAttribute.Cad090, lightList.LightsNumber);
        // The loop runs LightsNumber times, so LightHandles and LightNames must each hold at least
        // that many entries; each handle is written just before its matching name.
        for (int index = 0; index < lightList.LightsNumber; index++)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad005, lightList.LightHandles[index]);
            writer.WriteAttribute(CadEntityAttribute.Cad001, lightList.LightNames[index]);
        }
    }
}
