/*
 * Reports the page size and margins of a watermark PDF page in points. The page rectangle is read
 * once at construction, and each margin is the gap between it and the box chosen by the page
 * margin type, rotated by the page's rotation matrix.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class PdfPageSizeAdapter : PageMarginsBase
{
	private readonly GalnoRas.Watermark.Contents.Pdf.PdfPage page;

	private readonly DraneZo.Rectangle pageRectangle;

	public PdfPageSizeAdapter(GalnoRas.Watermark.Contents.Pdf.PdfPage pdfPage)
	{
		page = pdfPage;
		pageRectangle = page.GetPageRectangle();
	}

	[SpecialName]
	public override double __n8c1c01179ac58428adca3d99()
	{
		return pageRectangle.Width;
	}

	[SpecialName]
	public override double PageHeight()
	{
		return pageRectangle.Height;
	}

	[SpecialName]
	public override double LeftMargin()
	{
		// Example: a page rectangle LLX of 0 and a margin box LLX of 36 give a left margin of 36
		// points.
		return GetMarginRectangle().LLX - pageRectangle.LLX;
	}

	[SpecialName]
	public override double RightMargin()
	{
		return pageRectangle.URX - GetMarginRectangle().URX;
	}

	[SpecialName]
	public override double TopMargin()
	{
		return pageRectangle.URY - GetMarginRectangle().URY;
	}

	[SpecialName]
	public override double __nb8cb73bbaedef1b959c76832()
	{
		return GetMarginRectangle().LLY - pageRectangle.LLY;
	}

	[SpecialName]
	public override GalnoRas.Watermark.UnitOfMeasurement MeasureUnit()
	{
		return GalnoRas.Watermark.UnitOfMeasurement.Point;
	}

	[SpecialName]
	public override LengthUnit GetLayoutSettings()
	{
		return LengthUnit.Point;
	}

	private DraneZo.Rectangle GetMarginRectangle()
	{
		// Only BleedBox, TrimBox and ArtBox are supported; any other margin type throws
		// InvalidOperationException.
		DraneZo.Rectangle rectangle = page.GetContent3().PageMarginType switch
		{
			GalnoRas.Watermark.Contents.Pdf.PdfPageMarginType.BleedBox => page.GetAsposePage().BleedBox, 
			GalnoRas.Watermark.Contents.Pdf.PdfPageMarginType.TrimBox => page.GetAsposePage().TrimBox, 
			GalnoRas.Watermark.Contents.Pdf.PdfPageMarginType.ArtBox => page.GetAsposePage().ArtBox, 
			_ => throw new InvalidOperationException("Invalid PdfPageMarginType value."), 
		};
		// The chosen box is transformed by the rotation matrix on every call, so the margins
		// follow the page rotation.
		return page.GetAsposePage().RotationMatrix.Transform(rectangle);
	}
}
