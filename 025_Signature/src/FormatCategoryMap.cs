using System.Collections.Generic;

/// <summary>
/// Determines the type of document by its extension. 
/// </summary>
internal sealed class FormatCategoryMap
{
    private static readonly Dictionary<FileFormat,int> categories;
    
    /// <summary>
    /// Initializes static members of the class.
    /// </summary>
    static FormatCategoryMap()
    {
        // Add throws on a duplicate format. Because this runs in the static constructor, a
        // duplicate would make every use of the class fail with a type-initialization error.
        categories = new Dictionary<FileFormat,int>();
        InitializeMappings();
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="FormatCategoryMap" /> class.
    /// </summary>
    public FormatCategoryMap()
    {}
    
    /// <summary>
    /// Initializes mappings between file extensions and document types. 
    /// </summary>
    private static void InitializeMappings()
    {
        // Word processing 
        categories.Add(FileFormat.Doc, 1);
        categories.Add(FileFormat.Docm, 1);
        categories.Add(FileFormat.Docx, 1);
        categories.Add(FileFormat.Dot, 1);
        categories.Add(FileFormat.Dotm, 1);
        categories.Add(FileFormat.Dotx, 1);
        categories.Add(FileFormat.Rtf, 1);
        categories.Add(FileFormat.Txt, 1);
        categories.Add(FileFormat.Odt, 1);
        categories.Add(FileFormat.Ott, 1);
        categories.Add(FileFormat.Htm, 1);
        categories.Add(FileFormat.Html, 1);
        categories.Add(FileFormat.Mobi, 1);

        // Spreadsheet 
        categories.Add(FileFormat.Xls, 4);
        categories.Add(FileFormat.Xlsx, 4);
        categories.Add(FileFormat.Xlsm, 4);
        categories.Add(FileFormat.Xlsb, 4);
        categories.Add(FileFormat.Csv, 4);
        categories.Add(FileFormat.Xls2003, 4);
        categories.Add(FileFormat.Ods, 4);
        categories.Add(FileFormat.Ots, 4);
        categories.Add(FileFormat.Xltx, 4);
        categories.Add(FileFormat.Xltm, 4);

        // Presentations 
        categories.Add(FileFormat.Ppt, 3);
        categories.Add(FileFormat.Pps, 3);
        categories.Add(FileFormat.Pptx, 3);
        categories.Add(FileFormat.Ppsx, 3);
        categories.Add(FileFormat.Odp, 3);
        categories.Add(FileFormat.Otp, 3);
        categories.Add(FileFormat.Potx, 3);
        categories.Add(FileFormat.Potm, 3);
        categories.Add(FileFormat.Pptm, 3);
        categories.Add(FileFormat.Ppsm, 3);

        // PDF and other fixed-layout documents 
        categories.Add(FileFormat.Pdf, 2);
        categories.Add(FileFormat.Epub, 2);
        categories.Add(FileFormat.Tex, 2);
        categories.Add(FileFormat.Xml, 2);
        categories.Add(FileFormat.Ps, 2);
        categories.Add(FileFormat.Xps, 5);

        // Images 
        categories.Add(FileFormat.Tiff, 5);
        categories.Add(FileFormat.Tif, 5);
        categories.Add(FileFormat.Jpeg, 5);
        categories.Add(FileFormat.Jpg, 5);
        categories.Add(FileFormat.Png, 5);
        categories.Add(FileFormat.Gif, 5);
        categories.Add(FileFormat.Bmp, 5);
        categories.Add(FileFormat.Ico, 5);
        categories.Add(FileFormat.Psd, 5);
        categories.Add(FileFormat.Djvu, 5);
        categories.Add(FileFormat.Wmf, 5);
        categories.Add(FileFormat.Emf, 5);
        categories.Add(FileFormat.Dcm, 5);
        categories.Add(FileFormat.Webp, 5);
        categories.Add(FileFormat.Dng, 5);
        categories.Add(FileFormat.Svg, 5);
        categories.Add(FileFormat.Jp2, 5);
        categories.Add(FileFormat.Odg, 5);
        categories.Add(FileFormat.J2c, 5);
        categories.Add(FileFormat.J2k, 5);
        categories.Add(FileFormat.Jpx, 5);
        categories.Add(FileFormat.Jpf, 5);
        categories.Add(FileFormat.Jpm, 5);
        categories.Add(FileFormat.Eps, 5);

        // Email messages 
        categories.Add(FileFormat.Msg, 6);
        categories.Add(FileFormat.Eml, 6);
        categories.Add(FileFormat.Emlx, 6);
        categories.Add(FileFormat.Mht, 6);

        // Visio 
        categories.Add(FileFormat.Vsd, 7);
        categories.Add(FileFormat.Vsdx, 7);
        categories.Add(FileFormat.Vss, 7);
        categories.Add(FileFormat.Vst, 7);
        categories.Add(FileFormat.Vsx, 7);
        categories.Add(FileFormat.Vtx, 7);
        categories.Add(FileFormat.Vdw, 7);
        categories.Add(FileFormat.Vdx, 7);
        categories.Add(FileFormat.Vssx, 7);
        categories.Add(FileFormat.Vstx, 7);
        categories.Add(FileFormat.Vsdm, 7);
        categories.Add(FileFormat.Vssm, 7);
        categories.Add(FileFormat.Vstm, 7);

        // Project 
        categories.Add(FileFormat.Mpt, 8);
        categories.Add(FileFormat.Mpp, 8);
        
        // Autodesk 
        categories.Add(FileFormat.Dxf, 9);
        categories.Add(FileFormat.Dwg, 9);
        categories.Add(FileFormat.Dgn, 9);
        categories.Add(FileFormat.Dwf, 9);
        categories.Add(FileFormat.Stl, 9);
        categories.Add(FileFormat.Ifc, 9);

        // One note file format
        categories.Add(FileFormat.One, 10);
    }
    
    /// <summary>
    /// Gets id of the document type by file extension. 
    /// Returns -1 if there is no mapping between the type and extension.
    /// </summary>
    /// <param name="extension">The file extension.</param>
    /// <returns>The document type.</returns>
    public int GetCategory(string extension)
    {
        FileFormat format = DocumentFormatRegistry.ParseFormat(extension);
        return this.GetCategory(format);
    }
    
    /// <summary>
    /// Gets id of the document type by file type. 
    /// Returns -1 if there is no mapping between the type and extension.
    /// </summary>
    /// <param name="type">The file type.</param>
    /// <returns>The document type.</returns>
    public int GetCategory(FileFormat type)
    {
        // Unmapped formats give -1 rather than throwing.
        if (!categories.ContainsKey(type))
        {
            return -1;
        }
        return categories[type];
    }
    
    /// <summary>
    /// Gets all mapped file types by document type ID.
    /// </summary>
    /// <param name="id">The type ID.</param>
    /// <returns>The array of types.</returns>
    public FileFormat[] GetFormats(int id)
    {
        List<FileFormat> formats = new List<FileFormat>();
        // The order follows dictionary enumeration. An unknown id yields an empty array.
        foreach (KeyValuePair<FileFormat, int> pair in categories)
        {
            if (pair.Value == id)
            {
                formats.Add(pair.Key);
            }
        }
        return formats.ToArray();
    }
}
/// <summary>
/// Provides functionality for the apply grayscale filter.
/// </summary>
internal sealed class GrayscaleImageProcessor : ImageEffectBase
{
    /// <summary>
    /// Apply grayscale filter and returns stream with painted image.
    /// </summary>
    /// <param name="options">The sign options object.</param>
    /// <param name="sourceStream">The source document stream.</param>
    /// <returns>The painted image.</returns>
    public System.IO.Stream  ToGrayscale(GalnoRas.Signature.Options.SignOptions options, System.IO.Stream sourceStream)
    {
        System.Drawing.Image image;
        System.Drawing.Bitmap bitmap;
        System.IO.Stream result;
		
		GalnoRas.Signature.Options.ImageAppearance appearance = options.Appearance as GalnoRas.Signature.Options.ImageAppearance;
		
		result = null;
		if (appearance != null && appearance.UsesGrayscale())
		{
			// The image is copied into a new Bitmap because SetPixel throws on indexed pixel
			// formats. The copy uses a 32-bit ARGB format.
			image = System.Drawing.Image.FromStream(sourceStream);
			using (image)
			{
				bitmap = new System.Drawing.Bitmap(image);
				using (bitmap)
				{
					result = new System.IO.MemoryStream();
					for (int x = 0; x < bitmap.Width; x++)
					{
						for (int y = 0; y < bitmap.Height; y++)
						{
							int gray = 0;
                            System.Drawing.Color color = bitmap.GetPixel(x, y);
                            // Plain channel average, truncated; alpha is kept. For example, pure
                            // red (255,0,0) becomes gray 85.
                            gray = (color.R + color.G + color.B) / 3;
							bitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(color.A, gray, gray, gray));
						}
					}
					// The output is always PNG whatever the input format. The returned stream is
					// left positioned at its end.
					bitmap.Save(result, System.Drawing.Imaging.ImageFormat.Png);
				}
			}
		}
		// Null when the appearance is not an ImageAppearance or grayscale is off, so callers must
		// handle null.
		return result;
    }
}
internal sealed class UnusedPlaceholder
{
}
/// <summary>
/// The class provides functionality to verify document with QR code
/// </summary>
internal sealed class PdfQrCodeVerifier : SingletonBase<PdfQrCodeVerifier>, IVerifier
{
    /// <summary>
    /// Checks document for presence a QR-code-based marks on the specified fragments of a document.
    /// </summary>
    /// <param name="verifyProcess">The verification process.</param>
    /// <returns>
    /// <c>true</c> if the document contains one or more QR-code-based marks; otherwise, <c>false</c>.
    /// </returns>
    public bool VerifyQrCodes(VerifyOptionsHolder verifyProcess)
    {
        DraneZo.Document document = verifyProcess.GetDocument() as DraneZo.Document;
        if (document != null)
        {
            foreach (GalnoRas.Signature.Options.VerifyOptions verifyOptions in verifyProcess.VerifyOptions().czb())
            {
                GalnoRas.Signature.Options.PDFVerifyQRCodeOptions options =
                    verifyOptions as GalnoRas.Signature.Options.PDFVerifyQRCodeOptions;
                
                if (options != null)
                {
                    // Starts each option as invalid, so an option with no pages to check stays
                    // false.
                    options.SetValid(false);
                    System.Collections.Generic.List<int> pages = options.GetPageNumbers(document.Pages.Count);
                    if (pages != null && pages.Count > 0)
                    {
                        options.SetValid(options.HasPageSelection());
                        foreach (int index in pages)
                        {
                            // Pages are combined with AND when pages are selected and with OR
                            // otherwise. The flag starts true or false to match, and once the
                            // result is settled the remaining pages are not checked. For example,
                            // with pages 1, 2 and 3 and a match only on page 2: with a selection,
                            // page 1 fails and the result is false; without one, page 2 succeeds
                            // and page 3 is skipped.
                            bool isValid = (options.HasPageSelection() && options.IsValid) || (!options.HasPageSelection() && !options.IsValid);
                            options.SetValid(isValid ? VerifyPage(options, document.Pages[index]) : options.IsValid);
                            // Progress is raised for every listed page, including pages skipped
                            // once the result is settled.
                            verifyProcess.RaiseProgress();
                        }
                    }
                }
            }
        }
        return verifyProcess.VerifyOptions().IsValid;
    }
    
