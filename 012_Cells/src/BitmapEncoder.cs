/*
 * Decodes an image from bytes and stores it as a 20-byte header followed by rows of three bytes
 * per pixel (blue, green, red), bottom row first, each row padded to a multiple of four bytes.
 * EncodeImage picks one of two layouts: everything in payload when the data is small, or just the
 * header in payload with the pixel bytes split into chunks. Write then emits the kind and size,
 * adding one continuation record for each extra chunk, so EncodeImage must run before Write.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;

internal sealed class BitmapEncoder : PayloadRecord
{
	/// <summary>
	/// Null means the whole record is in payload; otherwise it holds the pixel byte arrays in
	/// order, and Write picks its layout on this.
	/// </summary>
	private ArrayList chunks;

	internal BitmapEncoder()
	{
		SetKind(233);
	}

	/// <summary>
	/// Puts len at offset 4, w at 12 and h at 14 in the machine byte order BitConverter uses, sets
	/// fixed bytes at offsets 0, 2, 8, 16 and 18, and leaves the rest zero.
	/// </summary>
	internal static byte[] BuildHeader(int len, ushort w, ushort h)
	{
		byte[] array = new byte[20];
		array[0] = 9;
		array[2] = 1;
		Array.Copy(BitConverter.GetBytes(len), 0, array, 4, 4);
		int position = 8;
		array[position] = 12;
		position += 4;
		Array.Copy(BitConverter.GetBytes(w), 0, array, position, 2);
		Array.Copy(BitConverter.GetBytes(h), 0, array, position + 2, 2);
		position += 4;
		array[position] = 1;
		array[position + 2] = 24;
		position += 4;
		return array;
	}

	internal void EncodeImage(byte[] data)
	{
		using (MemoryStream stream = new MemoryStream(data))
		{
			Image image = Image.FromStream(stream);
			Bitmap bitmap = new Bitmap(image);
			image.Dispose();
			ushort width = (ushort)bitmap.Width;
			ushort height = (ushort)bitmap.Height;
			// Example: width 5 gives 15 bytes, 15 % 4 = 3, so padding is 1 and rowSize is 16; with
			// height 2, remaining is 16 * 2 + 12 = 44.
			int rowSize = width * 3;
			int padding = rowSize % 4;
			if (padding != 0)
			{
				padding = 4 - padding;
				rowSize += padding;
			}
			int remaining = rowSize * height + 12;
			// Single-payload case: the length is remaining + 8, which is 20 header bytes plus
			// remaining - 12 pixel bytes, so 52 for the 5 by 2 image.
			if (remaining < 8212)
			{
				payload = new byte[remaining + 8];
				SetSize((short)payload.Length);
				Array.Copy(BuildHeader(remaining, width, height), 0, payload, 0, 20);
				int position = 20;
				// Rows run from bottom to top, so the last image row is stored first.
				for (int row = height - 1; row >= 0; row--)
				{
					for (int column = 0; column < width; column++)
					{
						Color pixel = bitmap.GetPixel(column, row);
						// Only a pixel whose ARGB is exactly zero (transparent black) is turned
						// white; alpha is otherwise dropped.
						if (pixel.ToArgb() == 0)
						{
							pixel = Color.White;
						}
						payload[position++] = pixel.B;
						payload[position++] = pixel.G;
						payload[position++] = pixel.R;
					}
					for (int k = 0; k < padding; k++)
					{
						payload[position++] = 0;
					}
				}
				bitmap.Dispose();
			}
			else
			{
				// Chunked case: payload keeps only the header, and the size is 20, the header's
				// length.
				payload = BuildHeader(remaining, width, height);
				SetSize(20);
				chunks = new ArrayList();
				int maxChunk = 8212;
				// The first chunk is 12 bytes shorter than the 8212-byte limit for later chunks;
				// remaining is reduced to pixel bytes only, so it tracks how much is still to be
				// stored.
				byte[] chunk = new byte[maxChunk - 12];
				remaining -= 12;
				int position = 0;
				for (int row = height - 1; row >= 0; row--)
				{
					for (int column = 0; column < width; column++)
					{
						Color pixel = bitmap.GetPixel(column, row);
						int argb = pixel.ToArgb();
						int alpha = (argb >> 24) & 0xFF;
						int red = (argb >> 16) & 0xFF;
						int green = (argb >> 8) & 0xFF;
						int blue = argb & 0xFF;
						// Partly transparent pixels are blended toward white with factor (255 -
						// alpha) / 255, so red 100 at alpha 0 becomes 100 + 155 = 255, while alpha
						// 255 leaves it unchanged.
						if (alpha != 255)
						{
							double factor = (float)(255 - alpha) / 255f;
							red += (int)((255 - red) * factor);
							green += (int)((255 - green) * factor);
							blue += (int)((255 - blue) * factor);
						}
						chunk[position++] = (byte)blue;
						// Every byte write checks for a full chunk, so a boundary can fall between
						// a pixel's channels; the next chunk is the smaller of what remains and
						// 8212 bytes.
						if (position == chunk.Length)
						{
							chunks.Add(chunk);
							remaining -= chunk.Length;
							int nextSize = ((remaining <= maxChunk) ? remaining : maxChunk);
							chunk = new byte[nextSize];
							position = 0;
						}
						chunk[position++] = (byte)green;
						if (position == chunk.Length)
						{
							chunks.Add(chunk);
							remaining -= chunk.Length;
							int nextSize = ((remaining <= maxChunk) ? remaining : maxChunk);
							chunk = new byte[nextSize];
							position = 0;
						}
						chunk[position++] = (byte)red;
						if (position == chunk.Length)
						{
							chunks.Add(chunk);
							remaining -= chunk.Length;
							int nextSize = ((remaining <= maxChunk) ? remaining : maxChunk);
							chunk = new byte[nextSize];
							position = 0;
						}
					}
					for (int k = 0; k < padding; k++)
					{
						chunk[position++] = 0;
						if (position == chunk.Length)
						{
							chunks.Add(chunk);
							remaining -= chunk.Length;
							int nextSize = ((remaining <= maxChunk) ? remaining : maxChunk);
							chunk = new byte[nextSize];
							position = 0;
						}
					}
				}
				bitmap.Dispose();
				// The last chunk is added after the loops, however much of it was filled.
				chunks.Add(chunk);
			}
		}
	}

	internal override void Write(ByteSink2 sink)
	{
		sink.bucc(GetKind());
		if (chunks != null)
		{
			byte[] chunk = (byte[])chunks[0];
			// The first record's size covers the header and the first chunk, which follow it
			// directly.
			sink.bucc((short)(GetSize() + chunk.Length));
			sink.bucc(payload);
			sink.bucc(chunk);
			for (int i = 1; i < chunks.Count; i++)
			{
				// Each further chunk goes out as the short 60, then its length, then its bytes.
				sink.bucc((short)60);
				chunk = (byte[])chunks[i];
				sink.bucc((short)chunk.Length);
				sink.bucc(chunk);
			}
		}
		else
		{
			sink.bucc(GetSize());
			sink.bucc(payload);
		}
	}
}
