/*
 * Reads a Matrix4 reference from byte data. The constructor sets the owner kind from CompObjEx,
 * and each Reset rereads the matrix, replacing any value stored earlier through SetReference.
 */
using ZenviNor.FileFormats.Ole.OfficeBinaryFormat;
using ZenviNor.FileFormats.Ole.StgElements;

internal class ReferencedObject : ByteStreamReader3
{
    public ReferencedObject(byte[] data) : base(data)
    {
        SetOwner((RecordKind2)CompObjBinaryFormatVersion.CompObjEx);
    }
    
    private Matrix4 reference;

    public Matrix4 GetReference()
    {
        return reference;
    }

    public void SetReference(Matrix4 value)
    {
        reference = value;
    }

    public override void Reset()
    {
        reference = ReadMatrix4();
    }
}