    /// <summary>
    /// Verifies the specified PDF page for being valid or not.
    /// </summary>
    /// <param name="options">The option.</param>
    /// <param name="page">The PDF page.</param>
    /// <returns>
    /// <c>true</c> if verification is successful; otherwise, <c>false</c>.
    /// </returns>
    private bool VerifyPage(GalnoRas.Signature.Options.PDFVerifyQRCodeOptions options, DraneZo.Page page)
    {
        // An empty Text fails the page without scanning its images. A page with no images also
        // yields false.
        bool result = !string.IsNullOrEmpty(options.Text);
        if (result)
        {
            bool found = false;
            foreach (DraneZo.XImage image in page.Resources.Images)
            {
                using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
                {
                    // Each embedded image is re-encoded as PNG before barcode detection. The loop
                    // stops at the first image whose QR code matches.
                    image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    found = BarcodeHelper.VerifyQRCode(stream, options);
                }
                if (found)
                {
                    break;
                }
            }
            result = found;
        }
        return result;
    }
}
/// <summary>
/// Provides a base for values that can be neither read nor written directly.
/// </summary>
internal abstract class ValueAccessorBase : Variant
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ValueAccessorBase" /> class.
    /// </summary>
    protected ValueAccessorBase()
    {}
    
    /// <summary>
    /// Value and SetValue2 always throw, yet HasValue reports true, so callers must not read Value
    /// on the strength of HasValue alone.
    /// </summary>
    public override object Value()
    {
        throw new System.InvalidOperationException();
	}
    
    public override void SetValue2(object value)
    {
        throw new System.InvalidOperationException();
	}
    
    public override bool HasValue()
    {
        return true;
    }
}
/// <summary>
/// Provides stamp line functionality used by visible signatures.
/// </summary>
internal sealed class StampLineRenderer3 : StampElement
{
    private GalnoRas.Signature.Domain.StampLine line;
    private int lineWidth;
    internal System.Drawing.Rectangle Bounds;

