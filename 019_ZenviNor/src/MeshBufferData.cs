/// <summary>
/// Holds a mesh buffer's element count, byte offset, attribute points and raw bytes, with no
/// checks. The setters keep the arrays they are given, so later changes to those arrays show
/// through the getters.
/// </summary>
internal sealed class MeshBufferData : RecordBase3
{
    private uint elementCount;
    private uint byteOffset;
    private IntegerPoint[] attributes;
    private byte[] rawData;

    internal uint GetElementCount() => elementCount;

    internal void SetElementCount(uint count) { elementCount = count; }

    internal uint GetByteOffset() => byteOffset;

    internal void SetByteOffset(uint offset) { byteOffset = offset; }
           
    internal IntegerPoint[] GetAttributes() => attributes;

    internal void SetAttributes(IntegerPoint[] values) { attributes = values; }

    internal byte[] GetRawData() => rawData;

    internal void SetRawData(byte[] datas) { rawData = datas; }
}
