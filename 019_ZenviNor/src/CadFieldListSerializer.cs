/*
 * Writes a CadFieldList after the base class's subclass data: an optional 90 attribute, one 330
 * attribute per entry of Attribute330List in list order, and then code 100 with a resource string.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadFieldListSerializer : CadObjectWriter2
{
    protected override string __nccee5204db7a81a8c7f43a5f()
    {
        return ResourceStrings2.GetString(-923312849);
    }

    protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
    {
        base.WriteSubclassData(cadObject, writer);
        // Any object that is not a CadFieldList makes this cast throw InvalidCastException.
        CadFieldList fieldList = (CadFieldList)cadObject;
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad090, fieldList.Attribute90);
        foreach (string handle in fieldList.Attribute330List)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad330, handle);
        }
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923312833));
    }
}
