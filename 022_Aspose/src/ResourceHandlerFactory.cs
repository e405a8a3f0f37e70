/*
 * Returns a new reader for each supported chunk type on every call, so no instance is shared
 * between callers; ChromaticAdaptation and S15Fixed16Array both get a ChromaticAdaptationTag.
 */
using System;

internal sealed class ResourceHandlerFactory
{
	public ResourceHandlerFactory()
	{
	}

	public static FontTableReader2 CreateHandler(ChunkType2 key)
	{
		switch (key)
		{
		case ChunkType2.Pelvilia:
			return new ColorantTagValue();
		case ChunkType2.Curve:
			return new ToneCurveReader();
		case ChunkType2.LutAToB:
			return new StateGuard();
		case ChunkType2.LutBToA:
			return new LayerInfoReader();
		case ChunkType2.Lut16:
			return new SliceHandler();
		case ChunkType2.Lut8:
			return new VersionHandler();
		case ChunkType2.ChromaticAdaptation:
		case ChunkType2.S15Fixed16Array:
			return new ChromaticAdaptationTag();
		case ChunkType2.Signature:
			return new BinaryHeaderRecord();
		case ChunkType2.ParametricCurve:
			return new SimpleHandler();
		default:
			// Any other type throws NotSupportedException, with a message formatted from a value
			// derived from the key.
			throw new System.NotSupportedException(string.Format(StringTable.DecodeString(2109583511), (object)ColorMath3.inq(key)));
		}
	}
}
