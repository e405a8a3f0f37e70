/*
 * Appends a plain 100-coded attribute holding a fixed resource string after the base dictionary
 * writer's data.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class SubclassMarkerSerializer : CadDictionaryWriter2
{
    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
    {
        base.WriteSubclassData(obj, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923314056));
    }
}
