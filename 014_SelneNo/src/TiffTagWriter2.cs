/*
 * Drives a TIFF exporter from a list of tags. WriteTags walks the tags of an ITagProvider in the
 * provider's order, fires one exporter callback for each recognised tag, and finally stores the
 * exporter's baos result in options.Tags. When skipExisting is set, tags already present in the
 * options are skipped, and tags outside the switch are ignored.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

internal sealed class TiffTagWriter2
{
	private readonly TiffExportBase exporter;

	private readonly ITagProvider tagProvider;

	private readonly bool skipExisting;

	public TiffTagWriter2(TiffExportBase builder, ITagProvider tagProcessor = null, bool ignoreExisting = true)
	{
		if (builder == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522759408));
		}
		skipExisting = ignoreExisting;
		exporter = builder;
		// Without a provider, a DefaultHandler5 supplies the tags.
		tagProvider = tagProcessor ?? new DefaultHandler5();
	}

/// <summary>
/// Builds the tag provider and the exporter from the same options, and the exporter also from the
/// image and bounds.
/// </summary>
public static TiffTagWriter2 CreateFromImage(RasterImage image, Rectangle bounds, TiffOptions options, bool ignoreExisting)
	{
		ITagProvider tagProcessor = TiffWriterFactory.CreateTiffWriter(options);
		return new TiffTagWriter2(TiffExporterFactory.CreateTiffExporter(options, image, bounds), tagProcessor, ignoreExisting);
	}

public void WriteTags(TiffOptions options, bool flag)
	{
		if (options == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522759397));
		}
		foreach (TiffTags item in tagProvider.GetTags())
		{
			if (skipExisting && options.IsTagPresent(item))
			{
				continue;
			}
			// The switch fixes which callback each tag fires; for example, ImageWidth triggers
			// OnBeginPage. A tag the provider lists twice fires its callback twice unless it is
			// skipped.
			switch (item)
			{
			case TiffTags.SubFileType:
				exporter.OnBeginFile();
				break;
			case TiffTags.OsubfileType:
				exporter.OnEndFile();
				break;
			case TiffTags.ImageWidth:
				exporter.OnBeginPage();
				break;
			case TiffTags.ImageLength:
				exporter.OnEndPage();
				break;
			case TiffTags.BitsPerSample:
				exporter.OnBeginStrip();
				break;
			case TiffTags.Compression:
				exporter.OnEndStrip();
				break;
			case TiffTags.Photometric:
				exporter.OnBeginTile();
				break;
			case TiffTags.StripOffsets:
				exporter.OnEndTile();
				break;
			case TiffTags.Orientation:
				exporter.OnWriteHeader();
				break;
			case TiffTags.SamplesPerPixel:
				exporter.OnWriteImageData();
				break;
			case TiffTags.RowsPerStrip:
				exporter.OnWriteTags();
				break;
			case TiffTags.StripByteCounts:
				exporter.OnWriteDirectory();
				break;
			case TiffTags.Xresolution:
				exporter.OnWriteFooter();
				break;
			case TiffTags.Yresolution:
				exporter.OnBeginBlock();
				break;
			case TiffTags.PlanarConfig:
				exporter.OnEndBlock();
				break;
			case TiffTags.ResolutionUnit:
				exporter.OnWriteSample();
				break;
			case TiffTags.ColorMap:
				exporter.OnWriteRow();
				break;
			case TiffTags.TileWidth:
				exporter.OnWriteColumn();
				break;
			case TiffTags.TileLength:
				exporter.OnFlush();
				break;
			case TiffTags.TileOffsets:
				exporter.OnClose();
				break;
			case TiffTags.TileByteCounts:
				exporter.OnFinish();
				break;
			}
		}
		// options.Tags is replaced even when every tag was skipped.
		options.Tags = exporter.baos(flag);
	}
}
