/*
 * Builds a fillable PDF from generated template page images. Each page gets its bitmap as a
 * full-page background, plus form fields placed where the page recognizer reports bubbles and text
 * areas. Page size comes from the bitmap's pixel size and the PdfConverter scales; the same scales
 * and the pixel height convert every recognized rectangle into PDF coordinates. The current page,
 * scales and bounds live in fields, so SetupPageSize must run before DrawBackground and DrawFields
 * on each page.
 */
using System.IO;
using System.Linq;
using Aspose.OMR.Buffers;
using Aspose.OMR.Generation;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Enums;
using DraneZo;
using DraneZo.Forms;
using DraneZo.Operators;
using Bitmap = System.Drawing.Bitmap;
using CheckBox = DraneZo.Forms.CheckboxField;
using Color = System.Drawing.Color;
using DrawingRectangle = System.Drawing.Rectangle;
using Graphics = System.Drawing.Graphics;
using ImageFormat = System.Drawing.Imaging.ImageFormat;


internal sealed class PdfBuilder
{
	private readonly GenerationResult _generationResult;
	private float _horizontalScale;
	private float _verticalScale;

	private double _pageWidth;
	private double _pageHeight;
	private int _pageHeightInteger;
	private Page _pdfPage;
	private Document _pdf;
	private Rectangle _targettedRectangle;

	public PdfBuilder(GenerationResult generationResult)
	{
		this._generationResult = generationResult;
	}

	private static Color TransparentColor = Color.Empty;
	private static PoolFactory _poolFactory = new PoolFactory();
	internal Document CreatePdf(OmrPage omrPage, Bitmap image)
	{
		_pdf = new Document();
		AssemblyProbe.Dispatch(_pdf, true, StringResolver.Lookup(-1098460048));
		
		_pdfPage = _pdf.Pages.Add();
		
		SetupPageSize(image);
		DrawBackground(image);
		DrawFields(omrPage, image);
		AssemblyProbe.Dispatch(_pdf, true, StringResolver.Lookup(-1098460048));
		return _pdf;
	}
	internal Document CreateMultipagePdf(TemplateDocument multipageTemplate)
	{
		
		_pdf = new Document();
		AssemblyProbe.Dispatch(_pdf, true, StringResolver.Lookup(-1098460048));
		
		for (int i = 0; i < multipageTemplate.Pages.Count; i++)
		{
			_pdfPage = _pdf.Pages.Add();
			
			// Images are taken by page index, so MultipageTemplateImages needs at least as many
			// entries as the template has pages.
			Bitmap image = _generationResult.MultipageTemplateImages[i];

			SetupPageSize(image);
			DrawBackground(image);
			DrawFields(multipageTemplate.Pages[i], image);	
		}
		AssemblyProbe.Dispatch(_pdf, true, StringResolver.Lookup(-1098460048));
		return _pdf;
	}

	private void DrawBackground(Bitmap image)
	{
		// The PNG is added to the page's image resources, then drawn under a transform; GSave and
		// GRestore keep that transform from affecting later content.
		MemoryStream imageHolder = new MemoryStream();
		try
		{
			image.Save(imageHolder, ImageFormat.Png);
			_pdfPage.Resources.Images.Add(imageHolder);

			
			
			double imageWidth = _pageWidth;
			double imageHeight = _pageHeight;

			_pdfPage.Contents.Add(new GSave());
			Rectangle imageRectangle = new(0,0, imageWidth, imageHeight, true);
			// The matrix [w, 0, 0, h, x, y] maps the image's unit square onto the page rectangle;
			// for a 595 by 842 page it scales by 595 and 842 from origin 0, 0.
			Matrix matrix = new(new[]
			{
				imageRectangle.URX - imageRectangle.LLX, 0,
				0, imageRectangle.URY - imageRectangle.LLY,
				imageRectangle.LLX, imageRectangle.LLY
			});
			
			_pdfPage.Contents.Add(new ConcatenateMatrix(matrix));

			// Using Count as the index selects the image added just above.
			XImage imageInPdf = _pdfPage.Resources.Images[_pdfPage.Resources.Images.Count];
			_pdfPage.Contents.Add(new Do(imageInPdf.Name));
			_pdfPage.Contents.Add(new GRestore());
		}
		finally
		{
			imageHolder.Dispose();
		}
	}

