/*
 * Decodes a rectangle of a CCITT-compressed image and hands its pixels to an output step. The
 * constructor builds the data source and strip descriptor from the sender's settings, locating the
 * strip that holds the tile's top row. Process decodes an area into an int array, then passes a
 * TileCopier over that array to RegionScheduler, with the decode options as region owner.
 */
using System;

internal class TileDecoder : IBytesSized, DecodeHandler, BufferProvider
{
	protected readonly CopyStepBase Output;

	protected readonly FaxDecoder2 Transformer;

	private readonly DecodeOptions3 options;

	private BufferFactory3 region;

	public TileDecoder(SessionSender sender, ByteSource2 source, CopyStepBase output, IntRect tile)
	{
		this.Output = output;
		// Compression mode 4 selects data-source mode 6; any other mode selects 3.
		int mode = ((sender.GetCompressionMode() == 4) ? 6 : 3);
		DataSource dataSource = new DataSource(source, sender.Options, sender.FillOrder, sender.StripOffsets, sender.StripByteCounts, mode);
		int num = dataSource.GetStripIndex(tile.GetTop());
		Ifd ifd = new StripIfd(tile, sender.Compression, num, sender.Options.GetPhotometric() != Photometric.MinIsBlack);
		this.options = sender.GetDecodeOptions();
		this.Transformer = CcittDecoderFactory.CreateDecoder(sender, dataSource, tile, ifd);
	}

	public BufferFactory3 Region
	{
		get
		{
			return this.region;
		}
		set
		{
			this.region = value;
		}
	}

	public virtual void Process(IntRect area)
	{
		TileDecoder.TileCopier copier = new TileDecoder.TileCopier(this.Transformer.Decode(area), this.Output, area);
		RegionScheduler.Run(area, copier, (IRegionOwner)this.options);
	}

	/// <summary>
	/// Estimates size at a fixed 16 bytes per pixel, so a 10×4 area gives 640.
	/// </summary>
	public ulong ComputeTileBytes(IntRect area)
	{
		return (ulong)area.GetHeight() * this.ComputeRowBytes(area);
	}

	public ulong ComputeRowBytes(IntRect area)
	{
		return (ulong)area.GetWidth() * this.BlockSize();
	}

	public ulong BlockSize()
	{
		return 16uL;
	}

	private sealed class TileCopier : DecodeHandler
	{
		private readonly CopyStepBase output;

		private readonly int[] pixels;

		private readonly IntRect area;

		public TileCopier(int[] pixels, CopyStepBase output, IntRect area)
		{
			this.output = output;
			this.pixels = pixels;
			this.area = area;
		}

		/// <summary>
		/// Copies the part of the decoded area that rect covers. The whole area is passed on
		/// directly. A full-width band is copied in one contiguous block starting at its first row.
		/// Anything else is copied row by row. For example, with an area 8 wide at left 0 and top
		/// 0, a rect at left 2, top 1, width 3 and height 2 reads indices 10..12 and 18..20.
		/// </summary>
		public void Process(IntRect rect)
		{
			bool flag = rect == this.area;
			checked
			{
				if (flag)
				{
					this.output.CopyPixels(rect, this.pixels, rect.GetLocation(), new PackedPoint(rect.Right(), rect.Bottom()));
				}
				else
				{
					int num = rect.GetWidth();
					int num2 = rect.GetHeight();
					int num3 = num * num2;
					int[] array = new int[num3];
					int num4 = rect.Top();
					IntRect source = this.area;
					int num5 = num4 - source.Top();
					IntRect source2 = this.area;
					int num6 = source2.GetWidth();
					bool flag2 = rect.Left() == this.area.Left() && rect.Right() == this.area.Right();
					if (flag2)
					{
						int num7 = num5 * num6;
						Array.Copy(this.pixels, num7, array, 0, num3);
					}
					else
					{
						int num8 = rect.Left() - this.area.Left();
						int num9 = rect.GetHeight();
						int i = 0;
						while (i < num9)
						{
							int index = num5++ * num6 + num8;
							Array.Copy(this.pixels, index, array, i * num, num);
							i++;
						}
					}
					this.output.CopyPixels(rect, array, rect.GetLocation(), new PackedPoint(rect.Right(), rect.Bottom()));
				}
			}
		}
	}
}
