/*
 * Exports a page as SVG by walking its elements as a visitor. Each callback is passed to a
 * graphics state tracker that writes into a report builder shared with this class. Export has the
 * paper accept this visitor and only then writes the report to the stream writer, so the report
 * holds whatever the walk produced.
 */
using System;
using System.IO;
using SelneNo;

internal sealed class SvgExportVisitor : ElementVisitor
{
	private readonly PaperSettings paper;

	private readonly ReportBuilder2 report;

	private readonly GraphicsStateTracker2 tracker;

	public SvgExportVisitor(PaperSettings paper, string options)
	{
		// Both arguments are checked before any state is built; options must be non-empty and is
		// given only to the tracker.
		if (paper == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312989576));
		}
		if (string.IsNullOrEmpty(options))
		{
			throw new ArgumentException(StringDecoder.DecodeString(312989599));
		}
		this.paper = paper;
		report = new ReportBuilder2();
		tracker = new GraphicsStateTracker2(report, options);
	}

	public void Export(Image image, StreamWriter writer)
	{
		paper.Accept(this);
		PrepareImage(image);
		report.WriteReport(writer);
	}

	public override void BeginPage(PaperSettings page)
	{
		tracker.BeginDocument(page.GetSize());
	}

	/// <summary>
	/// A group spans two callbacks: its element opens and its children are visited here, then
	/// RemovePath closes and finishes it, so the two calls must pair up.
	/// </summary>
	public override void AddPath(ShapeGroup2 group)
	{
		tracker.OpenElement(group);
		tracker.VisitChildren(group, this);
	}

	public override void RemovePath(ShapeGroup2 group)
	{
		tracker.CloseElement(group);
		tracker.FinishGroup(group);
	}

	/// <summary>
	/// Text has no closing callback, so its element is opened, written and closed in this one call.
	/// </summary>
	public override void ApplyState(TextShape2 text)
	{
		tracker.OpenElement(text);
		tracker.WriteText(text);
		tracker.CloseElement(text);
	}

	public override void AddClip(CompositeShape shape)
	{
		tracker.OpenElement(shape);
		tracker.BeginClip();
	}

	/// <summary>
	/// Clip output waits for removal: the clip path, then its content, then the clip end, and
	/// finally the element opened in AddClip is closed.
	/// </summary>
	public override void RemoveClip(CompositeShape shape)
	{
		tracker.WriteClipPath(shape);
		tracker.WriteClipContent(shape);
		tracker.EndClip(shape);
		tracker.CloseElement(shape);
	}

	/// <summary>
	/// A closed shape is bracketed by BeginShape here and EndShape in RemoveBrush.
	/// </summary>
	public override void AddBrush(ClosedShape shape)
	{
		tracker.BeginShape();
	}

	public override void RemoveBrush(ClosedShape shape)
	{
		tracker.EndShape(shape);
	}

	public override void ApplyOperation(PolylineShape polyline)
	{
		tracker.WritePoints(polyline.Points);
	}

	public override void ApplyFilter(BezierCurve2 curve)
	{
		tracker.WriteCurve(curve.Curve);
	}

	public override void ApplyStyle(PictureShape picture)
	{
		// The picture size is rounded before it is written along with the picture's origin and
		// stream.
		System.Drawing.SizeF size = SizeRounding.RoundSize(picture.Size);
		tracker.WriteImage(picture.Origin, size, picture.Stream);
	}

	private void PrepareImage(Image image)
	{
	}

	public override void EndPage(PaperSettings page)
	{
		tracker.EndDocument();
	}
}
