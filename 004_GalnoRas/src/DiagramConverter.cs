/*
 * Converts diagrams loaded by DiagramDocumentInfoLoader into raster or vector image files. A whole
 * document can only be written as a multi-page TIFF. On Unix and macOS the frames are rendered one
 * page at a time through ImageConverter.RenderTiffFrames, which calls back into WritePageFrame.
 * Elsewhere the library saves every page in one call. A single page is first extracted from the
 * diagram, then saved, and the image written to the output is then passed through
 * ImageConverter.ConvertImage using the job's image options.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using Aspose.Diagram;
using Aspose.Diagram.Saving;

internal sealed partial class DiagramConverter : ConversionJob
{
    /// <summary>
    /// PairFileTypes combines the types that FormatCatalog4 can load with the twenty image formats
    /// listed here.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(FormatCatalog4.CanLoad, new FileType[] { ImageFileType.Tiff, ImageFileType.Tif, ImageFileType.Jpeg, ImageFileType.Jpg, ImageFileType.Png, ImageFileType.Gif, ImageFileType.Bmp, ImageFileType.Ico, ImageFileType.Psd, ImageFileType.Webp, ImageFileType.Jp2, ImageFileType.Emf, ImageFileType.Wmf, ImageFileType.Dcm, ImageFileType.Dicom, ImageFileType.Emz, ImageFileType.Wmz, ImageFileType.Tga, ImageFileType.Jfif, ImageFileType.J2k });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Any target other than Tif or Tiff is rejected before the diagram is built, so no loading
        // work is done for a request that cannot be met.
        if (base.GetQuavaLioptions().Format != ImageFileType.Tif && base.GetQuavaLioptions().Format != ImageFileType.Tiff)
        {
            throw new NotSupportedException("Saving complete document is only supported when converting to tiff");
        }

        Diagram diagram = DiagramMasterConverter.BuildMasterPages(((DiagramDocumentInfoLoader)(object)document).brsy());
        ImageQuavaLioptions options = (ImageQuavaLioptions)(object)base.GetQuavaLioptions();
        var platform = System.Environment.OSVersion.Platform;
        // On these platforms each page is rendered separately into a TIFF frame, rather than
        // relying on a single library save of the whole diagram.
        if (platform == System.PlatformID.Unix || platform == System.PlatformID.MacOSX)
        {
            ImageConverter.RenderTiffFrames(diagram, diagram.Pages.Count, output, options, this.WritePageFrame);
            return;
        }

        ImageSaveOptions saveOptions = this.abdq(diagram);
        diagram.Save(output, saveOptions);
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int pageNumber, CancellationToken cancellationToken = default(CancellationToken))
    {
        // Page numbers arrive 1-based, while ExtractMasterPage takes a 0-based index, so page 1
        // maps to index 0.
        Diagram diagram = DiagramMasterConverter.ExtractMasterPage(((DiagramDocumentInfoLoader)(object)document).brsy(), pageNumber - 1);
        ImageSaveOptions saveOptions = this.abdq(diagram);
        diagram.Save(output, saveOptions);
        // The diagram is saved into output first, and then the stream's contents are converted to
        // the format and settings of the requested image options.
        ImageConverter.ConvertImage(output, (ImageQuavaLioptions)(object)base.GetQuavaLioptions());
    }

    private void WritePage(Diagram diagram, int pageNumber, Stream output)
    {
        ImageSaveOptions saveOptions = this.abdq(diagram);
        // Narrows the save to exactly one page, converting from 1-based to 0-based: pageNumber 3
        // gives PageIndex 2 with PageCount 1.
        saveOptions.PageIndex = pageNumber - 1;
        saveOptions.PageCount = 1;
        // The output is truncated before writing, so a stream reused for several frames holds only
        // the current page.
        output.SetLength(0L);
        MemoryStream buffer = new MemoryStream();
        try
        {
            diagram.Save(buffer, saveOptions);
            buffer.Seek(0L, SeekOrigin.Begin);
            buffer.CopyTo(output);
        }
        finally
        {
            ((IDisposable)buffer).Dispose();
        }
    }

    private void WritePageFrame(Diagram diagram, Stream output, int pageNumber)
    {
        this.WritePage(diagram, pageNumber, output);
    }
}
