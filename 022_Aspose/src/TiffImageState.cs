/*
 * Holds one TIFF image's size, tile size, strip count, pixel format header, strip entries and
 * pixel buffer, each behind a plain get/set pair. CopyState moves these values from a source to a
 * target and gives the target its own data array instead of sharing the source's.
 */
using System;

internal sealed class TiffImageState
{
	#region Fields

	private uint width;
	private uint height;
	private uint tileWidth;
	private uint tileHeight;
	private uint stripCount;
	private PixelFormatKind header;
	private BlockInfo2[] strips;
	private byte[] data;
	private uint dataLength;

	#endregion

	#region Properties

	public uint GetWidth()
	{
		return width;
	}
	public void SetWidth(uint value)
	{
		width = value;
	}
	public uint GetHeight()
	{
		return height;
	}
	public void SetHeight(uint value)
	{
		height = value;
	}
	public uint GetTileWidth()
	{
		return tileWidth;
	}
	public void SetTileWidth(uint value)
	{
		tileWidth = value;
	}
	public uint GetTileHeight()
	{
		return tileHeight;
	}
	public void SetTileHeight(uint value)
	{
		tileHeight = value;
	}
	public uint GetStripCount()
	{
		return stripCount;
	}
	public void SetStripCount(uint value)
	{
		stripCount = value;
	}
	public PixelFormatKind GetHeader()
	{
		return header;
	}
	public void SetHeader(PixelFormatKind value)
	{
		header = value;
	}
	public BlockInfo2[] GetStrips()
	{
		return strips;
	}
	public void SetStrips(BlockInfo2[] value)
	{
		strips = value;
	}
	public byte[] GetData()
	{
		return data;
	}
	public void SetData(byte[] value)
	{
		data = value;
	}
	public uint GetDataLength()
	{
		return dataLength;
	}
	public void SetDataLength(uint value)
	{
		dataLength = value;
	}
	#endregion

	#region Public Methods

	public static void CopyState(TiffImageState source, TiffImageState target)
	{
		target.SetWidth(source.GetWidth());
		target.SetHeight(source.GetHeight());
		target.SetTileWidth(source.GetTileWidth());
		target.SetTileHeight(source.GetTileHeight());
		target.SetStripCount(source.GetStripCount());
		// The strips array is sized from the copied count, but its entries keep their default
		// values; the source's strip entries are not copied.
		target.SetStrips(new BlockInfo2[target.GetStripCount()]);

		target.SetHeader(source.GetHeader());

		target.SetDataLength(source.GetDataLength());
		// A zero length leaves the target with null data even when the source has a buffer;
		// otherwise a new array of exactly that length is filled from the start of the source
		// buffer, which must hold at least that many bytes, e.g. length 10 copies bytes 0 to 9.
		if (target.GetDataLength() > 0)
		{
			target.SetData(new byte[target.GetDataLength()]);
			Array.Copy(source.GetData(), target.GetData(), (int)target.GetDataLength());
		}
		else
			target.SetData(null);
	}
	#endregion
}
