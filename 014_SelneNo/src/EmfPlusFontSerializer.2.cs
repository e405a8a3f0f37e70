/*
 * Reads and writes an EmfPlusFont as graphics version, em size, unit, style flags, a reserved
 * 32-bit word, the name length and the name, and both methods keep this order.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusFontSerializer
{
	public static EmfPlusFont ReadFont(BinaryReader reader)
	{
		EmfPlusFont emfPlusFont = new EmfPlusFont();
		emfPlusFont.Version = EmfPlusGraphicsVersionSerializer.ReadGraphicsVersion(reader);
		emfPlusFont.EmSize = reader.ReadSingle();
		emfPlusFont.SizeUnit = (EmfPlusUnitType)reader.ReadInt32();
		emfPlusFont.FontStyleFlags = (EmfPlusFontStyleFlags)reader.ReadInt32();
		// The reserved word's value is discarded here, and WriteFont always writes 0 in its place.
		reader.ReadInt32();
		int length = reader.ReadInt32();
		emfPlusFont.FamilyName = BinaryHelpers.ReadUnicodeString(length, reader);
		return emfPlusFont;
	}

	public static void WriteFont(EmfPlusFont font, BinaryWriter writer)
	{
		EmfPlusGraphicsVersionSerializer.WriteGraphicsVersion(font.Version, writer);
		writer.Write(font.EmSize);
		writer.Write((int)font.SizeUnit);
		writer.Write((int)font.FontStyleFlags);
		writer.Write(0);
		byte[] array = BinaryHelpers.GetUnicodeBytes(font.FamilyName);
		// The length field counts two-byte units, so it is the byte length halved: a 10-byte name
		// array is written as 5.
		writer.Write(array.Length / 2);
		writer.Write(array, 0, array.Length);
	}
}
