/*
 * Saves one page of the viewer's document as PNG. It adds the viewer's rasterization options only
 * when the viewer reports a Corel format.
 */
using IO = System.IO;

internal sealed class PngPageSaver : ImageWriterBase
{
    private readonly CorelImageViewer viewer;

    private CorelImageViewer GetViewer() {
	    return viewer;
	}
	
	protected internal override void SavePage(int pageNumber, IO.Stream destination) {
        var imageSettings = new SelneNo.ImageOptions.PngOptions();
        if (GetViewer().IsCorelFormat()) {
            imageSettings.VectorRasterizationOptions = GetViewer().CreateRasterizationOptions();
        }

        // pageNumber is 1-based, so page 1 reads Pages[0].
        GetViewer().GetDocument().Pages[pageNumber - 1].Save(destination, imageSettings);
	}
}
