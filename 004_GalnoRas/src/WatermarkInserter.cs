/*
 * Inserts a semi-transparent red text-art shape carrying an evaluation notice at the top center of
 * the first page. The shape is page-relative and has no text wrapping. It is placed at the very
 * start of the first section's body, and the section and body are created if missing.
 */
using System;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class WatermarkInserter
{
	internal static void AddEvaluationWatermark(Document document)
	{
		// The year comes from the system clock when the method runs.
		string text = "Evaluation only. Created with GalnoRas.Comparison for .NET.\r Copyright 2013-" + DateTime.Now.Year + " Example Software Inc.";
		Shape shape = new Shape(document, ShapeType.TextPlainText);
		TextPath textPath = shape.TextPath;
		textPath.Text = text;
		shape.Width = 500.0;
		shape.Height = 50.0;
		shape.Fill.Color = Color.Red;
		shape.StrokeColor = Color.Red;
		shape.Font.Size = 16.0;
		// Fill and stroke are both at 0.3 opacity, so the text does not hide the content beneath
		// it.
		shape.Fill.Opacity = 0.3;
		shape.Stroke.Opacity = 0.3;
		shape.RelativeHorizontalPosition = RelativeHorizontalPosition.Page;
		shape.RelativeVerticalPosition = RelativeVerticalPosition.Page;
		shape.WrapType = WrapType.None;
		shape.VerticalAlignment = VerticalAlignment.Top;
		shape.HorizontalAlignment = HorizontalAlignment.Center;
		Paragraph paragraph = new Paragraph(document);
		paragraph.AppendChild(shape);
		if (document.Sections.Count == 0)
		{
			document.Sections.Add(new Section(document));
		}
		if (document.Sections[0].Body == null)
		{
			document.Sections[0].AppendChild(new Body(document));
		}
		// The new paragraph is used only when the body is empty or has no paragraph.
		if (document.Sections[0].Body.Count == 0)
		{
			document.Sections[0].Body.AppendChild(paragraph);
		}
		else if (document.Sections[0].Body.FirstParagraph == null)
		{
			document.Sections[0].Body.InsertBefore(paragraph, document.Sections[0].Body.FirstChild);
		}
		else
		{
			// Otherwise the shape goes into the existing first paragraph before its first child,
			// and the new paragraph is left unused.
			document.Sections[0].Body.FirstParagraph.InsertBefore(shape, document.Sections[0].Body.FirstParagraph.FirstChild);
		}
	}
}
