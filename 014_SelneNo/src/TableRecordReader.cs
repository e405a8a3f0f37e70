/*
 * Reads a transform from a CMX stream into a TransformState: angle, scale stored as a 16-bit
 * percentage, offset and matrix. Encode skips two bytes before the matrix. EncodeWithQuality reads
 * without that skip, and only for version 1. EncodeWithTag stores the transform in the cache under
 * its tag.
 */
using System.IO;

internal sealed class TableRecordReader : CmxRecordReader, IEncoder<TransformState>
{
    public TableRecordReader()
    {
    }

    public void Encode(StreamFilterState state, TransformState transform)
    {
        transform.SetAngle(state.GetReader().ReadAngle());
        // Scale is divided by 100, so a stored 250 becomes 2.5.
        transform.SetScale(state.GetReader().ReadUInt16() / 100f);
        transform.SetOffset(state.GetReader().ReadCoordinate());
        state.GetStream().Seek(2L, SeekOrigin.Current);
        transform.SetMatrix(state.GetReader().ReadMatrix());
    }

    public void EncodeWithQuality(StreamFilterState state, TransformState transform, byte version, int length)
    {
        if (version == 1)
        {
            transform.SetAngle(state.GetReader().ReadAngle());
            transform.SetScale(state.GetReader().ReadUInt16() / 100f);
            transform.SetOffset(state.GetReader().ReadCoordinate());
            transform.SetMatrix(state.GetReader().ReadMatrix());
        }
    }

    public void EncodeWithTag(StreamFilterState state, TransformState transform, ushort tag)
    {
        state.GetCache().GetTransforms()[tag] = transform;
    }
}
