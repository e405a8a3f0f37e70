/*
 * Draws image watermarks on PDF pages as watermark annotations whose normal appearance paints a
 * form XObject that holds the image. ApplyTo either places one watermark or, when tile options are
 * set, moves the same watermark object to each computed tile point and adds one annotation per
 * tile. The renderer keeps a helper page for creating forms and an image cache keyed by watermark,
 * so one instance reuses both across calls.
 */
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Facades;
using DraneZo.Operators;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Pdf;
using GalnoRas.Watermark.Watermarks;
using GalnoRas.Watermark.Watermarks.Results;
using System.Collections.Generic;

/// <summary>
/// Renders image watermarks on pdf pages.
/// </summary>
internal sealed class PdfImageWatermarkRenderer : WatermarkRendererBase2, IWatermarkApplier2<ImageWatermark, PdfPage>, IWatermarkApplierBase
{
	private Page _page;
	/// <summary>
	/// Maps each watermark to the image first added for it, so later tiles or pages attach that
	/// same image instead of adding the stream again.
	/// </summary>
	private readonly Dictionary<ImageWatermark, XImage> _addedImages = new Dictionary<ImageWatermark, XImage>();

	public PdfImageWatermarkRenderer()
	{
	}

	public void ApplyTo(GalnoRas.Watermark.Watermark watermark, ContentPart page, SettingsCollection settings)
	{
		ApplyTo((ImageWatermark)watermark, (PdfPage)page, settings);
	}

	public void ApplyTo(ImageWatermark watermark, PdfPage page, SettingsCollection settings)
	{
		if (watermark.TileOptions != null)
		{
			// The watermark size is in pixels and is converted to points before tiling; the height
			// is passed ahead of the width.
			DoublePoint size = watermark.CreateOptions();
			double tileY = UnitConverter6.PixelsToPoints(size.GetY());
			size = watermark.CreateOptions();
			IEnumerator<Position2> enumerator = WatermarkTiler.ComputeTilePoints(watermark.TileOptions, page.Width, page.Height, tileY, UnitConverter6.PixelsToPoints(size.GetX()), watermark.RotateAngle, true).GetEnumerator();
			using (enumerator)
			{
				while (enumerator.MoveNext())
				{
					Position2 current = enumerator.Current;
					// Position and any rotation are written into the watermark itself, so after
					// the loop it holds the last tile's values.
					watermark.X = current.GetX();
					watermark.Y = current.GetY();
					if (current.GetZ().HasValue)
					{
						watermark.RotateAngle = current.GetZ().Value;
					}
					AddWatermark(watermark, page, settings);
				}
			}
		}
		else
		{
			AddWatermark(watermark, page, settings);
		}
	}

	/// <summary>
	/// Adds a single image watermark to the page.
	/// </summary>
	/// <param name="watermark">Image watermark to add.</param>
	/// <param name="page">PDF page on which the watermark is added.</param>
	/// <param name="settings">Settings with additional information about the watermark.</param>
	private void AddWatermark(ImageWatermark watermark, PdfPage page, SettingsCollection settings)
	{
		WatermarkAnnotation watermarkAnnotation = new WatermarkAnnotation(page.GetAsposePage(), page.GetAsposePage().MediaBox);
		// On first use a page is inserted and immediately deleted, leaving a helper page that
		// hosts the forms created below without changing the document's page count.
		if (_page == null)
		{
			Page page2 = page.GetContent3().GetZaldeTorocument().Pages.Insert(1);
			_page = page2;
			page.GetContent3().GetZaldeTorocument().Pages.Delete(1);
		}
		XForm xForm = XForm.CreateNewForm(_page, page.GetContent3().GetZaldeTorocument());
		if (_addedImages.ContainsKey(watermark))
		{
			ImageNameHelper.AddUniqueImage(xForm.Resources.Images, _addedImages[watermark]);
		}
		else
		{
			xForm.Resources.Images.Add(watermark.GetImage().ToStream());
			_addedImages.Add(watermark, xForm.Resources.Images[1]);
		}
		XImage xImage = xForm.Resources.Images[1];
		Rectangle rectangle = new Rectangle(0d, 0d, xImage.Width, xImage.Height, true);
		xForm.BBox = rectangle;
		// Scales the image to its own width and height, because a PDF image is painted into a unit
		// square.
		Matrix matrix = new Matrix(rectangle.Width, 0d, 0d, rectangle.Height, 0d, 0d);
		PdfWatermarkHelper.AppendFormXObject(xForm, matrix, xImage.Name);
		watermarkAnnotation.Opacity = watermark.Opacity;
		watermarkAnnotation.SetText(new FormattedText());
		XForm appearance = watermarkAnnotation.Appearance["N"];
		// Any GS operators in the annotation's appearance are collected before the contents are
		// cleared, and the first one found is reinserted at index 2 after the form is drawn.
		OperatorSelector selector = new OperatorSelector(new GS(string.Empty));
		appearance.Contents.Accept(selector);
		appearance.Contents.Clear();
		appearance.BBox = page.GetAsposePage().MediaBox;
		appearance.Resources.Forms.Add(xForm);
		WatermarkBase2 placement = watermark.BuildResult(new PdfPageSizeAdapter(page));
		placement.SetSize(new DoublePoint(UnitConverter6.PixelsToPoints(rectangle.Width), UnitConverter6.PixelsToPoints(rectangle.Height)));
		Matrix matrix2 = PdfWatermarkHelper.ComputeRotationMatrix(placement, rectangle.Width, rectangle.Height, page);
		// Combines the placement rotation matrix with the inverse of the page's own rotation
		// matrix.
		matrix2 = matrix2.Multiply(page.GetAsposePage().RotationMatrix.Reverse());
		PdfWatermarkHelper.AppendFormXObject(appearance, matrix2, xForm.Name);
		if (selector.Selected.Count > 0)
		{
			GS gs = (GS)selector.Selected[0];
			appearance.Contents.Insert(2, gs);
		}
		AttachAnnotation(watermarkAnnotation, page, settings);
		watermark.GetResults().Add(WatermarkResultFactory.CreateWatermarkResult(watermark, page.GetPageLimit(), WatermarkAlignment.Pdf, watermark.X, watermark.Y, rectangle.Width, rectangle.Height, WatermarkPosition.Default));
	}
}
