/*
 * Expands packed 1-bit samples into ARGB ints, most significant bit first, through a table built
 * once for every byte value; a set bit maps to black and a clear bit to white.
 */
using System;

[StringValue]
internal sealed class BitUnpacker : IPixelWriter {
	private static readonly int[][] bitLookup;

	static BitUnpacker() {
		int[] array = new int[2] { ColorUtilities.GetWhiteArgb(), ColorUtilities.GetBlackArgb() };
		int[][] array2 = new int[256][];
		bitLookup = array2;
		for (int i = 0; i < bitLookup.Length; i++) {
			bitLookup[i] = new int[8];
			for (int j = 0; j < 8; j++) {
				int num = (i >> 7 - j) & 1;
				bitLookup[i][j] = array[num];
			}
		}
	}

	public void CopyPixels(int colorChannels, int[] samplesBuffer, int offset, int samplesBufferLength, byte[] sampleBits, int sampleBitsOffset, int startBitNumber) {
		while (samplesBufferLength > 0) {
			// num is the exclusive end bit in the current byte; e.g. start bit 5 with 10 pixels
			// left gives 8, so three pixels come from this byte.
			int num = Math.Min(8 - startBitNumber, samplesBufferLength) + startBitNumber;
			int[] array = bitLookup[sampleBits[sampleBitsOffset]];
			int i;
			for (i = startBitNumber; i < num; i++) {
				samplesBuffer[offset++] = array[i];
			}
			int num2 = num - startBitNumber;
			startBitNumber = 0;
			samplesBufferLength -= num2;
			if (num % 8 == 0) {
				sampleBitsOffset++;
			}
		}
	}
}
