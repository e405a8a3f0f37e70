/*
 * Reconstructs RGB pixels from horizontally differenced 16-bit channel samples, keeping one
 * running sum per channel across a row. BeginRow zeroes the sums. EmitRun adds each pixel's deltas
 * and writes one opaque packed ARGB int per pixel into the destination array. EmitRowBytes adds
 * the deltas without writing output, so the sums stay in step for later pixels. Both copy the sums
 * into locals and store them back at the end, so consecutive calls within a row continue one
 * sequence.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;

internal sealed class DeltaRgbDecoder : PackedBitReader
{
	private readonly int perPixelBytes;
	private readonly bool isLittleEndian;
	private int totalRedPastValue;
	private int totalGreenPastValue;
	private int totalBluePastValue; 
	
	public DeltaRgbDecoder(int bitPerSample, int channels, int pixelsPerRow, Rectangle tileBounds, TiffByteOrder byteOrder)
	:base(bitPerSample, channels, pixelsPerRow, tileBounds)
	{
		// Byte step between pixels; each pixel itself reads six bytes starting at flippedIndex.
		perPixelBytes = bitPerSample / 8;
		isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
	}
	
	protected override void EmitRun(object dest, ref int pointer, IList<byte> flippedTile, int flippedIndex, int start,
									int count)
	{
		int redPastValue = totalRedPastValue;
		int greenPastValue = totalGreenPastValue;
		int bluePastValue = totalBluePastValue;
		int[] destArray = (int[])dest;
		int perPixelBytesDepthComponent = perPixelBytes;
		bool isLittleEndianDepthComponent = isLittleEndian;
		const float reduceFactor = 0.0038910506f;
		
		for (int x = 0; x < count; x++)
		{
			int addRedValue;
			int addGreenValue;
			int addBlueValue;
			if (isLittleEndianDepthComponent)
			{
				// Each channel is two bytes, low byte first here and high byte first in the else
				// branch.
				addRedValue = flippedTile[flippedIndex + 1] << 8 | flippedTile[flippedIndex];
				addGreenValue = flippedTile[flippedIndex + 3] << 8 | flippedTile[flippedIndex + 2];
				addBlueValue = flippedTile[flippedIndex + 5] << 8 | flippedTile[flippedIndex + 4];
			}
			else
			{
				addRedValue = flippedTile[flippedIndex] << 8 | flippedTile[flippedIndex + 1];
				addGreenValue = flippedTile[flippedIndex + 2] << 8 | flippedTile[flippedIndex + 3];
				addBlueValue = flippedTile[flippedIndex + 4] << 8 | flippedTile[flippedIndex + 5];
			}
			
			// Sums wrap modulo 65536: 65000 plus a delta of 1000 gives 464.
			redPastValue = (redPastValue + addRedValue) & 0xFFFF;
			greenPastValue = (greenPastValue + addGreenValue) & 0xFFFF;
			bluePastValue = (bluePastValue + addBlueValue) & 0xFFFF;
			// Scales 0..65535 to 0..255 with rounding: 65535 gives about 255.5, truncated to 255;
			// the checks below cap any result above 255.
			int redComponent = (int)(redPastValue * reduceFactor + 0.5f);
			int greenComponent = (int)(greenPastValue * reduceFactor + 0.5f);
			int blueComponent = (int)(bluePastValue * reduceFactor + 0.5f);
			
			if (redComponent > 0xFF)
			{
				redComponent = 0xFF;
			}

			if (greenComponent > 0xFF)
			{
				greenComponent = 0xFF;
			}

			if (blueComponent > 0xFF)
			{
				blueComponent = 0xFF;
			}
			
			// Setting the top byte makes alpha 255, with red, green and blue in the next three
			// bytes.
			int value =-16777216 | redComponent << 16 | greenComponent << 8 | blueComponent;
			destArray[pointer++] = value;

			flippedIndex += perPixelBytesDepthComponent;
		}
		
		totalRedPastValue = redPastValue;
		totalGreenPastValue = greenPastValue;
		totalBluePastValue = bluePastValue;
	}
	
	protected override void EmitRowBytes(IList<byte> flippedTile, int flippedIndex, int start, int count)
	{
		int redPastValue = totalRedPastValue;
		int greenPastValue = totalGreenPastValue;
		int bluePastValue = totalBluePastValue;
		bool isLittleEndianDepthComponent = isLittleEndian;
		
		for (int x = 0; x < count; x++)
		{
			int addRedValue;
			int addGreenValue;
			int addBlueValue;
			if (isLittleEndianDepthComponent)
			{
				addRedValue = flippedTile[flippedIndex + 1] << 8 | flippedTile[flippedIndex];
				addGreenValue = flippedTile[flippedIndex + 3] << 8 | flippedTile[flippedIndex + 2];
				addBlueValue = flippedTile[flippedIndex + 5] << 8 | flippedTile[flippedIndex + 4];
			}
			else
			{
				addRedValue = flippedTile[flippedIndex] << 8 | flippedTile[flippedIndex + 1];
				addGreenValue = flippedTile[flippedIndex + 2] << 8 | flippedTile[flippedIndex + 3];
				addBlueValue = flippedTile[flippedIndex + 4] << 8 | flippedTile[flippedIndex + 5];
			}
			
			redPastValue = (redPastValue + addRedValue) & 0xFFFF;
			greenPastValue = (greenPastValue + addGreenValue) & 0xFFFF;
			bluePastValue = (bluePastValue + addBlueValue) & 0xFFFF;
			
			flippedIndex += perPixelBytes;
		}
		totalRedPastValue = redPastValue;
		totalGreenPastValue = greenPastValue;
		totalBluePastValue = bluePastValue;
	}
	
	protected override void BeginRow()
	{
		// Zeroing here makes the first delta of each row its own absolute value.
		totalRedPastValue = 0;
		totalGreenPastValue = 0;
		totalBluePastValue = 0;
	}
}
