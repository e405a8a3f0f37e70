/*
 * Converts an EmfFormat to and from four 32-bit integers in the order Signature, Version,
 * SizeData, OffData. BinaryReader and BinaryWriter use little-endian order, and any integer is
 * accepted as the signature.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;

internal sealed class EmfFormatSerializer
{
public EmfFormatSerializer()
	{
	}

public static EmfFormat ReadFormat(BinaryReader reader)
	{
		EmfFormat result = new EmfFormat();
		result.Signature = (EmfFormatSignature)reader.ReadInt32();
		result.Version = reader.ReadInt32();
		result.SizeData = reader.ReadInt32();
		result.OffData = reader.ReadInt32();
		return result;
	}

public static void WriteFormat(BinaryWriter writer, EmfFormat format)
	{
		writer.Write((int)format.Signature);
		writer.Write(format.Version);
		writer.Write(format.SizeData);
		writer.Write(format.OffData);
	}
}
