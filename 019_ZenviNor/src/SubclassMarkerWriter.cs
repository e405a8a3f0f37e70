/*
 * Writes the inherited subclass data, then appends one Cad100 attribute whose text comes from a
 * resource string.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class SubclassMarkerWriter : BlockGripWriter
{
    protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter objStream)
    {
        base.WriteSubclassData(obj, objStream);
        objStream.WriteAttribute(CadEntityAttribute.Cad100, ResourceStrings2.GetString(-923313333));
    }
}