    internal double Scale = 1;

    /// <summary>
    /// Initializes a new instance of the <see cref="StampLineRenderer3"/> class.
    /// </summary>
    /// <param name="line">The stamp line to be used as template.</param>
    /// <param name="position">The area where the stamp line will be positioned.</param>
    /// <param name="margin">The margin.</param>
    /// <param name="scale">The scale factor.</param>
    public StampLineRenderer3(GalnoRas.Signature.Domain.StampLine line, System.Drawing.Rectangle position, ref int margin, double scale = 1)
    {
        this.SetLine2(line);
        this.Scale = scale;

        this.lineWidth = DrawingHelpers2.ScaleInt(this.Line2().Height, this.Scale);
        // The margin is shared through ref, so each line built after this one sits inside it. For
        // example, a 200×100 area with margin 0 and a line height of 10 gives margin 10 and Bounds
        // (10,10,180,80). A next line of height 5 then gives margin 15 and Bounds (15,15,170,70).
        margin += lineWidth;

        this.Bounds = new System.Drawing.Rectangle(margin, margin, position.Width - margin * 2, position.Height - margin * 2);
    }

    /// <summary>
    /// Gets the stamp line.
    /// </summary>
    /// <returns>The stamp line.</returns>
    internal GalnoRas.Signature.Domain.StampLine Line2()
    {
        return this.line;
    }

