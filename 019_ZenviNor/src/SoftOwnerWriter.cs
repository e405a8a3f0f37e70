/*
 * Writes an ID buffer object under a subclass name from the resource strings. After the base
 * subclass data, it emits each stored handle, in list order, as a Cad330 attribute.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class SoftOwnerWriter : CadObjectWriter2
{
    protected override string GetSubclassName()
    {
        return ResourceStrings2.GetString(-923312391);
    }

    protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
    {
        base.WriteSubclassData(cadObject, writer);

        foreach (string handle in ((IdBufferObject)cadObject).GetHandles())
        {
            writer.WriteAttribute(CadEntityAttribute.Cad330, handle);
        }
    }
}
