/*
 * Gives a document writer one shared context: the writer, its options, a graphics-state tracker
 * bound to this context, an error checker and a depth counter. Most getters forward to the writer.
 * Dispose releases only what the writer's GetPageLayout returns.
 */
using System;

internal sealed class RenderContext2 : IDisposable
{
	private int depth;

	private readonly PdfWriter writer;

	private readonly GraphicsStateTracker stateTracker;

	private readonly PdfDocumentOptions options;

	private ErrorChecker errorChecker;

	public RenderContext2(PdfWriter context, PdfDocumentOptions scopeInfo)
	{
		writer = context;
		// The tracker receives this context before options and errorChecker are assigned, so
		// reading them in its constructor would see null.
		stateTracker = new GraphicsStateTracker(this);
		options = scopeInfo;
		errorChecker = new ErrorChecker();
	}

	internal int NextDepth()
	{
		// Pre-increments, so the first call returns 1.
		return depth = depth + 1;
	}

	internal PdfDocumentOptions GetOptions()
	{
		return options;
	}

	internal ResourceRegistry GetReader()
	{
		return writer.GetPageLayout();
	}

	internal TextSectionWriter GetWriter()
	{
		return writer.GetPageTreeRoot();
	}

	internal ItemRegistry GetSink()
	{
		return writer.GetCatalog();
	}

	internal OutlineTree GetSource()
	{
		return writer.GetResources();
	}

	internal DocumentProperties GetFilter()
	{
		return writer.GetDocInfo();
	}

	internal RecordGroup GetTransform()
	{
		return writer.GetOutlineTree();
	}

	internal StandardSecurityHandler GetBrush()
	{
		return writer.GetAnnotation();
	}

	internal GraphicsStateTracker GetAdapter()
	{
		return stateTracker;
	}

	internal bool IsEnabled()
	{
		return options.anqw();
	}

	internal PdfWriter GetContext()
	{
		return writer;
	}

	internal ErrorChecker GetCache()
	{
		return errorChecker;
	}

	public void Dispose()
	{
		if (GetReader() != null)
		{
			GetReader().Dispose();
		}
	}
}