	private void SetupPageSize(Bitmap image)
	{
		// Both scales are reset, then read from the bitmap through a Graphics created on it.
		_horizontalScale = -1f;
		_verticalScale = -1f;
		using (Graphics graphics = Graphics.FromImage(image))
		{
			_horizontalScale = PdfConverter.GetHorizontalScale(image, graphics);
			_verticalScale = PdfConverter.GetVerticalScale(image, graphics);
		}
		
		DrawingRectangle field = new DrawingRectangle(0, 0, image.Width, image.Height); 

		_pageHeightInteger = image.Height;
		
		// The whole image rectangle in PDF units becomes both the page size and the bounds every
		// field must fit within.
		_targettedRectangle = PdfConverter.ToPdfRectangle(field, field.Height, _horizontalScale, _verticalScale);
		
		_pageWidth = _targettedRectangle.Width;
		_pageHeight = _targettedRectangle.Height;
		
		_pdfPage.SetPageSize(_pageWidth, _pageHeight);
	}

	private void DrawFields(OmrPage page, Bitmap image)
	{
		
		MemoryStream stream = new MemoryStream();
		try
		{
			image.Save(stream, ImageFormat.Png);
			stream.Seek(0, SeekOrigin.Begin);

			// The page bitmap is read back as a PNG stream so the recognizer can locate the areas
			// that receive fields.
			StreamBubbleSource reader = new StreamBubbleSource(_poolFactory, false);
			reader.SetStream(stream, "ignore");
			PageResources resources = reader.ReadItems().First() as PageResources;
			
			RecognitionPageProcessor processor = new RecognitionPageProcessor(page,
				resources,
				"ignore",
				"ignore",
				_poolFactory,
				null,
				FormValidationLogic.Ignore,
				false);

			// Handlers registered as completed add text boxes, and those registered as starting
			// add checkboxes; both receive a pixel rectangle and an element name.
			processor.AddCompletedHandler(new BubbleRecognizedHandler(DrawTextBoxField));
			processor.AddStartingHandler(new BubbleRecognizedHandler(DrawCheckBox));
			
			
			processor.Recognize(40);
			
		}
		finally
		{
			stream.Dispose();
		}
	}

	private void DrawTextBoxField(DrawingRectangle rectangle, string name)
	{
		// Uses the same pixel height and scales as the page rectangle, so field and page bounds
		// are in the same units.
		Rectangle pdfRectangle = PdfConverter.ToPdfRectangle(rectangle, _pageHeightInteger, _horizontalScale, _verticalScale);


		if (CheckBounds(_targettedRectangle, pdfRectangle) == false)
			return;

		TextBoxField field = new TextBoxField(_pdfPage, pdfRectangle);
		field.Name = name;
		field.Multiline = true;
		_pdf.Form.Add(field);
	}

	private void DrawCheckBox(DrawingRectangle rectangle, string name)
	{
		Rectangle pdfRectangle = PdfConverter.ToPdfRectangle(rectangle, _pageHeightInteger, _horizontalScale, _verticalScale);

		// Names are checked only against fields already on the current page; a repeated name is
		// dropped without notice.
		if (IsFieldNameAlreadyAdded(name))
			return;
		

		if (CheckBounds(_targettedRectangle, pdfRectangle) == false)
			return;

		

		CheckBox field = new CheckBox(_pdfPage, pdfRectangle);
		field.Name = name;
		field.Characteristics.Background = TransparentColor;
		_pdf.Form.Add(field);
	}

	private bool IsFieldNameAlreadyAdded(string name)
	{
		Field field = _pdfPage.FieldsInTabOrder.FirstOrDefault(x => x.Name.Equals(name));
		return field != null;
	}

	/// <summary>
	/// Accepts inputRect only when it lies entirely inside sourceRect, shared edges included; e.g.
	/// a field reaching URX 600 on a page with URX 595 is skipped.
	/// </summary>
	private bool CheckBounds(Rectangle sourceRect, Rectangle inputRect)
	{
		if (inputRect.LLX < sourceRect.LLX)
			return false;
		if (inputRect.LLY < sourceRect.LLY)
			return false;
		if (inputRect.URX > sourceRect.URX)
			return false;
		if (inputRect.URY > sourceRect.URY)
			return false;
		return true;
	}
}
