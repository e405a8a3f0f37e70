/*
 * Reads and writes EMF+ blend factors as an int32 count, followed by that many float positions and
 * then that many float factors.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusBlendFactorsSerializer
{
	public static EmfPlusBlendFactors ReadBlendFactors(BinaryReader reader)
	{
		EmfPlusBlendFactors emfPlusBlendFactors = new EmfPlusBlendFactors();
		int count = reader.ReadInt32();
		if (count < 0)
		{
			throw new InvalidDataException();
		}
		Stream baseStream = reader.BaseStream;
		// On seekable streams a count of 3 needs 24 bytes; the long arithmetic keeps large counts
		// from overflowing before the check.
		if (baseStream.CanSeek && (long)count * 2L * sizeof(float) > baseStream.Length - baseStream.Position)
		{
			throw new EndOfStreamException();
		}
		emfPlusBlendFactors.BlendPositions = AlignmentHelper.ReadFloats(count, reader);
		emfPlusBlendFactors.BlendFactors = AlignmentHelper.ReadFloats(count, reader);
		return emfPlusBlendFactors;
	}

	public static void WriteBlendFactors(EmfPlusBlendFactors factors, BinaryWriter writer)
	{
		// Only one count is written, so BlendFactors must have the same length as BlendPositions.
		writer.Write(factors.BlendPositions.Length);
		AlignmentHelper.WriteFloats(factors.BlendPositions, writer);
		AlignmentHelper.WriteFloats(factors.BlendFactors, writer);
	}
}
