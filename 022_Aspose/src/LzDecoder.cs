/*
 * Decompresses a bit stream of Huffman-coded LZ77 symbols, optionally followed by a byte-level
 * run-length stage. Decompress reads the header in stream order (RLE flag, two Huffman decoders
 * built with 8, a 24-bit output length, then the symbol decoder), and Decode fills a window that
 * starts with 7168 preset bytes, so back-references can reach before the first output byte.
 * Decoders, length and RLE state live in fields and are replaced on each call.
 */
using System.IO;

/// <summary>
/// LZ77 decoder
/// </summary>
internal sealed class LzDecoder {
	private int outputLength;

	private HuffmanDecoder offsetDecoder;
	private HuffmanDecoder lengthDecoder;
	private HuffmanDecoder symbolDecoder;

	private LzwCodeLayout codeLayout;

	private LzDecoder.DecoderState state;

	public LzDecoder() {
	}

	public byte[] Decompress(
		byte[] data
	) {
		BitReader3 reader = new BitReader3(data);
		bool runLengthEncoded = reader.ReadBit();
		// The RLE state is reset on each call; Initial makes the first output byte the escape
		// byte.
		state.EscapeByte = 0;
		state.RepeatCount = 0;
		state.Mode = LzDecoder.DecoderState.Initial;
		offsetDecoder = new HuffmanDecoder(reader, 8);
		lengthDecoder = new HuffmanDecoder(reader, 8);
		outputLength = reader.ReadBits(24);
		codeLayout = new LzwCodeLayout(outputLength);
		symbolDecoder = new HuffmanDecoder(reader, codeLayout.fourthSpecialCode);
		return Decode(runLengthEncoded);
	}

	private byte[] Decode(
		bool runLengthEncoded
	) {
		byte[] window = CreateWindow(outputLength + 7168);
		MemoryStream output = new MemoryStream(outputLength);
		byte[] result;
		try {
			int position = 7168;
			// The loop stops once exactly outputLength bytes follow the preset area; with RLE the
			// returned array can be longer.
			while (position < window.Length) {
				short symbol = symbolDecoder.DecodeSymbol();
				byte current;
				int offsetDigits;
				if (symbol < 256) {
					current = (byte)symbol;
				}
				else if (symbol == codeLayout.firstSpecialCode) {
					int source = position - 2;
					current = window[source];
				}
				else if (symbol == codeLayout.secondSpecialCode) {
					int source = position - 4;
					current = window[source];
				}
				else if (symbol == codeLayout.thirdSpecialCode) {
					int source = position - 6;
					current = window[source];
				}
				else {
					// Copy sequence
					//read count and offset
					int count = ReadLength(symbol, out offsetDigits);		// count
					int offset = ReadOffset(offsetDigits);			// offset
					if (offset >= 512) { ++count; }
					// Example: symbol 267 gives chunk 11, so two offset digits and length 3+2 = 5;
					// digits 1 and 2 give offset (1<<3|2)+1 = 11, and the copy starts 15 back. A
					// start before the window or a run past its end throws InvalidDataException.
					int start = position - offset - count + 1;
					if (start < 0 || count > window.Length - position) {
						throw new InvalidDataException();
					}
					// Byte-by-byte copying lets a run overlap the bytes it writes, repeating a
					// short pattern.
					for (int i = 0; i < count; i++) {
						int source = start + i;
						current = window[source];
						window[position++] = current;
						if (runLengthEncoded) {
							WriteRunLength(ref state, current, output);
						}
						else {
							output.WriteByte(current);
						}
					}
					continue;
				}
				window[position++] = current;
				if (runLengthEncoded) {
					WriteRunLength(ref state, current, output);
				} else {
					output.WriteByte(current);
				}
			}
			output.Close();
			result = output.ToArray();
		}
		finally {
			output.Dispose();
		}
		return result;
	}

	private static void WriteRunLength(
		ref LzDecoder.DecoderState decoderState,
		byte current,
		MemoryStream output
	) {
		// State machine: Initial takes the byte as escape byte; Normal writes bytes until the
		// escape byte; Marker reads a count, 0 meaning a literal escape byte; Repeat writes the
		// next byte count times. With escape byte 0x90, the bytes 0x90 0x03 0x41 output three 0x41
		// bytes.
		if (decoderState.Mode == LzDecoder.DecoderState.Normal) {
			if (current == decoderState.EscapeByte) {
				decoderState.Mode = LzDecoder.DecoderState.Marker;
			}
			else {
				output.WriteByte(current);
			}
			return;
		}
		if (decoderState.Mode == LzDecoder.DecoderState.Marker) {
			if ((decoderState.RepeatCount = current) == 0) {
				output.WriteByte(decoderState.EscapeByte);
				decoderState.Mode = LzDecoder.DecoderState.Normal;
			}
			else {
				decoderState.Mode = LzDecoder.DecoderState.Repeat;
			}
			return;
		}
		if (decoderState.Mode == LzDecoder.DecoderState.Repeat) {
			for (int i = decoderState.RepeatCount; i > 0; i--) {
				output.WriteByte(current);
			}
			decoderState.Mode = LzDecoder.DecoderState.Normal;
			return;
		}
		decoderState.EscapeByte = current;
		decoderState.Mode = LzDecoder.DecoderState.Normal;
	}

	private static byte[] CreateWindow(
		int length
	) {
		int index;
		byte[] window = new byte[length];
		index = 0;
		// Preset dictionary: 32x96 (high, low) byte pairs fill 6144 bytes, then each value 0..255
		// four times fills the remaining 1024, ending exactly at 7168.
		for (int high = 0; high < 32; high++) {
			for (int low = 0; low < 96; low++) {
				window[index++] = (byte)high;
				window[index++] = (byte)low;
			}
		}
		for (int fill = 0; index < 7168 && fill < 256; fill++) {
			window[index++] = (byte)fill;
			window[index++] = (byte)fill;
			window[index++] = (byte)fill;
			window[index++] = (byte)fill;
		}
		return window;
	}

	private int ReadOffset(
		int digits
	) {
		int offset = 0;
		// Each digit adds three bits, most significant first; the result is one more than their
		// value, so zero digits give offset 1.
		for (int remaining = digits; remaining > 0; remaining--) {
			int digit = offsetDecoder.DecodeSymbol();
			offset <<= 3;
			offset |= digit;
		}
		offset++;
		return offset;
	}

	private int ReadLength(
		short symbol,
		out int offsetDigits
	) {
		offsetDigits = 0;
		// Each chunk adds two bits and bit value 4 means another chunk follows from lengthDecoder.
		// The first chunk comes from the symbol itself, whose value above 256 divided by 8 gives
		// the offset digit count minus one.
		int continueFlag = 4;
		bool useSymbol = symbol >= 0;
		int length = 0;
		bool done;
		do {
			int chunk;
			if (useSymbol) {
				chunk = symbol - 256;
				useSymbol = false;
				offsetDigits = chunk / 8 + 1;
				chunk %= 8;
			} else {
				chunk = lengthDecoder.DecodeSymbol();
			}
			done = (chunk & continueFlag) == 0;
			chunk &= ~continueFlag;
			length <<= 2;
			length |= chunk;
		}
		while (!done);
		// The shortest copy is therefore 2 bytes.
		length += 2;
		return length;
	}

	private struct DecoderState {
		public byte EscapeByte;
		public byte RepeatCount;
		public byte Mode;
		public static byte Initial = 100;
		public static byte Normal;
		public static byte Marker = 1;
		public static byte Repeat = 2;
	}
}
