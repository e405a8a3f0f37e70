/*
 * Reads TIFF image data one tile at a time and decodes it into int pixel arrays. The constructor
 * caches a colour lookup built from the layer settings and decides once whether YCbCr data needs
 * converting, creating the converter only in that case. SetBounds splits a requested rectangle
 * with a TileSplitter, passing itself as the IRectangleMapper. MapRectangle turns one tile and
 * region into pixels, sending non-contiguous planar layouts to MapPlanarRectangle and contiguous
 * ones to ReadContiguousTile.
 */
using ZenviNor;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;
using System;
using System.Collections.Generic;

internal sealed partial class TiffRasterLoader : RasterLayerBase2, IRectangleMapper
{
	private readonly TiffStreamReader streamReader;

	private readonly IRegionFiller regionFiller;

	private readonly TiffTileReader4 tileReader;

	private readonly int[][] colorLookup;

	private readonly bool convertYCbCr;

	private readonly IByteTransformer ycbcrTransformer;

	private readonly int sampleCount;

	public TiffRasterLoader(TiffTileReader4 reader, TiffStreamReader stream, IRegionFiller filler, CacheNode cache)
		: base(reader.GetDirectory(), cache)
	{
		regionFiller = filler;
		streamReader = stream;
		tileReader = reader;
		colorLookup = TiffRasterBase.BuildColorLookup(GetLayerSettings());
		sampleCount = GetLayerSettings().SampleCount;
		// Conversion applies only to YCbCr data not compressed as JPEG or OJPEG; for those two the
		// flag stays false and no transformer is made.
		convertYCbCr = (GetLayerSettings().Photometric == ZenviNor.FileFormats.Tiff.Enums.TiffPhotometrics.Ycbcr && tileReader.GetCompression() != ZenviNor.FileFormats.Tiff.Enums.TiffCompressions.Jpeg && tileReader.GetCompression() != ZenviNor.FileFormats.Tiff.Enums.TiffCompressions.Ojpeg);
		if (convertYCbCr)
		{
			ycbcrTransformer = TiffTileLayout.CreateDecoder(tileReader.GetDirectory(), tileReader.GetTileWidth(), tileReader.GetTileHeight(), GetData());
		}
	}

	public override void SetBounds(ZenviNor.Rectangle bounds)
	{
		new TileSplitter(tileReader.GetImageWidth(), tileReader.GetTileWidth(), tileReader.GetTileHeight(), regionFiller).SplitRegion(bounds, this);
	}

	public override ulong MeasureArea()
	{
		return 4uL;
	}

	public int[] MapRectangle(int tileIndex, int tileX, int tileY, ZenviNor.Rectangle region)
	{
		if (GetLayerSettings().PlanarConfiguration != ZenviNor.FileFormats.Tiff.Enums.TiffPlanarConfigs.Contiguous)
		{
			return MapPlanarRectangle(tileIndex, tileX, tileY, region);
		}
		return ReadContiguousTile(tileIndex, tileX, tileY, region);
	}

	private int[] ReadContiguousTile(int tileIndex, int tileX, int tileY, ZenviNor.Rectangle region)
	{
		long byteCount = tileReader.GetStripByteCounts()[tileIndex];
		// Clamps before the cast, so a byte count of 3,000,000,000 is checked as int.MaxValue
		// instead of wrapping negative.
		tileReader.CheckMemoryLimit((int)Math.Min(byteCount, int.MaxValue));
		byte[] buffer = new byte[byteCount];
		streamReader.ReadBytes(buffer, 0, tileReader.GetStripOffsets()[tileIndex], byteCount);
		// ycbcrTransformer is non-null only when convertYCbCr is set, and this test keeps the two
		// in step.
		IList<byte> data = ((!convertYCbCr) ? ((IList<byte>)buffer) : ycbcrTransformer.Transform(buffer));
		int pixelCount = region.Width * region.Height;
		tileReader.CheckMemoryLimit(pixelCount);
		int[] pixels = new int[pixelCount];
		int position = 0;
		// Decodes data.Count bytes, the length of the data actually used, which may be the
		// transformed list, into width × height ints; a 64×32 region gives 2048.
		tileReader.CreateDecoder(GetLayerSettings(), colorLookup, region, false).Decode(data, data.Count, pixels, pixelCount, ref position);
		return pixels;
	}
}
