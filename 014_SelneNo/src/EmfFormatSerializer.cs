/*
 * Reads and writes the same four little-endian 32-bit integers in a fixed order: Signature,
 * Version, SizeData, OffData. WriteHeader mirrors ReadHeader, so a round trip uses exactly 16
 * bytes.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfFormatSerializer
{
	public static EmfFormat ReadHeader(BinaryReader reader)
	{
		EmfFormat emfFormat = new EmfFormat();
		// The signature is cast without any check, so every 32-bit value is accepted.
		emfFormat.Signature = (EmfFormatSignature)reader.ReadInt32();
		emfFormat.Version = reader.ReadInt32();
		emfFormat.SizeData = reader.ReadInt32();
		emfFormat.OffData = reader.ReadInt32();
		return emfFormat;
	}

	public static void WriteHeader(BinaryWriter writer, EmfFormat emfFormat)
	{
		writer.Write((int)emfFormat.Signature);
		writer.Write(emfFormat.Version);
		writer.Write(emfFormat.SizeData);
		writer.Write(emfFormat.OffData);
	}
}
