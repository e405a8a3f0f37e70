/*
 * Frames and places a changed image on a document page. HighlightChange recomputes the item's
 * bounds from its style and the given top, picks a frame color by change type, and draws a
 * four-line frame on the page whose index comes from the state's end offset. It then stamps the
 * image itself through PlaceImage, which registers it with the session and stores a matching shape
 * style that callers read back through GetRenderTarget.
 */
using DraneZo;
using DraneZo.Facades;
using GalnoRas.Comparison.Options;
using System;

internal sealed class ChangeHighlighter
{
	private readonly ComparisonState state;

	private readonly Document document;

	/// <summary>
	/// Null until the first PlaceImage call, then replaced on every highlighted image.
	/// </summary>
	private ShapeStyleBase renderTarget;

	internal ChangeHighlighter(ComparisonState state, Document document)
	{
		this.state = state;
		this.document = document;
	}

	public ShapeStyleBase GetRenderTarget()
	{
		return this.renderTarget;
	}

	public void SetRenderTarget(ShapeStyleBase renderTarget)
	{
		this.renderTarget = renderTarget;
	}

	internal void HighlightChange(ChangeElement change, double top)
	{
		IDocumentMetrics image = change as IDocumentMetrics;
		// Bounds are rewritten before any branch reads Width, Height, Depth or Bottom, so the
		// frame and the placed image both use the recomputed values.
		AdjustBounds(image, top);
		// Branch order decides the color: an inserted item takes the inserted style even if it
		// also has style changes. Deleted items are framed only when ShowDeletedContent is set,
		// and style-changed items only when DetectStyleChanges is set and the change array is
		// non-empty.
		if (image != null && image.GetChangeType().Equals(ChangeType.Inserted))
		{
			Color color = Color.FromRgb(this.state.GetCompareOptions().InsertedItemStyle.FontColor);
			DrawFrame(this.document, this.state.GetEndOffset(), new double[]
			{
				image.Width(),
				image.Height(),
				image.Depth(),
				image.Bottom()
			}, color, image.GetChangeType());
		}
		else if (image != null && image.GetChangeType().Equals(ChangeType.Deleted) && this.state.GetCompareOptions().ShowDeletedContent)
		{
			Color color = Color.FromRgb(this.state.GetCompareOptions().DeletedItemStyle.FontColor);
			DrawFrame(this.document, this.state.GetEndOffset(), new double[]
			{
				image.Width(),
				image.Height(),
				image.Depth(),
				image.Bottom()
			}, color, image.GetChangeType());
		}
		else if (image != null && image.GetStyleChanges() != null && image.GetStyleChanges().Length > 0 && this.state.GetCompareOptions().DetectStyleChanges)
		{
			Color color = Color.FromRgb(this.state.GetCompareOptions().ChangedItemStyle.FontColor);
			DrawFrame(this.document, this.state.GetEndOffset(), new double[]
			{
				image.Width(),
				image.Height(),
				image.Depth(),
				image.Bottom()
			}, color, image.GetChangeType());
		}
		// Runs whichever branch was taken, so items left unframed, such as deletions with
		// ShowDeletedContent off, are still placed.
		this.PlaceImage(image, this.document, this.state.GetEndOffset(), top);
	}

	/// <summary>
	/// Example: top 100, thickness 2, radius 10 and opacity 1 give height 98, width 10, bottom 100
	/// and depth 11.
	/// </summary>
	private static void AdjustBounds(IDocumentMetrics image, double top)
	{
		image.SetHeight(top - image.Style().Thickness());
		image.SetWidth(image.Style().Radius());
		image.SetBottom(top);
		image.SetDepth(image.Style().Radius() + image.Style().Opacity());
	}

