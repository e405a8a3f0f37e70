/*
 * Reads the bytes of one TIFF strip in successive blocks. WritePixels binds a strip reader and
 * resets the position. Each DecodeBlock call then reads the next piece from the strip's offset
 * onward and advances the position.
 */
using System;

[Configuration(FormatKind.Binary)]
internal sealed class TiffStreamReader2 : TiffLoaderBase
{
	private TiffStripReader stripReader;

	private long stripPosition;

	public TiffStreamReader2(SelneNo.ImageOptions.TiffOptions options, int width, int height, SelneNo.LoadOptions loadOptions)
		: base(options, width, height, loadOptions)
	{
	}

	[DefaultConstructor]
	private TiffStreamReader2()
	{
	}

	/// <summary>
	/// Throws InvalidOperationException until WritePixels has been called. A count of 0 returns an
	/// empty result, and a negative count throws.
	/// </summary>
	public override Flags3 DecodeBlock(byte[] buffer, int count)
	{
		if (stripReader == null)
		{
			throw new InvalidOperationException();
		}
		if (count <= 0)
		{
			if (count == 0)
			{
				return default(Flags3);
			}
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522758372));
		}
		long bytesRead = ReadFromStrip(buffer, 0, count);
		bool hasData = bytesRead > 0;
		return new Flags3
		{
			Level = (int)bytesRead,
			IsSet = hasData,
			Label = (hasData ? StringTable.GetString(1522758377) : null)
		};
	}

	public override void WritePixels(TiffStripReader reader)
	{
		stripReader = reader;
		stripPosition = 0L;
	}

	private long ReadFromStrip(byte[] buffer, int offset, int count)
	{
		TiffStripReader reader = stripReader;
		long position = reader.GetStripOffset() + stripPosition;
		// Limits the read to what is left of the strip. With a byte count of 100, position 80 and
		// count 50, at most 20 bytes are read.
		long length = Math.Min(reader.GetStripByteCount() - stripPosition, (long)count);
		long bytesRead = stripReader.GetStreamReader().ReadBytes(buffer, offset, position, length);
		stripPosition += bytesRead;
		return bytesRead;
	}
}
