/*
 * Reads an offset table and then the block of bytes it describes, keeping those bytes for
 * GetPayload. All reading happens in the constructor.
 */
using System;
using System.IO;

internal sealed class CodeTableReader
{
	private const int ReadChunkSize = 81920;

	private readonly int[] _stripOffsets;
	private readonly byte[] _stripBuffer;
	private readonly int _numberOfStrip;
	private readonly BinaryReaderAdapter _reader;
	private readonly short _photometric;

	internal CodeTableReader(BinaryReaderAdapter r)
	{
		_reader = r;
		_numberOfStrip = _reader.ReadUInt16();
		_photometric = _reader.PeekInt16();
		// Asks for count+1 values so that the last entry, minus one, gives the data length; e.g.
		// count 3 with entry [3] = 101 reads 100 bytes.
		_stripOffsets = _reader.ReadPackedValues(_photometric, _numberOfStrip + 1);
		if (_stripOffsets == null || _stripOffsets.Length <= _numberOfStrip)
		{
			throw new InvalidDataException("Offset table is shorter than its declared count.");
		}

		int length = _stripOffsets[_numberOfStrip] - 1;
		if (length < 0)
		{
			throw new InvalidDataException("Offset table declares a negative data length.");
		}

		var source = _reader.GetReader();
		using (MemoryStream collected = new MemoryStream())
		{
			int remaining = length;
			while (remaining > 0)
			{
				int requested = Math.Min(remaining, ReadChunkSize);
				byte[] chunk = source.ReadBytes(requested);
				collected.Write(chunk, 0, chunk.Length);
				remaining -= chunk.Length;
				// A short read means the source ran out, so the payload can end up shorter than
				// the declared length.
				if (chunk.Length < requested)
				{
					break;
				}
			}
			_stripBuffer = collected.ToArray();
		}
	}

	internal byte[] GetPayload()
	{
		return _stripBuffer;
	}
}
