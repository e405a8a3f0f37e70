/*
 * Wraps a VectorPathRecord by handing it to PathRecordBase, adding no logic.
 */
using Aspose.PSD.FileFormats.Core.VectorPaths;

internal sealed class VectorPathRecordWrapper : PathRecordBase
{
	internal VectorPathRecordWrapper(VectorPathRecord record) : base(record)
	{
	}
}