    /// <summary>
    /// Sets the stamp line.
    /// </summary>
    /// <param name="value">The stamp line.</param>
    private void SetLine2(GalnoRas.Signature.Domain.StampLine value)
    {
        this.line = value;
    }

    /// <summary>
    /// Draw the stamp line on specified <see cref="T:System.Drawing.Graphics"/>.
    /// </summary>
    /// <param name="graphics">The <see cref="T:System.Drawing.Graphics"/> where stamp line wiil draw.</param>
    public void Draw(System.Drawing.Graphics graphics)
    {
        // The pen is centred half a line width outside Bounds, so a pen of width lineWidth fills
        // the band between Bounds and the previous margin. With odd widths the integer half shifts
        // the stroke by half a pixel.
        int offset = lineWidth / 2;

        System.Drawing.Point[] points =
            { new System.Drawing.Point(this.Bounds.X - offset, this.Bounds.Y - offset),
            new System.Drawing.Point(this.Bounds.X + this.Bounds.Width + offset, this.Bounds.Y - offset),
            new System.Drawing.Point(this.Bounds.X + this.Bounds.Width + offset, this.Bounds.Y + this.Bounds.Height + offset),
            new System.Drawing.Point(this.Bounds.X - offset, this.Bounds.Y + this.Bounds.Height + offset) };

        // Color equality also compares the known-color name. Only the named Transparent color
        // skips the fill; an ARGB color with zero alpha is still drawn.
        if ((this.Line2().BackgroundColor != System.Drawing.Color.Transparent))
        {
            System.Drawing.Pen backgroundPen = new System.Drawing.Pen(this.Line2().BackgroundColor, this.lineWidth);
            graphics.DrawPolygon(backgroundPen, points);
            backgroundPen.Dispose();
        }
        // The text runs along a rectangle moved outward by the indent; a negative indent moves it
        // inward. For example, Bounds of 180×80 with an indent of 3 give 186×86. Text is skipped
        // when the result has no area.
        int textIndent = DrawingHelpers2.ScaleInt(Line2().TextBottomIntent, this.Scale);
        System.Drawing.Rectangle textRect = new System.Drawing.Rectangle(this.Bounds.X - textIndent, this.Bounds.Y - textIndent, this.Bounds.Width + textIndent * 2, this.Bounds.Height + textIndent * 2);
        if ((textRect.Width > 0 && textRect.Height > 0))
        {
            offset = textIndent;
            points =
                new[] { new System.Drawing.Point(this.Bounds.X - offset, this.Bounds.Y - offset),
            new System.Drawing.Point(this.Bounds.X + this.Bounds.Width + offset, this.Bounds.Y - offset),
            new System.Drawing.Point(this.Bounds.X + this.Bounds.Width + offset, this.Bounds.Y + this.Bounds.Height + offset),
            new System.Drawing.Point(this.Bounds.X - offset, this.Bounds.Y + this.Bounds.Height + offset) };
            TextOnPathRenderer renderer = new TextOnPathRenderer();
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath.AddPolygon(points);
            System.Drawing.PointF[] tpoints = renderer.GetPathOutline(graphicsPath);
            renderer.Anchor = TextOnPathRenderer.VerticalAnchor.Top;
            renderer.Alignment = TextOnPathRenderer.TextAlignment2.Far;
            int textCount = tpoints.Length;
            var font = DrawingHelpers2.CreateScaledFont(this.Line2().Font, this.Scale);
            renderer.TextColor = this.Line2().TextColor;
            renderer.DrawTextAlongPath(this.Line2().Text, font, tpoints, textCount, graphics, this.Line2().TextRepeatType);
            font.Dispose();
            graphicsPath.Dispose();
        }

        // Borders are drawn after the fill and the text, so they paint over both.
        if (this.Line2().OuterBorder != null && this.Line2().OuterBorder.cbm())
        {
            float weight = DrawingHelpers2.ScaleFloat(this.Line2().OuterBorder.Weight, this.Scale);
            float tmp = Bounds.Width + lineWidth * 2 - weight;
            float tmp1 = Bounds.Height + lineWidth * 2 - weight;
            if (tmp > 0 && tmp1 > 0)
            {
                System.Drawing.Pen borderPen = new System.Drawing.Pen(this.Line2().OuterBorder.Color, weight);
                // Normal and Simple draw a solid line. Every other style gets a dash pattern.
                if (this.Line2().OuterBorder.Style != GalnoRas.Signature.Domain.LineStyle.Normal
                    && this.Line2().OuterBorder.Style != GalnoRas.Signature.Domain.LineStyle.Simple)
                {
                    borderPen.DashPattern = DashPatternProvider.GetDashArray(this.Line2().OuterBorder.Style);
                }

                // Places the outer edge of the border pen on the outer edge of the band. For
                // example, with lineWidth 10 and weight 4, the offset is 8 and the stroke covers 6
                // to 10 pixels outside Bounds.
                offset = (int)(lineWidth - (weight / 2));

                System.Drawing.Point[] points1 =
                    { new System.Drawing.Point(this.Bounds.X - offset, this.Bounds.Y - offset),
                new System.Drawing.Point(this.Bounds.X + this.Bounds.Width + offset, this.Bounds.Y - offset),
                new System.Drawing.Point(this.Bounds.X + this.Bounds.Width + offset, this.Bounds.Y + this.Bounds.Height + offset),
                new System.Drawing.Point(this.Bounds.X - offset, this.Bounds.Y + this.Bounds.Height + offset) };

                graphics.DrawPolygon(borderPen, points1);
                borderPen.Dispose();
            }
        }

        if (this.Line2().InnerBorder != null && this.Line2().InnerBorder.cbm())
        {
            float weight = DrawingHelpers2.ScaleFloat(this.Line2().InnerBorder.Weight, this.Scale);
            int tmp = Bounds.Width;
            int tmp1 = Bounds.Height;
            if (tmp > 0 && tmp1 > 0)
            {
                System.Drawing.Pen borderPen = new System.Drawing.Pen(this.Line2().InnerBorder.Color, weight);
                if (this.Line2().InnerBorder.Style != GalnoRas.Signature.Domain.LineStyle.Normal
                    && this.Line2().InnerBorder.Style != GalnoRas.Signature.Domain.LineStyle.Simple)
                {
                    borderPen.DashPattern = DashPatternProvider.GetDashArray(this.Line2().InnerBorder.Style);
                }

                // Places the border pen just outside Bounds, so its inner edge lies on the inner
                // edge of the band.
                offset = (int)(weight / 2);

                System.Drawing.Point[] points1 =
                    { new System.Drawing.Point(this.Bounds.X - offset, this.Bounds.Y - offset),
                new System.Drawing.Point(this.Bounds.X + this.Bounds.Width + offset, this.Bounds.Y - offset),
                new System.Drawing.Point(this.Bounds.X + this.Bounds.Width + offset, this.Bounds.Y + this.Bounds.Height + offset),
                new System.Drawing.Point(this.Bounds.X - offset, this.Bounds.Y + this.Bounds.Height + offset) };

                graphics.DrawPolygon(borderPen, points1);
                borderPen.Dispose();
            }
        }
    }
    
