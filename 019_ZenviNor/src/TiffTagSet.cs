/*
 * Reads the JPEG-related TIFF fields from a tag list and decodes image areas with them. LoadTags
 * keeps the tag array and copies out width, height, rows per strip, the JPEG offset and length,
 * the restart interval and the three table offset lists. Decode reads the stored offset and hands
 * this object to its readers, so LoadTags runs first. Each Decode overload picks a tile or strip
 * reader from IsTiled, passes it with the decoder info to TileWriter2.WriteTiles, and disposes it
 * afterward even when writing throws.
 */
using System;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal sealed class TiffTagSet : TiffTileDecoderBase
{
	public TiffDataType[] GetEntries()
	{
		return this.entries;
	}

	/// <summary>
	/// Only the first value of each scalar tag is used. A value whose array type is not one of
	/// those tried leaves the field unchanged, and a later duplicate tag overwrites an earlier one.
	/// </summary>
	public void LoadTags(TiffDataType[] tags)
	{
		this.entries = tags;
		for (int i = 0; i < this.entries.Length; i++)
		{
			ushort id = this.entries[i].Id;
			switch (id)
			{
			// Width, and height just below, accept either ushort[] or uint[] values, and ushort[]
			// is tried first.
			case 256:
			{
				ushort[] values = this.entries[i].Value as ushort[];
				if (values == null)
				{
					uint[] longValues = this.entries[i].Value as uint[];
					if (longValues != null)
					{
						this.width = (int)longValues[0];
					}
					continue;
				}
				this.width = (int)values[0];
				continue;
			}
			case 257:
			{
				ushort[] values = this.entries[i].Value as ushort[];
				if (values == null)
				{
					uint[] longValues = this.entries[i].Value as uint[];
					if (longValues != null)
					{
						this.height = (int)longValues[0];
					}
					continue;
				}
				this.height = (int)values[0];
				continue;
			}
			case 278:
			{
				// Rows per strip is read only from ushort[]; any other value type leaves the field
				// as it was.
				ushort[] values = this.entries[i].Value as ushort[];
				if (values == null)
				{
					continue;
				}
				this.rowsPerStrip = (int)values[0];
				continue;
			}
			case 513:
			{
				uint[] values = this.entries[i].Value as uint[];
				if (values == null)
				{
					continue;
				}
				// The uint is widened through ulong, so an offset above int.MaxValue stays
				// positive in the long field.
				this.jpegOffset = (long)((ulong)values[0]);
				continue;
			}
			case 514:
			{
				uint[] values = this.entries[i].Value as uint[];
				if (values == null)
				{
					continue;
				}
				this.jpegLength = (int)values[0];
				continue;
			}
			case 515:
			{
				// The restart interval tries uint[] first and then ushort[], the reverse of width
				// and height.
				uint[] values = this.entries[i].Value as uint[];
				if (values == null)
				{
					ushort[] shortValues = this.entries[i].Value as ushort[];
					if (shortValues != null)
					{
						this.restartInterval = (int)shortValues[0];
					}
					continue;
				}
				this.restartInterval = (int)values[0];
				continue;
			}
			case 519:
			{
				uint[] values = this.entries[i].Value as uint[];
				if (values == null)
				{
					continue;
				}
				// Array.Copy widens each uint into the long array without a sign change; e.g.
				// [100, 300] becomes [100L, 300L]. The DC and AC lists below follow the same
				// steps.
				this.quantTables = new long[values.Length];
				Array.Copy(values, this.quantTables, this.quantTables.Length);
				continue;
			}
			case 520:
			{
				uint[] values = this.entries[i].Value as uint[];
				if (values == null)
				{
					continue;
				}
				this.dcTables = new long[values.Length];
				Array.Copy(values, this.dcTables, this.dcTables.Length);
				continue;
			}
			case 521:
			{
				uint[] values = this.entries[i].Value as uint[];
				if (values == null)
				{
					continue;
				}
				this.acTables = new long[values.Length];
				Array.Copy(values, this.acTables, this.acTables.Length);
				continue;
			}
			default:
				continue;
			}
		}
	}

	public int GetWidth()
	{
		return this.width;
	}

	public int GetHeight()
	{
		return this.height;
	}

	public int GetRowsPerStrip2()
	{
		return this.rowsPerStrip;
	}

	public int GetJpegLength()
	{
		return this.jpegLength;
	}

	public int GetJpegOffset()
	{
		return (int)this.jpegOffset;
	}

	public int GetRestartInterval()
	{
		return this.restartInterval;
	}

	public long[] GetAcTables()
	{
		return this.acTables;
	}

	public long[] GetDcTables()
	{
		return this.dcTables;
	}

	public long[] GetQuantTables()
	{
		return this.quantTables;
	}

	/// <summary>
	/// Fills area through filler. The chosen reader gets the stream, the filler, the stored JPEG
	/// offset and this tag set.
	/// </summary>
	public override void Decode(TiffStreamReader reader, ZenviNor.Rectangle area, IRegionFiller filler)
	{
		IBoundsMeasurable decoder;
		if (this.IsTiled())
		{
			decoder = new TiffTileReader2(reader, filler, this.jpegOffset, this);
		}
		else
		{
			decoder = new TiffStripReader2(reader, filler, this.jpegOffset, this);
		}
		// The reader is disposed in finally, so a failure inside WriteTiles still releases it.
		try
		{
			TileWriter2.WriteTiles(area, (IBoundsAware)decoder, (IContentSource)this.GetDecoderInfo());
		}
		finally
		{
			((IDisposable)decoder).Dispose();
		}
	}

	/// <summary>
	/// Follows the same flow as the filler overload, but uses renderer readers that take the two
	/// option objects instead of a filler.
	/// </summary>
	public override void Decode(TiffStreamReader reader, ZenviNor.Rectangle area, RenderOptions6 options, IRenderOptions2 renderOptions)
	{
		IBoundsMeasurable decoder;
		if (this.IsTiled())
		{
			decoder = new TiffTileRenderer(reader, this.jpegOffset, this, options, renderOptions);
		}
		else
		{
			decoder = new TiffTileRenderer2(reader, this.jpegOffset, this, options, renderOptions);
		}
		try
		{
			TileWriter2.WriteTiles(area, (IBoundsAware)decoder, (IContentSource)this.GetDecoderInfo());
		}
		finally
		{
			((IDisposable)decoder).Dispose();
		}
	}

	private long jpegOffset;

	private long[] quantTables;

	private long[] dcTables;

	private long[] acTables;

	private int jpegLength;

	private int restartInterval;

	private int width;

	private int height;

	private int rowsPerStrip;

	private TiffDataType[] entries;
}
