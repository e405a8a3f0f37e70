/*
 * Reads and writes the optional parts of a custom line cap, choosing which parts are present from
 * bits of the data flags.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using System.IO;

internal static class EmfPlusCustomLineCapSerializer2
{
	public static EmfPlusCustomLineCapOptionalData ReadOptionalData(EmfPlusCustomLineCapDataFlags flags, BinaryReader reader)
	{
		EmfPlusCustomLineCapOptionalData emfPlusCustomLineCapOptionalData = new EmfPlusCustomLineCapOptionalData();
		// Bit 1 selects fill data and bit 2 an outline path; when both are set, fill data comes
		// first, and a part whose bit is clear keeps its default.
		if (((int)flags & 1) > 0)
		{
			emfPlusCustomLineCapOptionalData.FillData = FillDataSerializer.ReadFillData(reader);
		}
		if (((int)flags & 2) > 0)
		{
			emfPlusCustomLineCapOptionalData.OutlineData = EmfPlusLinePathSerializer.ReadLinePath(reader);
		}
		return emfPlusCustomLineCapOptionalData;
	}

	public static void WriteOptionalData(EmfPlusCustomLineCapOptionalData data, EmfPlusCustomLineCapDataFlags flags, BinaryWriter writer)
	{
		if (((int)flags & 1) > 0)
		{
			FillDataSerializer.WriteFillData(data.FillData, writer);
		}
		if (((int)flags & 2) > 0)
		{
			EmfPlusLinePathSerializer.WriteLinePath(data.OutlineData, writer);
		}
	}
}
