/*
 * Base for TIFF loaders that stores rows, columns, bands, tiling and predictor for subclasses and
 * chooses a rasterizer for each read. Both read methods branch on asob() and on the planar
 * configuration from asny(), build one rasterizer for the request, pass it to PixelPipeline.gry
 * with the load options as progress reporter, and dispose it once that call returns or throws.
 */
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal abstract class TiffImageLoaderBase : TiffLoaderBase
{
	/// <summary>
	/// Each setting is read and written through same-named overloads: no argument reads, one
	/// argument writes.
	/// </summary>
	private int rows;

	private bool isTiled;

	private TiffPredictor predictor;

	private int columns;

	private int bands;

	public abstract void Load(TiffStripReader reader);

	public abstract TaggedValue DecodeStrip(System.Collections.Generic.IList<byte> data, int index);

	protected TiffImageLoaderBase(Aspose.PSD.ImageOptions.TiffOptions options, int bytesPerLine, int bitsPerPixel, Aspose.PSD.LoadOptions imageLoadOptions)
		: base(options, bytesPerLine, bitsPerPixel, imageLoadOptions)
	{
	}

	public int Rows()
	{
		return this.rows;
	}

	public void Rows(int value)
	{
		this.rows = value;
	}

	public bool IsTiled()
	{
		return this.isTiled;
	}

	public void IsTiled(bool value)
	{
		this.isTiled = value;
	}

	public TiffPredictor Predictor()
	{
		return this.predictor;
	}

	public void Predictor(TiffPredictor value)
	{
		this.predictor = value;
	}

	public int Columns()
	{
		return this.columns;
	}

	public void Columns(int value)
	{
		this.columns = value;
	}

	public int Bands()
	{
		return this.bands;
	}

	public void Bands(int value)
	{
		this.bands = value;
	}

	public override void ReadPixels(TiffStreamReader streamReader, Aspose.PSD.Rectangle rectangle, Aspose.PSD.IPartialArgb32PixelLoader partialArgbPixelLoader)
	{
		TiffPlanarConfigs planarConfiguration = this.asny().PlanarConfiguration;
		TiffRasterizer rasterizer;
		// When asob() is true fww is used whatever the planar configuration; otherwise
		// non-contiguous data gets TiffTileLoader and contiguous data TiffPartialPixelLoader.
		if (!this.asob())
		{
			if (planarConfiguration != TiffPlanarConfigs.Contiguous)
			{
				rasterizer = new TiffTileLoader(this, streamReader, partialArgbPixelLoader, rectangle, ((Aspose.PSD.Image)this.zhr()).jli());
			}
			else
			{
				rasterizer = new TiffPartialPixelLoader(this, streamReader, partialArgbPixelLoader, rectangle, ((Aspose.PSD.Image)this.zhr()).jli());
			}
		}
		else
		{
			rasterizer = new fww(this, streamReader, partialArgbPixelLoader, rectangle, ((Aspose.PSD.Image)this.zhr()).jli());
		}
		TiffRasterizer activeRasterizer = rasterizer;
		using (activeRasterizer)
		{
			// The casts to IRegionSetter and IProgressReporter throw InvalidCastException if the
			// rasterizer or load options lack those interfaces.
			PixelPipeline.gry(rectangle, (IRegionSetter)activeRasterizer, (IProgressReporter)this.GetLoadOptions());
		}
	}

	public override void ReadRawPixels(TiffStreamReader streamReader, Aspose.PSD.Rectangle rectangle, Aspose.PSD.RawDataSettings rawDataSettings, Aspose.PSD.IPartialRawDataLoader partialRawDataLoader)
	{
		TiffRasterizer rasterizer;
		// Raw reads branch the same way with other types, and only the asob() reader is built
		// without the rectangle.
		if (this.asob())
		{
			rasterizer = new TiffRasterReader(this, streamReader, rawDataSettings, partialRawDataLoader);
		}
		else if (this.asny().PlanarConfiguration == TiffPlanarConfigs.Contiguous)
		{
			rasterizer = new cug(this, streamReader, rawDataSettings, partialRawDataLoader, rectangle);
		}
		else
		{
			rasterizer = new TiffStripLoader3(this, streamReader, rawDataSettings, partialRawDataLoader, rectangle);
		}
		TiffRasterizer activeRasterizer = rasterizer;
		using (activeRasterizer)
		{
			PixelPipeline.gry(rectangle, (IRegionSetter)activeRasterizer, (IProgressReporter)this.GetLoadOptions());
		}
	}
}
