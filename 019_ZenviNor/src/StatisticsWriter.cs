/*
 * Writes the six affine components as consecutive values in the order scale X, skew Y, skew X,
 * scale Y, then translation X and Y.
 */
using System.IO;

internal sealed class StatisticsWriter : CollectionWriterBase
{
	internal override void WriteBinary(BinaryWriter writer, RecordBase7 record)
	{
		AffineMatrix2 matrix = (AffineMatrix2)record;
		writer.Write(matrix.GetScaleX());
		writer.Write(matrix.GetSkewY());
		writer.Write(matrix.GetSkewX());
		writer.Write(matrix.GetScaleY());
		writer.Write(matrix.GetTranslateX());
		writer.Write(matrix.GetTranslateY());
	}
}