    /// <summary>
    /// Get the stamp line.
    /// </summary>
    /// <returns>The stamp line.</returns>
    public GalnoRas.Signature.Domain.StampLine Line()
    {
        return this.Line2();
    }
    
    /// <summary>
    /// Gets <see cref="T:System.Drawing.Drawing2D.GraphicsPath"/> for specified <see cref="T:System.Drawing.Rectangle"/>.
    /// </summary>
    /// <param name="tmpRect">The rectangle.</param>
    /// <returns></returns>
    public System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.Rectangle tmpRect)
    {
        // Builds a closed rectangle path from the four corners of the rectangle.
        System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        System.Drawing.Point[] points =
                    { new System.Drawing.Point(tmpRect.X, tmpRect.Y),
            new System.Drawing.Point(tmpRect.X + tmpRect.Width, tmpRect.Y),
            new System.Drawing.Point(tmpRect.X + tmpRect.Width, tmpRect.Y + tmpRect.Height),
            new System.Drawing.Point(tmpRect.X, tmpRect.Y + tmpRect.Height) };
        graphicsPath.AddPolygon(points);
        return graphicsPath;
    }
}
/// <summary>
/// Class supports sign functionality for spreadsheets documents
/// </summary>
internal sealed class CellsSignatureApplier : SingletonBase<CellsSignatureApplier>, ISignHandler
{
    /// <summary>
    /// Sign specified workbook document
    /// </summary>
    /// <param name="process">Instance DigitalSigning process</param>
    public void ApplySignatures(SigningContext process)
    {
        Aspose.Cells.Workbook workbook = process.GetDocument() as Aspose.Cells.Workbook;
        if (workbook != null)
        {
            //Remove old signatures
            workbook.RemoveDigitalSignature();
		
            Aspose.Cells.DigitalSignatures.DigitalSignatureCollection signs = workbook.GetDigitalSignature();
			
            if (signs == null)
            {
                signs = new Aspose.Cells.DigitalSignatures.DigitalSignatureCollection();
            }
            foreach (GalnoRas.Signature.Options.SignOptions options in process.dik().cxd())
            {
                // Every option in this collection must be CellsSignDigitalOptions; any other type
                // makes this line throw. The loop below, by contrast, skips other types.
                Aspose.Cells.DigitalSignatures.DigitalSignature sign = (options as GalnoRas.Signature.Options.CellsSignDigitalOptions).CreateDigitalSignature();
                signs.Add(sign);
				process.RaiseProgress();
            }
            workbook.SetDigitalSignature(signs);
			
			// Pictures with signature lines are added only when dpu() returns true.
			if(process.dik().dpu())
			{
				foreach (GalnoRas.Signature.Options.SignOptions options in process.dik().cxd())
				{
					GalnoRas.Signature.Options.CellsSignDigitalOptions cellsOptions = options as GalnoRas.Signature.Options.CellsSignDigitalOptions;
					if (cellsOptions != null && cellsOptions.HasDigitalAppearance())
					{
						GalnoRas.Signature.Options.DigitalSignatureAppearance appearance = cellsOptions.Appearance as GalnoRas.Signature.Options.DigitalSignatureAppearance;
						if (appearance != null)
						{
                            // The signature-line picture is always placed on the first worksheet.
                            Aspose.Cells.Worksheet worksheet = workbook.Worksheets[0];
							
							System.IO.Stream stream = cellsOptions.EnsureImageStream();
							if (stream == null)
							{
								// Without an image, a blank 1×1 PNG is used so the signature line
								// still has a picture to attach to.
								stream = new System.IO.MemoryStream();
                                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1))
                                {
                                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                                    stream.Position = 0;
                                }
							}
							PageMargins point = CellAnchorCalculator.CalculateCellAnchor(worksheet, cellsOptions);
                            int pictureIndex = worksheet.Pictures.Add(point.Left(), point.Top(), stream);
                            Aspose.Cells.Drawing.Picture picture = worksheet.Pictures[pictureIndex];
                            picture.Top = point.Right();
                            picture.Left = point.Bottom();
							
                            Aspose.Cells.Drawing.SignatureLine sl = new Aspose.Cells.Drawing.SignatureLine();
							sl.AllowComments = true;
							sl.Signer = appearance.Signer;
							sl.Title = appearance.Title;
							sl.Email = appearance.Email;
							picture.SignatureLine = sl;
						
							// These option values are applied last and replace the anchor-based
							// Left and Top set above.
							picture.Left = cellsOptions.ColumnNumber;
							picture.Top = cellsOptions.RowNumber;
							picture.Width = cellsOptions.Width;
							picture.Height = cellsOptions.Height;
						}
					}
				}
			}
		}
	}
}
/// <summary>
/// The class provides functionality to verify PDF document with some text mark
/// </summary>
internal sealed class PdfTextVerifier2 : SingletonBase<PdfTextVerifier2>, ITextVerifier
{
	/// <summary>
	/// Checks whether the page holds a stamp that matches the options.
	/// </summary>
	/// <param name="options">The options.</param>
	/// <param name="editor">The editor.</param>
	/// <param name="page">The page number.</param>
	/// <returns><c>true</c> if a matching stamp is found; otherwise, <c>false</c>.</returns>
	private bool VerifyPageStamps(GalnoRas.Signature.Options.PDFVerifyTextOptions options, DraneZo.Facades.PdfContentEditor editor, int page)
	{
		// At least one criterion is needed. An empty Text skips the text check, and a SignatureID
		// of zero or less skips the ID check. A stamp matches only when every given criterion
		// matches.
		bool result = !string.IsNullOrEmpty(options.Text) || options.SignatureID > 0;
        if (result)
        {
            result = false;
            foreach (DraneZo.Facades.StampInfo stampInfo in editor.GetStamps(page))
			{
                // Reset for each stamp so that a mismatch on an earlier stamp does not carry over.
                // A page without stamps yields false.
                result = true;
				if (result && !string.IsNullOrEmpty(options.Text))
				{
					result = (stampInfo.Text == options.Text);
				}
                if (result && options.SignatureID > 0)
					{
                        result = (stampInfo.StampId == options.SignatureID);
					}
                if (result)
                {
                    break;
                }
            }
        }
        return result;
    }
	
