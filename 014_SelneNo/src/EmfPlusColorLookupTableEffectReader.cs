/*
 * Reads four 256-byte lookup tables in the order blue, green, red, alpha. BinaryReader.ReadBytes
 * returns a shorter array when the stream ends early.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal sealed class EmfPlusColorLookupTableEffectReader {
	public EmfPlusColorLookupTableEffectReader() {
	}

	public static EmfPlusColorLookupTableEffect ReadColorLookupTableEffect(BinaryReader reader) {
		return new EmfPlusColorLookupTableEffect() {
			BlueLookupTable = reader.ReadBytes(256),
			GreenLookupTable = reader.ReadBytes(256),
			RedLookupTable = reader.ReadBytes(256),
			AlphaLookupTable = reader.ReadBytes(256)
		};
	}
}
