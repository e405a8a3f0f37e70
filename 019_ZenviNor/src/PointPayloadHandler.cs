/*
 * Serializes a ScaledDimension as two floats, X scale first and then Y scale. Read wraps the given
 * flags in a new ScaledDimension and replaces the caller's reference through ref.
 */
using System.IO;
using ZenviNor;

internal sealed class PointPayloadHandler : HeaderCodec
{
	public override bool Read(ref CadEntityFlags pemConvertible, BinaryReader reader, DecoderTables3 options)
	{
		ScaledDimension dimension = new ScaledDimension(pemConvertible);
		dimension.SetScaleX(reader.ReadSingle());
		dimension.SetScaleY(reader.ReadSingle());
		pemConvertible = dimension;
		return true;
	}

	public override void Write(CadEntityFlags pemConvertible, BinaryWriter writer, ResourceHolder7 options)
	{
		ScaledDimension dimension = pemConvertible as ScaledDimension;
		writer.Write(dimension.GetScaleX());
		writer.Write(dimension.GetScaleY());
	}
}
