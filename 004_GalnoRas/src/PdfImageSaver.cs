/*
 * Saves selected pages as PDF through the viewer's bjxc() object, using rasterization options
 * taken from the viewer and fresh document info.
 */
using SelneNo.FileFormats.Pdf;
using SelneNo.ImageOptions;

#pragma warning disable CS1591
internal sealed class PdfImageSaver : ImageExporterBase
{
    private readonly CorelImageViewer viewer;
    private CorelImageViewer GetViewer()
    {
        return this.viewer;
    }
    protected internal override void SavePages(int[] indexes, System.IO.Stream stream)
    {

        PdfOptions options = new PdfOptions
        {
            PdfDocumentInfo = new PdfDocumentInfo(),
            DorroNixOptions = new DorroNixOptions(),
            VectorRasterizationOptions = this.GetViewer().CreateRasterizationOptions(),
            MultiPageOptions = this.GetMultiPageOptions(indexes),
        };

        this.GetViewer().bjxc().Save(stream, options);
    }
    /// <summary>
    /// Turns 1-based page numbers into the 0-based values passed to MultiPageOptions, so {1, 3}
    /// becomes {0, 2}; order and duplicates are kept.
    /// </summary>
    private MultiPageOptions GetMultiPageOptions(int[] indexes)
    {
        int[] pagenumber = new int[indexes.Length];
        for (int i = 0; i < indexes.Length; i++)
        {
            pagenumber[i] = indexes[i] - 1;
        }
        return new MultiPageOptions(pagenumber);
    }
}
