/*
 * Reduces little-endian 16-bit gray samples to one byte by shifting right. The result is written
 * at three channel offsets, and 255 at an alpha offset when hasAlpha is set, stepping pixelStride
 * bytes per pixel. OnConfigured sets the layout from SourceFormat and derives the shift, so it
 * must run before ConvertRow.
 */
using System.Runtime.CompilerServices;
using SelneNo.FileFormats.Dicom;
using SelneNo.FileFormats.Dicom.Objects;

namespace SelneNo;

internal sealed partial class ShiftedGray16ToRgbConverter : PixelLayoutBase
{
	protected override void ConvertRow(byte[] source, int sourceOffset, int position, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int destinationIndex = default(int);
		for (int row = 0; row < height; row++)
		{
			int rowStart = sourceOffset + TargetStride * row;
			int rowDestination = row * destinationStride + destinationOffset;
			destinationIndex = rowDestination;
			int sourceIndex = rowStart;
			for (int column = 0; column < width; column++)
			{
				byte value = (byte)((source[sourceIndex++] | (source[sourceIndex++] << 8)) >> shift);
				destination[destinationIndex + channel1Offset] = value;
				destination[destinationIndex + channel2Offset] = value;
				destination[destinationIndex + channel3Offset] = value;
				if (hasAlpha)
				{
					destination[destinationIndex + alphaOffset] = byte.MaxValue;
				}
				destinationIndex += pixelStride;
			}
		}
	}

	protected override void OnConfigured()
	{
		base.OnConfigured();
		SetPixelFormat(SourceFormat);
		// With 16 bits per pixel the shift is 8, which keeps the high byte; with 12 bits it is 8 -
		// 4 = 4.
		shift = 8 - TargetFormat.BitsPerPixel % 8;
	}
}
