/*
 * Prepares a PdfViewHandler from a document viewer, view options, chosen page numbers, a logger
 * and a cancellation token.
 */
using System.Threading;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;

internal interface ConverterBase6
{
	PdfViewHandler Preconvert(IDocumentViewer fontStore, ViewOptions viewOptions, int[] pageNumbers, ILogger logger, CancellationToken cancellationToken);
}
