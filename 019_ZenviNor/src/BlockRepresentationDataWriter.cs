/*
 * Writes block representation data: the base subclass data first, then the version under code 70
 * and the block handle under code 340, both as optional attributes.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class BlockRepresentationDataWriter : CadObjectWriter2
{
    protected override string ObjectName => ResourceStrings2.GetString(-923313269);

    protected override void WriteSubclassData(CadBaseObject baseObject, CadFileWriter writer)
    {
        base.WriteSubclassData(baseObject, writer);
        // The cast throws InvalidCastException for any other object type.
        CadAcDbBlockRepresentationData representationData = (CadAcDbBlockRepresentationData)baseObject;
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad070, representationData.Version);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad340, representationData.BlockHandle);
    }
}
