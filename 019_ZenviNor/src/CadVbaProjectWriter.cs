/*
 * Writes a VBA project object: after the base subclass data, it writes BytesNumber under Cad090
 * and then BinaryObjectData as binary under Cad310.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;


internal sealed class CadVbaProjectWriter : CadObjectWriter2
{
    protected override string __nccee5204db7a81a8c7f43a5f()
    {
        return ResourceStrings2.GetString(-923315778);
    }

    protected override void WriteSubclassData(CadBaseObject entity, CadFileWriter writer)
    {
        base.WriteSubclassData(entity, writer);
        // Any other object type throws InvalidCastException here.
        CadVbaProject cadVbaProject = (CadVbaProject)entity;
        writer.WriteAttribute(CadEntityAttribute.Cad090, cadVbaProject.BytesNumber);
        writer.WriteBinary(cadVbaProject.BinaryObjectData, CadEntityAttribute.Cad310);
    }
}
