/*
 * Wraps the input object in a PointHolder whose owner is an entity read by IntPairReader3; the
 * method reports success without checking the result.
 */
using System.IO;

internal sealed class NestedRecordLoader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey inputObject, Stream stream)
    {
        PointHolder pointHolder = new PointHolder(inputObject);
        BinaryReader binaryReader = new BinaryReader(stream);
        pointHolder.SetOwner(new IntPairReader3().ReadEntity(binaryReader));
        inputObject = pointHolder;
        return true;
    }
}
