/*
 * Loads a page render job for a viewer, using view options.
 */
using GalnoRas.Viewer.Options;

internal interface IViewerLoader
{
	IPageRenderJob Load(IDocumentViewer viewer, ViewOptions options);
}
