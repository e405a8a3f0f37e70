/*
 * Decides whether image bytes are already compressed. It detects the format, then runs a
 * structural check for that format: a marker scan for Jpeg, a chunk walk for Png, and JpegReader
 * for Jpeg2000. Any other format counts as not compressed. IsFormatCompressed answers the same
 * question from the format value alone. Each check reads a MemoryStream over the bytes and
 * disposes it when done.
 */
using System.IO;

internal sealed class FormatDetector2 : ImageRecompressor {
	public FormatDetector2(int threshold, ILogSink sink, LogCategory category) : base(threshold, sink, category) {
	}

	internal override bool IsAlreadyCompressed(byte[] data) {
		switch (ImageCodecHelper.DetectFormat(data)) {
			case ImageFormat3.Jpeg:
				return IsJpeg(data);

			case ImageFormat3.Png:
				return IsRiffContainer(data);

			case ImageFormat3.Jpeg2000:
				return IsCompressedPackage(data);

			default:
				return false;
		}
	}

	internal override bool IsFormatCompressed(ImageFormat3 format) {
		if (format == ImageFormat3.Jpeg || format == ImageFormat3.Png || format == ImageFormat3.Jpeg2000)
			return true;

		return false;
	}

	/// <summary>
	/// Skips the first 16-bit value, then walks marker segments. It returns true at a marker
	/// between FFE0 and FFE2, or at FFED or FFEE. The walk stops with false at the first marker
	/// between FFC0 and FFCF other than FFC4 and FFCC, which are JPEG's start-of-frame markers. It
	/// also returns false whenever fewer than 2 bytes remain.
	/// </summary>
	internal static bool IsJpeg(byte[] data) {
		MemoryStream memoryStream = new MemoryStream(data);
		try {
			EndianBinaryReader reader = new EndianBinaryReader(memoryStream);
			reader.ReadUInt16();
			if (memoryStream.Length - memoryStream.Position < 2)
				return false;

			var marker = reader.ReadUInt16();
			while ((marker & 0xFFF0) != 0xFFC0 || marker == 0xFFC4 || marker == 0xFFCC) {
				if (marker >= 0xFFE0 && marker <= 0xFFE2 || marker == 0xFFED || marker == 0xFFEE)
					return true;

				if (memoryStream.Length - memoryStream.Position < 2)
					return false;

				// The segment length counts its own two bytes, so the skip is length minus 2. A
				// length of 67, for example, skips 65 bytes to the next marker.
				var length = reader.ReadUInt16();
				memoryStream.Seek(length - 2, SeekOrigin.Current);
				if (memoryStream.Length - memoryStream.Position < 2)
					return false;

				marker = reader.ReadUInt16();
			}
		}
		finally {
			memoryStream.Dispose();
		}

		return false;
	}

	internal static bool IsRiffContainer(byte[] data) {
		MemoryStream memoryStream = new MemoryStream(data);
		try {
			EndianBinaryReader reader = new EndianBinaryReader(memoryStream);
			// Starts after the first 8 bytes. Each chunk is a 32-bit size, a 4-character type,
			// size bytes of data and 4 more bytes, which matches PNG's chunk layout. For example,
			// starting at offset 8, a chunk of size 13 leaves the stream at 16 after the header
			// and moves it to 33 after the skip.
			memoryStream.Position = 8L;
			var firstChunk = string.Empty;
			var lastChunk = string.Empty;
			var isFirst = true;

			// The loop runs while a full size-and-type header of 8 bytes still fits.
			while (memoryStream.Position <= memoryStream.Length - 8) {
				var size = reader.ReadUInt32();
				var text = new string(reader.ReadChars(4));
				if (isFirst) {
					firstChunk = text;
					isFirst = false;
				}

				lastChunk = text;
				// A chunk that would run past the end stops the walk. Its type still counts as the
				// last one seen.
				if (memoryStream.Position + size + 4 > memoryStream.Length)
					break;

				memoryStream.Seek(size + 4, SeekOrigin.Current);
			}

			// Returns true only when both the first and the last chunk types match their expected
			// strings.
			return firstChunk == StringTable2.Lookup(-2076917301) && lastChunk == StringTable2.Lookup(-2076917251);
		}
		finally {
			memoryStream.Dispose();
		}
	}

	internal static bool IsCompressedPackage(byte[] data) {
		JpegReader jpegReader = new JpegReader(data);
		return jpegReader.HasCompressedData();
	}
}
