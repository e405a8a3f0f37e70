/*
 * Converts diagrams to image formats through Aspose.Diagram. WriteOutput writes the whole document
 * only for TIF or TIFF: on Unix and macOS it renders frames through
 * ImageConverter.RenderTiffFrames with a per-page save callback, elsewhere it saves the diagram
 * once with the options Save(diagram) returns. WriteOutputPage renders one 1-based page and then
 * passes the output to ImageConverter.ConvertImage. Every save goes through a MemoryStream before
 * being copied to the output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Aspose.Diagram.Saving;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Conversion.Options.Convert;
using Ex = Aspose.Diagram;

internal sealed partial class VisioImageConverter : ConversionJob
{
    /// <summary>
    /// Supported conversions come from combining DiagramLoader2's loadable types with these image
    /// targets through PairFileTypes.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = PairFileTypes(DiagramLoader2.CanLoad,
        new FileType[]
        {
            ImageFileType.Tiff, ImageFileType.Tif, ImageFileType.Jpeg, ImageFileType.Jpg, ImageFileType.Png,
            ImageFileType.Gif, ImageFileType.Bmp, ImageFileType.Ico, ImageFileType.Psd, ImageFileType.Webp,
            ImageFileType.Jp2, ImageFileType.Emf, ImageFileType.Wmf, ImageFileType.Dcm, ImageFileType.Dicom,
            ImageFileType.Emz, ImageFileType.Wmz, ImageFileType.Tga, ImageFileType.Jfif, ImageFileType.J2k
        });

    protected override void WriteOutput(IConvertibleDocument document, Stream output, CancellationToken cancellationToken = default)
    {
        // Only the two TIFF file types pass; any other format throws before the document is
        // touched.
        if (GetQuavaLioptions().Format != ImageFileType.Tif && GetQuavaLioptions().Format != ImageFileType.Tiff)
            throw new NotSupportedException("Saving complete document is only supported when converting to tiff");
        ImageQuavaLioptions options = (ImageQuavaLioptions) GetQuavaLioptions();
        DiagramDocumentInfoLoader diagram = (DiagramDocumentInfoLoader) document;
        PlatformID pid = Environment.OSVersion.Platform;
        // Unix and macOS take the frame-by-frame path, using the Save overload whose (diagram,
        // stream, page) order matches the Action the renderer expects.
        if (pid == PlatformID.Unix || pid == PlatformID.MacOSX)
        {
            ImageConverter.RenderTiffFrames<Ex.Diagram>(diagram.GetDiagram(), document.PageCount(), output, options,
                new Action<Ex.Diagram, Stream, int>(Save));
            return;
        }

        ImageSaveOptions saveOptions = Save(diagram.GetDiagram());
        using (var ms = new MemoryStream())
        {
            diagram.GetDiagram().Save(ms, saveOptions);
            // Rewinds the buffer so CopyTo starts from the first byte; without it nothing would be
            // copied.
            ms.Seek(0, SeekOrigin.Begin);
            ms.CopyTo(output);
        }
    }

    protected override void WriteOutputPage(IConvertibleDocument document, Stream output, int at, CancellationToken cancellationToken = default)
    {
        DiagramDocumentInfoLoader diagram = (DiagramDocumentInfoLoader) document;
        Save(diagram.GetDiagram(), at, output);
        // ConvertImage works on the output, which now holds the single rendered page.
        ImageConverter.ConvertImage(output, (ImageQuavaLioptions) GetQuavaLioptions());
    }

    private void Save(Ex.Diagram diagram, int at, Stream output)
    {
        ImageSaveOptions save = Save(diagram);
        // Pages arrive 1-based while PageIndex is 0-based, so page 1 maps to index 0; PageCount 1
        // limits the render to that page.
        save.PageIndex = at - 1;
        save.PageCount = 1;
        // Truncates the output so bytes left from a longer earlier write can't trail the new
        // image.
        output.SetLength(0);
        //work around exception on non-windows when writing to output directly
        using (var ms = new MemoryStream())
        {
            diagram.Save(ms, save);
            ms.Seek(0, SeekOrigin.Begin);
            ms.CopyTo(output);
        }
    }

    /// <summary>
    /// Reorders arguments so this method fits Action&lt;Diagram, Stream, int&gt; for
    /// RenderTiffFrames.
    /// </summary>
    private void Save(Ex.Diagram diagram, Stream output, int at)
    {
        Save(diagram, at, output);
    }
}
