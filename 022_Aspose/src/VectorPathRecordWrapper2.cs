/*
 * Path record that wraps a VectorPathRecord by passing it to PathRecordBase.
 */
using Aspose.PSD.FileFormats.Core.VectorPaths;
internal sealed class VectorPathRecordWrapper2 : PathRecordBase
{
	internal VectorPathRecordWrapper2(VectorPathRecord record) : base(record)
	{
	}
}
