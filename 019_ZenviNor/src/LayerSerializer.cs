/*
 * Reads and writes an ImageScanState in a fixed order: four 32-bit integers (scan index, header
 * flags, MCU count, restart interval), an Int16 array, a PointF array, and a transform only when
 * the MCU count is 1. Read sizes the arrays from the restart interval and checks that the stream
 * can hold them before allocating.
 */
using System.IO;

internal sealed class LayerSerializer : HeaderCodec
{
	public override bool Read(ref CadEntityFlags flags, BinaryReader reader, DecoderTables3 tables)
	{
		ImageScanState scanState = new ImageScanState(flags);
		int scanIndex = reader.ReadInt32();
		scanState.SetScanIndex(scanIndex);
		LayerFlags scanHeader = (LayerFlags)reader.ReadInt32();
		scanState.SetScanHeader(scanHeader);
		int mcuCount = reader.ReadInt32();
		scanState.SetMcuCount(mcuCount);
		int restartInterval = reader.ReadInt32();
		scanState.SetRestartInterval(restartInterval);
		EnsureAvailable(reader, scanState.GetRestartInterval(), 2);
		scanState.SetCoefficients(BinaryHelpers.ReadInt16Array(scanState.GetRestartInterval(), reader));
		// With the SinglePoint flag set, one point is read; otherwise as many points as the
		// restart interval.
		int pointCount = 1;
		if ((scanState.GetScanHeader() & LayerFlags.SinglePoint) != LayerFlags.SinglePoint)
		{
			pointCount = scanState.GetRestartInterval();
		}
		EnsureAvailable(reader, pointCount, 8);
		scanState.SetPoints(PointFIO.ReadPointFArray(pointCount, reader));
		if (scanState.GetMcuCount() == 1)
		{
			var colorMode = TransformSerializer2.ReadTransform(reader);
			scanState.SetColorMode(colorMode);
		}
		flags = scanState;
		return true;
	}

	private static void EnsureAvailable(BinaryReader reader, int count, int elementSize)
	{
		// Negative counts are rejected outright. On a seekable stream, the remaining bytes must
		// cover count times element size; this is computed in long, so a count near int.MaxValue
		// times 8 cannot overflow. Unseekable streams skip the size check.
		if (count < 0)
		{
			throw new InvalidDataException();
		}
		Stream stream = reader.BaseStream;
		if (stream.CanSeek && (long)count * elementSize > stream.Length - stream.Position)
		{
			throw new EndOfStreamException();
		}
	}

	public override void Write(CadEntityFlags flags, BinaryWriter writer, ResourceHolder7 resources)
	{
		// Any flags object that is not an ImageScanState becomes null here, and the next call
		// throws.
		ImageScanState scanState = flags as ImageScanState;
		int scanIndex = scanState.GetScanIndex();
		writer.Write(scanIndex);
		int scanHeader = (int)scanState.GetScanHeader();
		writer.Write(scanHeader);
		int mcuCount = scanState.GetMcuCount();
		writer.Write(mcuCount);
		int restartInterval = scanState.GetRestartInterval();
		writer.Write(restartInterval);
		BinaryHelpers.WriteInt16Array(scanState.GetCoefficients(), writer);
		PointFIO.WritePointFArray(scanState.GetPoints(), writer);
		if (scanState.GetMcuCount() == 1)
		{
			var colorMode = scanState.GetColorMode();
			TransformSerializer2.WriteTransform(colorMode, writer);
		}
	}
}
