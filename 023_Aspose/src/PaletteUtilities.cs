using System;
using System.IO;

/// <summary>
/// Transform and palette utility class.
/// </summary>
[MarkerAttribute2]
internal static class PaletteUtilities
{
	#region Multiply
	/// <summary>
	/// Appends destination matrix to the source.
	/// </summary>
	/// <param name="destination">Destination matrix.</param>
	/// <param name="source">Source matrix.</param>
	/// <returns>Result matrix.</returns>
	[MarkerAttribute2]
	public static ImageRegion ComposeTransforms(ImageRegion destination, ImageRegion source)
	{
		ImageRegion result = source;
		result.Multiply(destination);
		result.Translate(-source.OffsetX(), -source.OffsetY());
		return result;
	}
	/// <summary>
	/// Prepends source matrix to the destination.
	/// </summary>
	/// <param name="source">Source matrix.</param>
	/// <param name="destination">Destination matrix.</param>
	/// <returns>Result matrix.</returns>
	[MarkerAttribute2]
	public static ImageRegion ComposeTransformWith(ImageSource2 source, ImageRegion destination)
	{
		return PaletteUtilities.ComposeTransforms(PaletteUtilities.ToTransform(source), destination);
	}

	[MarkerAttribute2]
	public static ImageRegion ToTransform(ImageSource2 matrix)
	{
		ImageRegion result = ((BindingSource)matrix).GetMatrix();
		IImageSize scaledMatrix = matrix as IImageSize;
		if (scaledMatrix != null)
			result.Scale(new Extent(scaledMatrix.ReadHeight(), scaledMatrix.ReadWidth()));
		return result;
	}
	#endregion
	#region Resize
	/// <summary>
	/// Expands the palette to the next power-of-two number of colors.
	/// </summary>
	/// <param name="palette">A source palette instance</param>
	/// <param name="count">Number of colors to use</param>
	/// <returns>The original or the expanded palette</returns>
	/// <exception cref="System.ArgumentOutOfRangeException">
	/// <paramref name="count"/> is greater than 256
	/// </exception>
	[MarkerAttribute2]
	public static ColorPalette3 ResizePalette(ColorPalette3 palette, int count)
	{
		count = GeometryMath.NextPowerOfTwo(count);
		if (count > 256)
			throw new System.ArgumentOutOfRangeException(ResourceStrings.GetString(-1405864239));
		if (count > Math.Min(256, palette.Count()))
		{
			int[] entries = palette.GetEntries();
			Array.Resize<int>(ref entries, GeometryMath.NextPowerOfTwo(count));
			palette = new ArgbPixelBuffer(entries);
		}
		return palette;
	}
	#endregion
	#region Dump/Assign
	/// <summary>
	/// Reads a palette of RGB triplets from the stream.
	/// </summary>
	/// <param name="stream">The source stream.</param>
	/// <param name="count">The number of colors.</param>
	/// <returns>The palette.</returns>
	/// <exception cref="System.ArgumentNullException"><paramref name="stream"/> is <c>null</c>.</exception>
	/// <exception cref="System.NotSupportedException"><paramref name="count"/> is not positive.</exception>
	public static ColorPalette3 ReadPalette(ByteSource stream, int count)
	{
		if (stream == null)
			throw new System.ArgumentNullException(ResourceStrings.GetString(-1405864220));
		if (count <= 0)
			throw new System.NotSupportedException(ResourceStrings.GetString(-1405864213));

		int bytesLen = count * 3;
		var bytes = new byte[bytesLen];
		if (bytesLen != stream.Read(bytes) && stream.Position() < stream.Length())
		{
			throw new ImageDecodingException(ResourceStrings.GetString(-1405864195));
		}

		var entries = new int[count];
		for (int i = 0; i < count; i++)
			entries[i] = unchecked((int)0xFF000000) | bytes[3 * i] << 16 | bytes[3 * i + 1] << 8 | bytes[3 * i + 2];

		return new ArgbPixelBuffer(entries);
	}
	/// <summary>
	/// Dumps the palette into the stream.
	/// </summary>
	/// <param name="stream">The target stream.</param>
	/// <param name="palette">The palette.</param>
	/// <exception cref="System.ArgumentNullException"><paramref name="stream"/> is <c>null</c>.
	/// <para>-or-</para>
	/// <para><paramref name="palette"/> is <c>null</c>.</para>
	/// </exception>
	public static void WritePalette(ByteSource stream, ColorPalette3 palette)
	{
		if (stream == null)
			throw new System.ArgumentNullException(ResourceStrings.GetString(-1405864393));
		if (palette == null)
			throw new System.ArgumentNullException(ResourceStrings.GetString(-1405864390));
		var bytes = new byte[palette.Count() * 3];
		var index = 0;
		foreach (var item in IfdHelpers.EnumerateValues(palette))
		{
			var red = (byte)((item >> 16) & 0xFF);
			var green = (byte)((item >> 8) & 0xFF);
			var blue = (byte)((item >> 0) & 0xFF);
			bytes[index++] = red;
			bytes[index++] = green;
			bytes[index++] = blue;
		}

		stream.Write(bytes);
	}
	/// <summary>
	/// Reads bytes from the stream.
	/// </summary>
	/// <param name="stream">The stream.</param>
	/// <param name="count">The count.</param>
	/// <returns>The bytes.</returns>
	/// <exception cref="System.ArgumentNullException"><paramref name="stream"/> is <c>null</c>.</exception>
	public static byte[] ReadBytesExact(ByteSource stream, int count)
	{
		if (stream == null)
			throw new System.ArgumentNullException(ResourceStrings.GetString(-1405864383));

		var bytes = new byte[count];
		if (stream.Read(bytes) != count)
			throw new ImageDecodingException(ResourceStrings.GetString(-1405864364));
		return bytes;
	}
	/// <summary>
	/// Writes the bytes into the specified stream as length-prefixed blocks.
	/// </summary>
	/// <param name="bytes">The bytes.</param>
	/// <param name="stream">The stream.</param>
	public static void WriteBytesTo(byte[] bytes, ByteSource stream)
	{
		WriteChunks(bytes, stream.BaseStream());
	}
	/// <summary>
	/// Writes the bytes into the specified stream as length-prefixed blocks followed by a terminator.
	/// </summary>
	/// <param name="bytes">The bytes.</param>
	/// <param name="stream">The stream.</param>
	public static void WriteChunks(byte[] bytes, System.IO.Stream stream)
	{
		if (bytes != null)
		{
			// writing by blocks
			for (var i = 0; i < bytes.Length; )
			{
				var length = Math.Min(0xFF, bytes.Length - i);
				stream.WriteByte((byte)length);
				stream.Write(bytes, i, length);
				i += length;
			}
		}

		// terminator
		stream.WriteByte(0);
	}
	/// <summary>
	/// Reads length-prefixed block bytes from the stream.
	/// </summary>
	/// <param name="stream">The stream.</param>
	/// <returns>The concatenated block bytes.</returns>
	public static byte[] ReadBytesFrom(ByteSource stream)
	{
		return ReadChunks(stream.BaseStream());
	}
	/// <summary>
	/// Reads length-prefixed block bytes from the stream.
	/// </summary>
	/// <param name="stream">The stream.</param>
	/// <returns>The concatenated block bytes.</returns>
	/// <exception cref="ImageDecodingException">Failed to read block bytes or the terminator is missing.</exception>
	public static byte[] ReadChunks(System.IO.Stream stream)
	{
		var position = stream.Position;
		var length = stream.ReadByte();
		var total = 0;

		while (length != 0)
		{
			// skipping block
			total += length;
			stream.Seek(length, System.IO.SeekOrigin.Current);
			length = stream.ReadByte();

			if (length == unchecked((int)0xFFFFFFFF))
			{
				// eof reached before the terminator, the blocks are truncated
				throw new ImageDecodingException(ResourceStrings.GetString(-1405864033));
			}
		}

		// reading by blocks
		var result = new byte[total];
		stream.Seek(position, System.IO.SeekOrigin.Begin);
		for (var i = 0; i < total; )
		{
			length = stream.ReadByte();
			if (stream.Read(result, i, length) != length)
				throw new ImageDecodingException(ResourceStrings.GetString(-1405864033));
			i += length;
		}

		// checking if the last block ended with null-terminator 
		if (stream.ReadByte() != 0)
			throw new ImageDecodingException(ResourceStrings.GetString(-1405729158));

		return result;
	}
	#endregion
}
