/*
 * Serves a loaded document to the viewer, with page count, view option updates and the page list
 * all read through GetDocument. Loading is handed to a call on ResourceLoader5, which receives
 * this handler, both option objects and the cancellation token.
 */
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using System.Collections.Generic;
using System.Threading;

internal sealed class ViewerPageHandler : DocumentLoader7<VCardHtmlRenderer>
{
	protected override int __na2a5b52421fcb46f0bbadd58()
	{
		return GetDocument().GetPageCount();
	}

	protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
	{
		ResourceLoader5.bsfj().bxlx(ResourceLoader5.bsfh(), "^R1XbR@'J$", new object[] { this, loadOptions, viewOptions, cancellationToken });
	}

	public override void ViewDocument(BaseViewOptions viewOptions)
	{
		GetDocument().UpdateViewOptions(viewOptions);
	}

	/// <summary>
	/// The cancellation token is passed through to GetPages when the page list is built.
	/// </summary>
	protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
	{
		List<Page> pages = GetPageList(cancellationToken);
		return new ViewInfo(FileType(), pages);
	}

	private List<Page> GetPageList(CancellationToken cancellation)
	{
		return GetDocument().GetPages(cancellation);
	}
}
