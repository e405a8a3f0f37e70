/// <summary>
/// Converts pixels stored as 4 bytes into 2-byte 5-5-5 values, written low byte first. Each of the
/// first three bytes is scaled from 0..255 to 0..31 with rounding (128 becomes 16) and placed at
/// bits 0, 5 and 10. Input rows advance by DestStride.
/// </summary>
internal sealed class Rgb555Packer2 : PixelFormatConverter
{
	protected override void ConvertToRgb555(byte[] inputBuffer, int inputRowIndex, int inputColumnStartIndex, int width, int height, byte[] outputBuffer, int outputRowStartIndex, int outputStride)
	{
		for (int i = 0; i < height; i++)
		{
			int xx;
			int rr;
			int targetPointer = inputRowIndex + (DestStride * i);
			rr = i * outputStride + outputRowStartIndex;
			for (xx = 0; xx < width; xx++)
			{
				int p = xx * 4 + targetPointer;
				byte srcR = inputBuffer[p++];
				byte srcG = inputBuffer[p++];
				byte srcB = inputBuffer[p];

				int v = 0x1f & (int)(((srcR) / (double)(255.0 / 31)) + 0.5) |
							((0x1f & (int)(((srcG) / (double)(255.0 / 31)) + 0.5)) << 5) |
							((0x1f & (int)(((srcB) / (double)(255.0 / 31)) + 0.5)) << 10);

				outputBuffer[rr++] = (byte)v;
				outputBuffer[rr++] = (byte)((v & 0xff00) >> 8);
			}
		}
	}
}
