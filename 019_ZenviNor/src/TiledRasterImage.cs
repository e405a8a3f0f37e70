/*
 * Reads pixel regions straight from a stream at computed byte offsets. ReadHeader lays the pages
 * out back to back from the context's data offset. ReadImage stores the stride and the stream,
 * which LoadRegion needs, so ReadImage must run first. LoadRegion then seeks to each row of each
 * tile and hands the bytes to the options' FillRegion.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions;

internal sealed class TiledRasterImage : ImageCodecBase
{
	public override bool CanWriteRegions()
	{
		return true;
	}

	/// <summary>
	/// Each page is width * height * bits per pixel / 8 bytes, computed in 64 bits, and a page
	/// count of 0 is treated as 1. The first page is always kept. Any later page that would end
	/// past the stream is dropped along with all the pages after it. Example: 100 x 50 at 24 bits
	/// gives 15000 bytes; starting at offset 8 in a 30100-byte stream, the second page ends at
	/// 30008 and fits, but the third would end at 45008, so Items shrinks to 2.
	/// </summary>
	public override void ReadHeader(Stream stream)
	{
		long offset = this.Context.GetDataOffset();
		long length = (long)this.Context.GetWidth() * this.Context.GetHeight() * this.Context.GetBitsPerPixel() / 8;
		this.Items = new ResourceHolder2[(this.Context.GetPageCount() != 0) ? this.Context.GetPageCount() : 1];
		int index = 0;
		while (index < this.Items.Length)
		{
			if (index == 0 || offset + length <= stream.Length)
			{
				ResourceHolder2 item = new ResourceHolder2();
				item.SetOffset(offset);
				item.SetLength(length);
				this.Items[index] = item;
			}
			else
			{
				Array.Resize<ResourceHolder2>(ref this.Items, index);
				return;
			}
			offset += length;
			index++;
		}
	}

	protected override void LoadRegion(Rectangle rectangle, int pageIndex, IRenderOptions2 options)
	{
		// Right and Bottom may equal the image size; anything beyond that, or a negative Left or
		// Top, throws.
		if (rectangle.Right > this.Context.GetWidth() || rectangle.Left < 0 || rectangle.Bottom > this.Context.GetHeight() || rectangle.Top < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923560289), ResourceStrings2.GetString(-923560227));
		}
		IToggleable interruption = AmbientContextHolder.GetCurrent();
		try
		{
			int bufferSize = this.bytesPerPixel + (int)((ILongConverter)options).ConvertValue(1L);
			Rectangle bufferRectangle = this.GetData().AcquireRegion(ref bufferSize, rectangle, this);
			byte[] array = new byte[bufferRectangle.Width * bufferRectangle.Height * this.bytesPerPixel];
			int rowOffset;
			foreach (Rectangle tile in RectangleSplitter.SplitIntoTiles(rectangle, bufferRectangle))
			{
				int position = 0;
				for (int i = tile.Top; i < tile.Bottom; i++)
				{
					// Interruption is checked once per row, so a cancel takes effect between row
					// reads.
					if (interruption != null && interruption.IsToggled())
					{
						throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
					}
					// Example: width 100, 3 bytes per pixel, row 2 and Left 10 put the read 630
					// bytes past the page offset.
					rowOffset = i * this.Context.GetWidth() * this.bytesPerPixel;
					this.stream.Position = this.Items[pageIndex].GetOffset() + (long)(tile.Left * this.bytesPerPixel + rowOffset);
					this.stream.Read(array, position, tile.Width * this.bytesPerPixel);
					position += tile.Width * this.bytesPerPixel;
				}
				options.FillRegion(tile, array, tile.Location, new Point(tile.Right, tile.Bottom));
			}
		}
		finally
		{
			// Releases the region acquired from GetData even when reading throws or is
			// interrupted.
			this.GetData().Release(this);
		}
	}

	protected override void LoadRawRegion(Rectangle rectangle, int pageIndex, IRegionFiller filler)
	{
		throw new NotSupportedException();
	}

	public override void ReadImage(Stream stream, int index, EntityAppearance appearance)
	{
		this.bytesPerPixel = this.GetStride();
		this.stream = stream;
	}

	private int bytesPerPixel;

	private Stream stream;
}