	public bool Verify(VerifyOptionsHolder process, GalnoRas.Signature.Options.VerifyOptions verifyOptions)
	{
        DraneZo.Document document = process.GetDocument() as DraneZo.Document;
        GalnoRas.Signature.Options.PDFVerifyTextOptions options = verifyOptions as GalnoRas.Signature.Options.PDFVerifyTextOptions;
        if (document != null && options != null)
        {
            DraneZo.Facades.PdfContentEditor textAbsorber = new DraneZo.Facades.PdfContentEditor(document);
            System.Collections.Generic.List<int> pages = options.GetPageNumbers(document.Pages.Count);
            // With no pages, IsValid is returned as it stood before this call.
            if (pages != null && pages.Count > 0)
            {
                options.SetValid(options.HasPageSelection());
                foreach (int pageNumber in pages)
                {
                    // Same rule as the QR verifier: all selected pages must match when a selection
                    // exists, otherwise any one page is enough. Later pages are not checked once
                    // the outcome is fixed.
                    bool isValid = (options.HasPageSelection() && options.IsValid) || (!options.HasPageSelection() && !options.IsValid);
                    options.SetValid(isValid ? VerifyPageStamps(options, textAbsorber, pageNumber) : options.IsValid);
					process.RaiseProgress();
                }
            }
            return options.IsValid;
        }
        // Also returned when the document is not a PDF or the options are not PDF text options.
        return false;
    }
}

