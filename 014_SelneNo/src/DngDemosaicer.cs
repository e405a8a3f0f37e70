/*
 * Fills in the missing color channels of an image in which each pixel holds only the channel that
 * GetColor or GetFilterColor assigns to it. Demosaic first averages neighbors into the outer
 * five-pixel ring. It then walks the interior in tiles, and for each tile InterpolateGreen and
 * InterpolateBlockPair write two directional candidates into one shared byte buffer.
 * ComputeDirectionalWeights scores those candidates, and InterpolateByEdgeWeights writes the
 * chosen or averaged result back into the image. RebuildMosaicLayout separately expands a
 * half-size image to full size and, for three-color images, copies channel 3 into channel 1.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Dng.Decoder;
using SelneNo.Multithreading;

internal sealed partial class DngDemosaicer
{
	public DngDemosaicer()
	{
	}

	/// <summary>
	/// Runs the whole pipeline on raw's image in place; here context and options are only passed
	/// through to the helpers.
	/// </summary>
	internal static unsafe void Demosaic(ref LoaderContext context, ref RawData raw, ref DngDecoderOptions options)
	{
		int top, left, rgbOffset, labOffset, homogeneityOffset;
		IInterruptMonitor monitor;
		sbyte[] firstBuffer = null;
		sbyte[] secondBuffer = null;

		ConvertToCieLab(ref firstBuffer, ref secondBuffer, 0, 0, ref context, ref raw, ref options);
		// Border 5 matches the tile stages: InterpolateByEdgeWeights writes only rows and columns
		// from 5 up to size minus 6 (tiles start at 2, plus its margin of 3), so this fills
		// exactly the ring those stages never write.
		AverageNeighborColors(5, ref context, ref raw, ref options);
		// One scratch buffer is reused for every tile and split by the three offsets into an RGB
		// region, a Lab region and a homogeneity region; each holds two direction planes, with 6
		// bytes (three 16-bit values) per RGB or Lab entry and 2 bytes (one per direction) per
		// homogeneity entry.
		sbyte[] buffer = new sbyte[6815744];
		rgbOffset = 0;
		labOffset = 3145728;
		homogeneityOffset = 0x600000;

		monitor = InterruptMonitor.ThreadLocalInstance;
		// Each stage clips its range to the image size minus a margin, so the last tile in a row
		// or column may be partial.
		for (top = 2; top < raw.GetSizes().GetHeight() - 5; top += 506)
		{
			for (left = 2; left < raw.GetSizes().GetWidth() - 5; left += 506)
			{
				// Interruption is polled once per tile, before any of its stages run, so a stop
				// request leaves earlier tiles already written into the image.
				if (monitor != null && monitor.IsInterrupted)
				{
					throw new OperationInterruptedException(StringTable.GetString(1523010674));
				}
				// Stage order matters: InterpolateBlockPair reads the value at byte 2 of each RGB
				// entry, ComputeDirectionalWeights reads the Lab values it produces, and
				// InterpolateByEdgeWeights reads both the RGB planes and the homogeneity counts.
				InterpolateGreen(top, left, rgbOffset, ref context, ref raw, ref options, ref buffer);
				InterpolateBlockPair(top, left, rgbOffset, labOffset, ref context, ref raw, ref options, ref buffer);
				ComputeDirectionalWeights(top, left, labOffset, homogeneityOffset, ref context, ref raw, ref options, ref buffer);
				InterpolateByEdgeWeights(top, left, rgbOffset, homogeneityOffset, ref context, ref raw, ref options, ref buffer);
			}
		}
	}

	/// <summary>
	/// Sets every channel other than the pixel's own to the mean of that channel over the in-image
	/// 3x3 neighbourhood; channels with no nearby sample keep their value. For interior rows the
	/// column loop jumps from border to width minus border, so with border 5 and width 100 columns
	/// 5 to 94 are skipped.
	/// </summary>
	internal static void AverageNeighborColors(int border, ref LoaderContext context, ref RawData raw, ref DngDecoderOptions options)
	{
		uint row, col, color;
		// Slots 0 to 3 accumulate per-channel sums and slots 4 to 7 the matching sample counts, so
		// channel indices from GetColor must be below 4.
		uint[] sums = new uint[8];
		for (row = 0u; row < raw.GetSizes().GetHeight(); row++)
		{
			for (col = 0u; col < raw.GetSizes().GetWidth(); col++)
			{
				if ((long)col == border && (long)row >= border && (long)row < raw.GetSizes().GetHeight() - border)
				{
					col = (uint)(raw.GetSizes().GetWidth() - border);
				}

				uint y, x, pixelColor;
				for (int i = 0; i < sums.Length; i++)
				{
					sums[i] = 0u;
				}
				// At row or column 0 the start value wraps to the largest uint, which the bounds
				// test rejects; because the loop tests with != the wrapped value still steps on
				// through 0 and 1.
				for (y = (uint)row - 1u; y != row + 2; y++)
				{
					for (x = (uint)col - 1u; x != col + 2; x++)
					{
						if (y < raw.GetSizes().GetHeight() && x < raw.GetSizes().GetWidth())
						{
							pixelColor = (uint)ReaderHelper.GetColor((int)y, (int)x, ref context, ref raw, ref options);
							sums[(int)pixelColor] += raw.GetImage()[(int)y * raw.GetSizes().GetWidth() + (int)x, (int)pixelColor];
							sums[(int)pixelColor + 4]++;
						}
					}
				}

				pixelColor = (uint)ReaderHelper.GetColor((int)row, (int)col, ref context, ref raw, ref options);
				for (color = 0u; (long)color < raw.ImageDataParameters.ColorsCount; color++)
				{
					// The count test keeps the division from hitting zero, and the pixel's own
					// channel stays as read from the mosaic.
					if (color != pixelColor && sums[(int)color + 4] > 0u)
					{
						raw.GetImage()[(int)row * raw.GetSizes().GetWidth() + (int)col, (int)color] = (ushort)(sums[(int)color] / sums[(int)color + 4]);
					}
				}
			}
		}
	}

	internal static void RebuildMosaicLayout(ref LoaderContext context, ref RawData raw, ref DngDecoderOptions options)
	{
		int row, col, width;
		ushort[,] image = raw.GetImage();
		width = raw.GetSizes().GetWidth();
		int height = raw.GetSizes().GetHeight();
		ushort[,] expanded;
		int index;
		int sourceRow;
		int color;
		// Each source pixel covers a 2x2 block at index (row/2) times the half width rounded up,
		// plus col/2; for width 5, pixel (3,4) reads source 1*3+2 = 5. Only the pixel's own
		// channel is copied and the other three stay zero.
		if (context.GetInfo().GetShrink() > 0)
		{
			expanded = new ushort[width * height, 4];
			index = 0;
			for (row = 0; row < height; row++)
			{
				sourceRow = (row >> 1) * ((width + 1) >> 1);

				for (col = 0; col < width; col++)
				{
					color = ReaderHelper.GetColor(row, col, ref context, ref raw, ref options);
					expanded[index, color] = image[sourceRow + (col >> 1), color];
					index++;
				}
			}
			raw.SetImage(expanded);
			image = expanded;
			// Clearing shrink keeps a second call from expanding the image again.
			context.GetInfo().SetShrink(0);
		}
		if (raw.ImageDataParameters.Filters > 1000u && raw.ImageDataParameters.ColorsCount == 3)
		{
			context.GetInfo().SetMixGreen(0u);
			// Rows and columns both advance by 2 from starts taken from the filter pattern, so one
			// pixel of each 2x2 cell is changed.
			for (row = ReaderHelper.GetFilterColor(1, 0, raw) >> 1; row < height; row += 2)
			{
				int rowStart = row * width;
				for (col = ReaderHelper.GetFilterColor(row, 1, raw) & 1; col < width; col += 2)
				{
					int pixel = rowStart + col;
					image[pixel, 1] = image[pixel, 3];
				}
			}
			ImageParameters parameters = raw.ImageDataParameters;
			// Clears from Filters each bit that lies one place above a Filters bit selected by the
			// mask.
			parameters.SetFilters(parameters.Filters & ~((raw.ImageDataParameters.Filters & 1431655765u) << 1));
		}
	}

	/// <summary>
	/// Runs InterpolateChromaChannels once per direction; each direction's RGB and Lab planes start
	/// TileSize*TileSize*6 bytes after the previous one.
	/// </summary>
	internal static unsafe void InterpolateBlockPair(int top, int left, int rgbOffset, int labOffset, ref LoaderContext context, ref RawData raw, ref DngDecoderOptions options, ref sbyte[] buffer)
	{
		int direction;
		for (direction = 0; direction < 2; direction++)
		{
			InterpolateChromaChannels(top, left, rgbOffset + CameraData.TileSize * CameraData.TileSize * 3 * 2 * direction, labOffset + CameraData.TileSize * CameraData.TileSize * 3 * 2 * direction, ref context, ref raw, ref options, ref buffer);
		}
	}

	/// <summary>
	/// For each pixel, copies the RGB entry of the direction with the larger 3x3 sum of homogeneity
	/// counts into the image, or averages both directions on a tie. Its range lies one pixel inside
	/// ComputeDirectionalWeights' range because the window reads counts around each pixel.
	/// </summary>
	internal static unsafe void InterpolateByEdgeWeights(int top, int left, int rgbOffset, int homogeneityOffset, ref LoaderContext context, ref RawData raw, ref DngDecoderOptions options, ref sbyte[] buffer)
	{
		int direction;
		int[] homogeneity = new int[2];
		ushort[,] image = raw.GetImage();
		int channel;
		int[] offsets;
		int row, pixel, col, i, j, component, tileRow, tileCol;
		int rowEnd = System.Math.Min(top + CameraData.TileSize - 3, raw.GetSizes().GetHeight() - 5);
		int colEnd = System.Math.Min(left + CameraData.TileSize - 3, raw.GetSizes().GetWidth() - 5);
		offsets = new int[2];
		fixed (sbyte* bufferPtr = buffer)
		{
			for (row = top + 3; row < rowEnd; row++)
			{
				tileRow = row - top;
				pixel = row * raw.GetSizes().GetWidth() + left + 2;

				for (direction = 0; direction < 2; direction++)
				{
					// Byte 12 is column 2; the first += 6 moves to column 3, matching col = left +
					// 3, just as pixel starts at left + 2 and is incremented before use.
					offsets[direction] = rgbOffset + direction * CameraData.TileSize * CameraData.TileSize * 2 * 3 + CameraData.TileSize * tileRow * 2 * 3 + 12;
				}
				for (col = left + 3; col < colEnd; col++)
				{
					tileCol = col - left;
					pixel++;
					for (direction = 0; direction < 2; direction++)
					{
						offsets[direction] += 6;
					}
					for (direction = 0; direction < 2; direction++)
					{
						homogeneity[direction] = 0;
						for (i = tileRow - 1; i <= tileRow + 1; i++)
						{
							for (j = tileCol - 1; j <= tileCol + 1; j++)
							{
								// Homogeneity entries sit at TileSize*2*row + 2*col + direction
								// within the region.
								homogeneity[direction] += buffer[homogeneityOffset + CameraData.TileSize * 2 * i + 2 * j + direction];
							}
						}
					}
					if (homogeneity[0] != homogeneity[1])
					{
						int best = homogeneity[1] > homogeneity[0] ? 1 : 0;
						for (component = 0; component < 3; component++)
						{
							ushort* value = (ushort*)(bufferPtr + offsets[best] + component * 2);
							image[pixel, component] = *value;
						}
					}
					else
					{
						for (channel = 0; channel < 3; channel++)
						{
							int first = (int)(ushort)*(ushort*)(bufferPtr + offsets[0] + channel * 2);
							int second = (int)(ushort)*(ushort*)(bufferPtr + offsets[1] + channel * 2);
							// Shift binds looser than +, so this is (first+second)/2 rounded down:
							// 1000 and 1003 give 1001.
							image[pixel, channel] = (ushort)(first + second >> 1);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Scores both directions per pixel by counting how many of the four neighbours (left, right,
	/// up, down) stay within a luminance and a chroma limit, giving 0 to 4. Each limit is the
	/// smaller of direction 0's worst horizontal and direction 1's worst vertical difference:
	/// horizontal L differences 3 and 7 and vertical 2 and 4 give min(7,4) = 4.
	/// </summary>
	internal static unsafe void ComputeDirectionalWeights(int top, int left, int labOffset, int homogeneityOffset, ref LoaderContext context, ref RawData raw, ref DngDecoderOptions options, ref sbyte[] buffer)
	{
		int direction, neighbor;
		uint[,] lumDiff;
		uint[,] chromaDiff;
		int i;
		// The whole region is zeroed so margin pixels outside the loop range count as 0 when
		// InterpolateByEdgeWeights sums its 3x3 window.
		for (i = 0; i < 2 * CameraData.TileSize * CameraData.TileSize; i++)
		{
			buffer[homogeneityOffset + i] = 0;
		}
		lumDiff = new uint[2, 4];
		chromaDiff = new uint[2, 4];
		int row, labPos;
		int[] labOffsets = new int[2];
		int homoPos, col, neighborPos, count, tileRow;
		// Steps are in entries and get multiplied by 6 bytes; vertical steps use TileSize because
		// a tile row holds TileSize entries.
		int[] steps = new int[]
		{
			-1,
			1,
			-CameraData.TileSize,
			CameraData.TileSize
		};
		// The range lies one pixel inside InterpolateChromaChannels' range, so every neighbour
		// read already holds Lab values.
		int rowEnd = System.Math.Min(top + CameraData.TileSize - 2, raw.GetSizes().GetHeight() - 4);
		int colEnd = System.Math.Min(left + CameraData.TileSize - 2, raw.GetSizes().GetWidth() - 4);
		fixed (sbyte* bufferPtr = buffer)
		{
			for (row = top + 2; row < rowEnd; row++)
			{
				tileRow = row - top;
				homoPos = homogeneityOffset + tileRow * CameraData.TileSize * 2 + 2;
				for (direction = 0; direction < 2; direction++)
				{
					labOffsets[direction] = labOffset + direction * CameraData.TileSize * CameraData.TileSize * 2 * 3 + CameraData.TileSize * 2 * 3 * (tileRow) + 6;
				}
				for (col = left + 2; col < colEnd; col++)
				{
					homoPos += 2;
					for (direction = 0; direction < 2; direction++)
					{
						labOffsets[direction] += 6;
						labPos = labOffsets[direction];

						for (neighbor = 0; neighbor < 4; neighbor++)
						{
							neighborPos = labPos + steps[neighbor] * 6;
							var current = (short*)(bufferPtr + labPos);
							var adjacent = (short*)(bufferPtr + neighborPos);
							// The first 16-bit Lab value is compared by absolute difference, the
							// second and third as a sum of squares.
							lumDiff[direction, neighbor] = (uint)System.Math.Abs(*current - *adjacent);
							var currentA = (short*)(bufferPtr + labPos + 2);
							var currentB = (short*)(bufferPtr + labPos + 4);
							var adjacentA = (short*)(bufferPtr + neighborPos + 2);
							var adjacentB = (short*)(bufferPtr + neighborPos + 4);
							chromaDiff[direction, neighbor] = (uint)System.Math.Pow((double)(*currentA - *adjacentA), 2) + (uint)System.Math.Pow((double)(*currentB - *adjacentB), 2);
						}
					}
					uint lumLimit = System.Math.Min(System.Math.Max(lumDiff[0, 0], lumDiff[0, 1]), System.Math.Max(lumDiff[1, 2], lumDiff[1, 3]));
					uint chromaLimit = System.Math.Min(System.Math.Max(chromaDiff[0, 0], chromaDiff[0, 1]), System.Math.Max(chromaDiff[1, 2], chromaDiff[1, 3]));
					for (direction = 0; direction < 2; direction++)
					{
						count = 0;
						for (neighbor = 0; neighbor < 4; neighbor++)
						{
							if (lumDiff[direction, neighbor] <= lumLimit && chromaDiff[direction, neighbor] <= chromaLimit)
							{
								count++;
							}
						}
						buffer[homoPos + direction] = (sbyte)count;
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills the chroma channels of each RGB entry in the tile from mosaic samples corrected by the
	/// values already at byte 2, stores the pixel's own channel and converts the entry to Lab.
	/// Green-site pixels get horizontal and vertical estimates, others the opposite chroma from
	/// four diagonals.
	/// </summary>
	internal static unsafe void InterpolateChromaChannels(int top, int left, int rgbOffset, int labOffset, ref LoaderContext context, ref RawData raw, ref DngDecoderOptions options, ref sbyte[] buffer)
	{
		int rgbPos, neighbor, color;
		ushort[,] image;
		int pixel = -1;
		rgbPos = -1;
		int row, otherNeighbor, shift, col;
		int labPos = -1;
		raw.GetSizes().GetWidth();
		int rowStride, value, width, above, below;
		ushort* leftValue;
		int rightValue;
		int otherShift, target;
		// Loops stop one pixel short of the tile edge and three short of the image edge, since
		// each pixel reads direct and diagonal neighbours.
		int rowEnd = System.Math.Min(top + CameraData.TileSize - 1, raw.GetSizes().GetHeight() - 3);
		int colEnd = System.Math.Min(left + CameraData.TileSize - 1, raw.GetSizes().GetWidth() - 3);
		width = raw.GetSizes().GetWidth();
		rowStride = CameraData.TileSize * 3 * 2;
		image = raw.GetImage();
		fixed (sbyte* bufferPtr = buffer)
		{
			for (row = top + 1; row < rowEnd; row++)
			{
				pixel = row * width + left;
				rgbPos = rgbOffset + rowStride * (row - top);
				labPos = labOffset + rowStride * (row - top);
				for (col = left + 1; col < colEnd; col++)
				{
					pixel++;
					above = pixel - width;
					below = pixel + width;
					rgbPos += 6;
					labPos += 6;
					// A result of 1 means the pixel's own filter colour is 1; otherwise color
					// becomes 2 minus the own colour, the channel to estimate.
					color = 2 - ReaderHelper.GetFilterColor(row, col, raw);
					shift = 0;
					ushort* center;
					if (color == 1)
					{
						color = ReaderHelper.GetFilterColor(row + 1, col, raw);
						neighbor = 2 - color;
						if (neighbor < 0)
						{
							neighbor = System.Math.Abs(neighbor);
							shift = -1;
						}
						leftValue = (ushort*)(bufferPtr + rgbPos - 6 + 2);
						rightValue = (int)(ushort)*(ushort*)(bufferPtr + rgbPos + 6 + 2);
						// Own channel 1 plus half of (left + right samples minus their byte-2
						// values from the buffer).
						value = (int)image[pixel, 1] + (image[pixel - 1 + shift, neighbor] + image[pixel + 1 + shift, neighbor] - (int)(*leftValue) - rightValue >> 1);
						target = rgbPos + neighbor * 2;
						if (shift == -1)
						{
							target = rgbPos - neighbor * 2;
						}
						*(ushort*)(bufferPtr + target) = (ushort)ReaderHelper.Clip(value);
						leftValue = (ushort*)(bufferPtr + rgbPos - rowStride + 2);
						rightValue = (int)(ushort)*(ushort*)(bufferPtr + rgbPos + rowStride + 2);
						// Here color stays in 0..3, so color >> 2 is 0 and color & 3 is the
						// channel.
						value = (int)image[pixel, 1] + (image[above + (color >> 2), color & 3] + image[below + (color >> 2), color & 3] - (int)(*leftValue) - rightValue >> 1);
					}
					else
					{
						// neighbor and otherNeighbor pack a column offset (value >> 2) and a
						// channel (value & 3): for colour 0, -4 gives offset -1, channel 0 and 4
						// gives offset 1, channel 0; for colour 2, -2 becomes 2 with shift -1
						// (offset -1, channel 2) and 6 gives offset 1, channel 2.
						neighbor = -4 + color;
						otherNeighbor = 4 + color;
						otherShift = 0;
						if (neighbor < 0 && neighbor % 4 != 0)
						{
							neighbor = System.Math.Abs(neighbor);
							shift = -1;
						}
						if (otherNeighbor < 0 && otherNeighbor % 4 != 0)
						{
							otherNeighbor = System.Math.Abs(otherNeighbor);
							otherShift = -1;
						}
						center = (ushort*)(bufferPtr + rgbPos + 2);
						var upperLeft = (ushort*)(bufferPtr + rgbPos - (CameraData.TileSize + 1) * (3 * 2) + 2);
						var upperRight = (ushort*)(bufferPtr + rgbPos - (CameraData.TileSize - 1) * (3 * 2) + 2);
						var lowerLeft = (ushort*)(bufferPtr + rgbPos + (CameraData.TileSize - 1) * (3 * 2) + 2);
						var lowerRight = (ushort*)(bufferPtr + rgbPos + (CameraData.TileSize + 1) * (3 * 2) + 2);
						// Adds a quarter of the four diagonal samples minus the diagonal entries'
						// byte-2 values, with +1 before >> 2 rounding to nearest.
						value = (int)*center + (image[above + (neighbor >> 2) + shift, neighbor & 3] + image[above + (otherNeighbor >> 2) + otherShift, otherNeighbor & 3] + image[below + (neighbor >> 2) + shift, neighbor & 3] + image[below + (otherNeighbor >> 2) + otherShift, otherNeighbor & 3] - *upperLeft - *upperRight - *lowerLeft - *lowerRight + 1 >> 2);
					}
					// After either branch color names the channel still to store: the vertical
					// estimate at green sites, the diagonal estimate otherwise.
					int slot = rgbPos + color * 2;
					*(ushort*)(bufferPtr + slot) = (ushort)(ReaderHelper.Clip(value));
					// The pixel's own measured channel overwrites its slot unchanged.
					color = ReaderHelper.GetFilterColor(row, col, raw);
					int ownSlot = rgbPos + color * 2;
					*(ushort*)(bufferPtr + ownSlot) = image[pixel, color];
					ConvertToCieLab(ref buffer, ref buffer, rgbPos, labPos, ref context, ref raw, ref options);
				}
			}
		}
	}
}
