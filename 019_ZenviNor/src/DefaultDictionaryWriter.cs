/*
 * Writes a dictionary-with-default object: the base dictionary fields, then an
 * AcDbDictionaryWithDefault subclass marker and the hard pointer.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;

internal sealed class DefaultDictionaryWriter : CadDictionaryWriter2
{
    protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
    {
        // Base fields go first, so the marker and pointer follow them.
        base.WriteSubclassData(cadObject, writer);
        writer.WriteAttribute(100, "AcDbDictionaryWithDefault");
        writer.WriteAttribute(CadEntityAttribute.Cad340, ((CadDictionaryWithDefault)(object)cadObject).HardPointer);
    }
}