	/// <summary>
	/// bounds is read as left, top, right, bottom from indices 0 to 3, which matches the Width,
	/// Height, Depth, Bottom order that HighlightChange builds. Top and bottom move down by the top
	/// margin and left and right move left by the left margin, so with margins of 20 and 5 the
	/// example becomes left 5, right 6, top 118, bottom 120.
	/// </summary>
	private static void DrawFrame(Document document, int pageNumber, double[] bounds, Color color, ChangeType changeType)
	{
		double left = bounds[0];
		double right = bounds[2];
		double top = bounds[1] + document.Pages[pageNumber].PageInfo.Margin.Top;
		double bottom = bounds[3] + document.Pages[pageNumber].PageInfo.Margin.Top;
		left -= document.Pages[pageNumber].PageInfo.Margin.Left;
		right -= document.Pages[pageNumber].PageInfo.Margin.Left;
		Page page = document.Pages[pageNumber];
		double pageWidth = document.Pages[pageNumber].Rect.Width;
		double pageHeight = document.Pages[pageNumber].Rect.Height;
		// For these change types the graph height comes from PageInfo.Height instead of the page
		// rectangle.
		if (BoolArrays.AnyTrue(new bool[]
		{
			changeType == ChangeType.Deleted,
			changeType == ChangeType.Resized,
			changeType == ChangeType.ShiftedAndResized,
			changeType == ChangeType.MovedAndResized,
			changeType == ChangeType.Moved
		}))
		{
			pageHeight = (float)document.Pages[pageNumber].PageInfo.Height;
		}
		DraneZo.Drawing.Graph graph = new DraneZo.Drawing.Graph((float)pageWidth, (float)pageHeight);
		page.Paragraphs.Add(graph);
		graph.Top = 0.01;
		graph.Left = 0.01;
		// The horizontal edges overhang by one unit at each end so that the 2-point lines meet at
		// the corners.
		DraneZo.Drawing.Line line = new DraneZo.Drawing.Line(new float[]
		{
			(float)(left - 1.0),
			(float)top,
			(float)(right + 1.0),
			(float)top
		});
		line.GraphInfo.Color = color;
		line.GraphInfo.LineWidth = 2f;
		DraneZo.Drawing.Shape shape = line;
		graph.Shapes.Add(shape);
		line = new DraneZo.Drawing.Line(new float[]
		{
			(float)right,
			(float)top,
			(float)right,
			(float)bottom
		});
		line.GraphInfo.Color = color;
		line.GraphInfo.LineWidth = 2f;
		shape = line;
		graph.Shapes.Add(shape);
		line = new DraneZo.Drawing.Line(new float[]
		{
			(float)(right + 1.0),
			(float)bottom,
			(float)(left - 1.0),
			(float)bottom
		});
		line.GraphInfo.Color = color;
		line.GraphInfo.LineWidth = 2f;
		shape = line;
		graph.Shapes.Add(shape);
		line = new DraneZo.Drawing.Line(new float[]
		{
			(float)left,
			(float)bottom,
			(float)left,
			(float)top
		});
		line.GraphInfo.Color = color;
		line.GraphInfo.LineWidth = 2f;
		shape = line;
		graph.Shapes.Add(shape);
	}

	private void PlaceImage(IDocumentMetrics image, Document document, int pageNumber, double top)
	{
		PdfFileMend pdfFileMend = new PdfFileMend(document);
		// Rewinds the content stream so that AddImage reads it from the start.
		image.Content().Position = 0L;
		// The image rectangle runs from (width, top minus formatted height) to (width plus
		// formatted width, top), so its top edge lies on top.
		pdfFileMend.AddImage(image.Content(), pageNumber, (float)image.Width(), (float)(top - ((IImageSize)image.GetFormatting()).Height), (float)(image.Width() + ((IImageSize)image.GetFormatting()).Width), (float)top);
		this.state.GetSession().RegisterImage(image, pageNumber, ((IImageSize)image.GetFormatting()).Width, ((IImageSize)image.GetFormatting()).Height);
		string comments = "Image ) on page " + pageNumber + " was marked as " + image.GetChangeType() + ".";
		LoggerHub.LogTrace(comments);
		// The render target repeats that rectangle as x, y, width and height, with x and y
		// narrowed to float first.
		this.SetRenderTarget(this.state.GetTracker().CreateShapeStyle((double)((float)image.Width()), (double)((float)(top - ((IImageSize)image.GetFormatting()).Height)), ((IImageSize)image.GetFormatting()).Width, ((IImageSize)image.GetFormatting()).Height));
	}
}
