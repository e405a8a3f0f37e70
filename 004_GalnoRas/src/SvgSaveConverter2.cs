/*
 * Saves project documents to SVG, either the whole project rendered as one page or a single chosen
 * page.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using PribeVik.Saving;
using GalnoRas.Conversion.FileTypes;

internal sealed class SvgSaveConverter2 : ConversionJob
{
    /// <summary>
    /// Pairs every type ProjectFileConverter can load with SVG as the target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo =
        ConversionJob.PairFileTypes(
            ProjectFileConverter.CanLoad,
            new FileType[] { PageDescriptionLanguageFileType.Svg });

    protected override void WriteOutput(
        IConvertibleDocument document,
        Stream output,
        CancellationToken token = default)
    {
        var project = (ProjectDocumentInfoProvider)document;
        var options = new SvgOptions();
        options.RenderToSinglePage = true;
        options.View = ProjectViewExtensions.ToProjectView(project.brsy());
        project.brsy().Save(output, (SimpleSaveOptions)options);
    }

    protected override void WriteOutputPage(
        IConvertibleDocument document,
        Stream output,
        int pageNumber,
        CancellationToken token = default)
    {
        var capture = new PageStreamCapture(pageNumber);
        var project = (ProjectDocumentInfoProvider)document;
        var options = new SvgOptions();
        options.View = ProjectViewExtensions.ToProjectView(project.brsy());
        options.PageSavingCallback = capture;
        options.RenderToSinglePage = false;
        // The save output itself is discarded into Stream.Null; the page data is taken from the
        // capture, which the saving callback fills.
        project.brsy().Save(Stream.Null, (SimpleSaveOptions)options);
        // Output is truncated first, so it must support SetLength, and the captured stream is
        // rewound before copying.
        output.SetLength(0L);
        capture.GetCapturedStream().Position = 0L;
        capture.GetCapturedStream().CopyTo(output);
        capture.Dispose();
    }
}