/// <summary>
/// Represents the decrypted string.
/// </summary>
internal sealed class SecureCharBuffer : CharBufferBase, System.IDisposable
{
	private System.Security.SecureString buffer = new System.Security.SecureString();
	
	/// <summary>
	/// Initializes new instance of the <see cref="SecureCharBuffer"/> class.
	/// </summary>
	public SecureCharBuffer()
	{
	}

	/// <summary>
	/// Gets the number of bytes.
	/// </summary>
	/// <value>
	/// The number of bytes.
	/// </value>
	public int Length
	{
		get
		{
			return this.buffer.Length;
		}
	}
	
	/// <summary>
	/// Creates a new empty instance of the buffer.
	/// </summary>
	/// <returns>The created instance.</returns>
	public CharBufferBase CreateInstance()
	{
		return new SecureCharBuffer();
	}
	
	/// <summary>
	/// Gets the byte of the decrypted string at specified position.
	/// </summary>
	/// <param name="index">The byte position.</param>
	/// <param name="value">The decrypted byte.</param>
	public void ReadByte(int index, out byte value)
	{
		if (index < 0 || index >= this.Length)
		{
			throw new System.ArgumentOutOfRangeException();
		}
        var ptr = System.IntPtr.Zero;
        var chr = '\0';
        try
        {
            // Copies the whole secure string into unmanaged memory just to read one character. The
            // finally block zeroes and frees that copy even when the read throws.
            ptr = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(this.buffer);
            // Each byte is one UTF-16 unit, so the offset is index times two bytes. Length
            // therefore counts stored bytes.
            chr = (char)System.Runtime.InteropServices.Marshal.ReadInt16(ptr, index * sizeof(char));
            value = ToByte(chr, index);
        }
        finally
        {
            // Clears the local copy of the character so the decoded value does not stay on the
            // stack.
            MemoryWiper.Wipe(ref chr);
            if (ptr != System.IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
	}
	
	/// <summary>
	/// Sets the byte of the decrypted string at specified position.
	/// </summary>
	/// <param name="index">The byte position.</param>
	/// <param name="value">The decrypted byte.</param>
	public void WriteByte(int index, ref byte value)
	{
		int len = this.buffer.Length;
		while (true)
		{
			if (index < len)
			{
				this.buffer.SetAt(index, ToChar(value, index));
				return;
			}
			if (index == len)
			{
				this.buffer.AppendChar(ToChar(value, len));
				return;
			}
			// Writing past the end pads the gap with characters that read back as byte 0. For
			// example, with length 2 and index 5, positions 2, 3 and 4 read as 0, the value lands
			// at 5, and the length becomes 6.
			this.buffer.AppendChar(ToChar((byte)0, len));
			len++;
		}
	}
	
	/// <summary>
	/// Conveys the data of the byte to character.
	/// </summary>
	/// <param name="value">The byte to convert.</param>
	/// <param name="index">The optional index.</param>
	/// <returns>
	/// Returns the character.</returns>
	private static char ToChar(byte value, int index)
	{
        // A byte is stored as its value plus one, so byte 0 becomes U+0001 and byte 255 becomes
        // U+0100; no stored character is ever U+0000.
        char chr = (char)(value + 1);
        return chr;
	}
	
	/// <summary>
	/// Conveys the data of character to byte.
	/// </summary>
	/// <param name="value">The character to convert.</param>
	/// <param name="index">The optional index.</param>
	/// <returns>
	/// Returns the byte.</returns>
	private static byte ToByte(char value, int index)
	{
        // Undoes the offset in ToChar: U+0001 gives 0 and U+0100 gives 255. The cast keeps only
        // the low 8 bits of the difference.
        byte result = (byte)(value - 1);
        return result;
	}
	
	/// <summary>
	/// Clears the buffer.
	/// </summary>
	public void Clear()
	{
		this.buffer.Clear();
	}
	
	/// <summary>
	/// Dispose must be the last call. It nulls the field, so any later member call, including a
	/// second Dispose, fails.
	/// </summary>
	public void Dispose()
	{
		this.buffer.Dispose();
		this.buffer = null;
	}
}
