/*
 * Reads and writes an EMF+ brush as a graphics version, a 32-bit brush type, and then data
 * specific to that type, which a per-type codec handles. ReadBrush and WriteBrush switch over the
 * same five types, so a written brush reads back through matching codecs. A type outside those
 * five throws EmfException in both directions.
 */
using System.IO;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

/// <summary>
/// Provides methods to read and write <see cref="T:SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusBrush" />
/// </summary>
internal static class EmfPlusBrushSerializer
{
	public static EmfPlusBrush ReadBrush(int datasize, BinaryReader reader)
	{
		EmfPlusBrush emfPlusBrush = new EmfPlusBrush();
		emfPlusBrush.Version = EmfPlusVersionCodec.ReadGraphicsVersion(reader);
		emfPlusBrush.Type = (EmfPlusBrushType)reader.ReadInt32();
		// datasize covers the whole brush record. Subtracting 8 for the version and type fields
		// read above leaves the bytes for the brush data; a datasize of 100 leaves 92.
		int num = datasize - 8;
		EmfPlusBaseBrushData brushData;
		switch (emfPlusBrush.Type)
		{
		case EmfPlusBrushType.BrushTypeSolidColor:
			brushData = SolidBrushSerializer.ReadSolidBrush(reader);
			break;
		case EmfPlusBrushType.BrushTypeHatchFill:
			brushData = EmfPlusHatchBrushCodec.ReadHatchBrush(reader);
			break;
		case EmfPlusBrushType.BrushTypeTextureFill:
			// The texture reader is the only one given the remaining byte count.
			brushData = EmfPlusTextureBrushIO.ReadTextureBrushData(num, reader);
			break;
		case EmfPlusBrushType.BrushTypePathGradient:
			brushData = EmfPlusBrushDataSerializer.ReadPathGradientBrushData(reader);
			break;
		case EmfPlusBrushType.BrushTypeLinearGradient:
			brushData = LinearGradientBrushDataCodec.ReadLinearGradientBrushData(reader);
			break;
		default:
			throw new EmfException(StringDecoder.DecodeString(312939053) + emfPlusBrush.Type);
		}
		emfPlusBrush.BrushData = brushData;
		return emfPlusBrush;
	}

	public static void WriteBrush(EmfPlusBrush brush, BinaryWriter writer, ConfigHolder storage)
	{
		EmfPlusVersionCodec.WriteGraphicsVersion(brush.Version, writer);
		writer.Write((int)brush.Type);
		switch (brush.Type)
		{
		case EmfPlusBrushType.BrushTypeSolidColor:
			// BrushData must be the data class that matches Type; if it is not, the as cast passes
			// null to the writer.
			SolidBrushSerializer.WriteSolidBrush(brush.BrushData as EmfPlusSolidBrushData, writer);
			break;
		case EmfPlusBrushType.BrushTypeHatchFill:
			EmfPlusHatchBrushCodec.WriteHatchBrush(brush.BrushData as EmfPlusHatchBrushData, writer);
			break;
		case EmfPlusBrushType.BrushTypeTextureFill:
			// The texture and path-gradient writers also take storage; the others do not.
			EmfPlusTextureBrushIO.WriteTextureBrushData(brush.BrushData as EmfPlusTextureBrushData, writer, storage);
			break;
		case EmfPlusBrushType.BrushTypePathGradient:
			EmfPlusBrushDataSerializer.WritePathGradientBrushData(brush.BrushData as EmfPlusPathGradientBrushData, writer, storage);
			break;
		case EmfPlusBrushType.BrushTypeLinearGradient:
			LinearGradientBrushDataCodec.WriteLinearGradientBrushData(brush.BrushData as EmfPlusLinearGradientBrushData, writer);
			break;
		default:
			throw new EmfException(StringDecoder.DecodeString(312939053) + brush.Type);
		}
	}
}
