/*
 * Saves a loaded SVG document to an output stream either as plain SVG or as gzip-compressed SVGZ;
 * saving page by page is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Zip.Gzip;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;

internal sealed class SvgSaver : ConversionJob
{
	public new static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(SvgLoader.CanLoad, new FileType[2]
	{
		ImageFileType.Svgz,
		PageDescriptionLanguageFileType.Svg
	});

	protected override void WriteOutput(IConvertibleDocument document, Stream stream, CancellationToken cancellationToken = default(CancellationToken))
	{
		using MemoryResourceHandler memoryResourceHandler = new MemoryResourceHandler();
		((SvgDocumentLoader)document).GetDocument().Save(memoryResourceHandler);
		// Clears the target first so that no old bytes remain after shorter output.
		stream.SetLength(0L);
		// Only the first stream the document saved into the handler is written, and it is rewound
		// before copying.
		Stream item = memoryResourceHandler.Streams[0].Item1;
		item.Position = 0L;
		// SVGZ output is chosen only by image options whose format is Svgz; the SVG is then
		// buffered in memory and gzipped into the target.
		if (GetQuavaLioptions() is ImageQuavaLioptions imageQuavaLioptions && imageQuavaLioptions.Format == ImageFileType.Svgz)
		{
			using MemoryStream source = new MemoryStream();
			item.CopyTo(source);
			source.Position = 0L;
			using GzipArchive gzipArchive = new GzipArchive();
			gzipArchive.SetSource(source);
			gzipArchive.Save(stream);
		}
		else
		{
			item.CopyTo(stream);
		}
	}

	protected override void WriteOutputPage(IConvertibleDocument document, Stream stream, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
	{
		throw new NotSupportedException("Saving svg by page is not supported");
	}
}
