using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Aspose.Cells.Rendering;
using SelneNo.FileFormats.Dicom;
using SelneNo.FileFormats.Djvu;
using SelneNo.ImageOptions;
using DraneZo.Devices;
using GalnoRas.Comparison.Interfaces;
using GalnoRas.Comparison.Options;
using GalnoRas.Comparison.Result;
using Path = System.IO.Path;
using SaveFormat = ZenbeMex.SaveFormat;

namespace GalnoRas.Comparison
{
	/// <summary>Represents a document with changed items.</summary>
	[ComVisible(false)]
	public class Document
	{
		/// <summary>List of changes in the document</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<ChangeInfo> getChanges;

		/// <summary>Name of the document</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _name;

		/// <summary>Document file stream.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly Stream _fileStream;

		/// <summary>Document password.</summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string password;

		/// <summary>Constructor for document objects.</summary>
		/// <param name="filePath">Document path.</param>
		/// <param name="password">Document password.</param>
		/// <exception cref="T:System.IO.IOException">Cannot read the file</exception>
		public Document(string filePath, string password)
		{
			using (var fileStream = File.OpenRead(filePath))
			{
				Name = fileStream.Name;
				// Name is read while the file is open; the stream kept here must stay readable
				// after the using block closes the file.
				_fileStream = DocumentFormats.CopyStreamBuffered(fileStream, 0);
			}
			this.password = password;
			Changes = new List<ChangeInfo>();
		}

		/// <summary>Constructor for document objects from stream.</summary>
		/// <param name="stream">Document stream.</param>
		/// <param name="password">Document password.</param>
		public Document(Stream stream, string password)
		{
			// The caller's stream is kept as given, without copying or rewinding, and must stay
			// open while this document is used.
			_fileStream = stream;
			var fileStream = stream as FileStream;
			string name = null;
			if (fileStream != null)
			{
				name = fileStream.Name;
			}
			// Name stays null for any stream that is not a FileStream.
			Name = name;
			this.password = password;
			Changes = new List<ChangeInfo>();
		}

		/// <summary>Internal constructor to support resource initialization using other methods that search for files in the file system</summary>
		/// <param name="content">File path or plain content from resource</param>
		/// <param name="isPlainContent">If true, resource provides plain content</param>
		/// <exception cref="T:System.IO.IOException">Cannot read the file</exception>
		internal Document(string content, bool isPlainContent)
		{
			if (isPlainContent)
			{
				Name = null;
				// Plain content is stored as UTF-8 bytes in a new memory stream, with no name and
				// no password.
				_fileStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(content));
				password = null;
				Changes = new List<ChangeInfo>();
				return;
			}

			using (var fileStream = File.OpenRead(content))
			{
				Name = fileStream.Name;
				_fileStream = DocumentFormats.CopyStreamBuffered(fileStream, 0);
				password = null;
				Changes = new List<ChangeInfo>();
			}
		}

		/// <summary>Gets or sets changes.</summary>
		public List<ChangeInfo> Changes
		{
			get
			{
				return getChanges;
			}
			set
			{
				getChanges = value;
			}
		}

		/// <summary>Gets or sets document name.</summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		/// <summary>Gets the type of the source file</summary>
		/// <exception cref="T:System.ApplicationException">Cannot get document information</exception>
		public FileType FileType
		{
			get
			{
				// Every read runs format detection again and builds new document information.
				return GetDocumentInfo().FileType;
			}
		}

		/// <summary>Gets source file stream.</summary>
		public Stream Stream
		{
			get
			{
				return _fileStream;
			}
		}

		/// <summary>Gets source file password.</summary>
		public string Password
		{
			get
			{
				return password;
			}
		}

		/// <summary>Generate source file pages to the stream</summary>
		/// <param name="previewOptions">Information about pages to create</param>
		/// <exception cref="T:System.ApplicationException">Cannot get document information</exception>
		public void GeneratePreview(PreviewOptions previewOptions)
		{
			// Kinds with no case here write no streams and call no release callback; detection
			// failures surface as ApplicationException from GetSourceFileType.
			switch (GetSourceFileType())
			{
				case DocumentKind.Slides:
					Generator((Aspose.Slides.IPresentation)DocumentHelpers.LoadPresentation(this), previewOptions);
					break;
				case DocumentKind.Words:
					Generator(DocumentLoader12.OpenDocument(this), previewOptions);
					break;
				case DocumentKind.Email:
					Generator(MhtmlDocumentLoader.LoadMhtml(Stream), previewOptions);
					break;
				case DocumentKind.Text:
					Generator(new TextFile(this).ToWordDocument(), previewOptions);
					break;
				case DocumentKind.Html2:
				{
					Aspose.Html.HTMLDocument hTMLDocument = new Aspose.Html.HTMLDocument(Stream, "");
					TypeKeyProbe.Verify(hTMLDocument, License.IsTrialLicense || License.IsLicenseExpired);
					Generator(hTMLDocument, previewOptions);
					break;
				}
				case DocumentKind.Diagram:
					Generator(new Aspose.Diagram.Diagram(Stream), previewOptions);
					break;
				case DocumentKind.Cells:
					Generator(CellsConverter.OpenWorkbook(this), previewOptions);
					break;
				case DocumentKind.Imaging:
				{
					ImageDocumentInfo2 imageProvider = new ImageDocumentInfo2(this);
					Generator(imageProvider, previewOptions);
					break;
				}
				case DocumentKind.Pdf:
				{
					DraneZo.Document document2 = DocumentUtils.LoadPdfDocument(this);
					EqualityProbe.CheckEquality(document2, License.IsTrialLicense || License.IsLicenseExpired);
					Generator(document2, previewOptions);
					break;
				}
			}
		}

		/// <summary>This method extends API adding an ability to fetch only source document information.</summary>
		/// <returns>Document information implementation.</returns>
		/// <exception cref="T:System.ApplicationException">Cannot get document information</exception>
		public IDocumentInfo GetDocumentInfo()
		{
			// Throws ApplicationException when the format cannot be detected or has no document
			// information.
			return GetDocumentInfo(GetSourceFileType());
		}

		/// <summary>Generate source file pages to the stream (Slides)</summary>
		/// <param name="presentation">Presentation</param>
		/// <param name="previewOptions">Preview options</param>
		private static void Generator(Aspose.Slides.IPresentation presentation, PreviewOptions previewOptions)
		{
			// When the license has expired, usage is recorded and the runtime refreshed once per
			// call, before any page is produced.
			if (License.IsLicenseExpired)
			{
				Metered.RecordSingleUse();
				RuntimeBridge.GetInstance().Refresh();
			}

			int pageCount = presentation.Slides.Count;
			// Each side falls back to the slide size on its own: Width 800 and Height 0 gives 800
			// by the slide height.
			var previewWidth = previewOptions.Width > 0 ? previewOptions.Width : (int)presentation.SlideSize.Size.Width;
			var previewHeight = previewOptions.Height > 0 ? previewOptions.Height : (int)presentation.SlideSize.Size.Height;
			Size previewSize = new Size(previewWidth, previewHeight);
			// The generated list is written back into the caller's options, so reusing the same
			// options for another document keeps this document's page list.
			if (previewOptions.PageNumbers == null)
			{
				previewOptions.PageNumbers = CreatePageNumbers(pageCount);
			}

			int[] pageNumbers = previewOptions.PageNumbers;
			foreach (int pageNumber in pageNumbers)
			{
				// Page numbers are 1-based; 0 or less maps to the first slide and numbers past the
				// end are skipped. With 3 slides, {0, 2, 9} renders slides 1 and 2, streamed under
				// numbers 0 and 2.
				int index = ((pageNumber > 0) ? (pageNumber - 1) : 0);
				if (index < pageCount)
				{
					Stream stream = previewOptions.CreatePageStream(pageNumber);
					Bitmap image = presentation.Slides[index].GetThumbnail(previewSize);
					image.Save(stream, CheckFileFormat(previewOptions));
					image.Dispose();
					ReleasePageData(stream, pageNumber, previewOptions);
				}
			}

			// The presentation is owned by this method and disposed once all pages are written.
			presentation.Dispose();
		}

		/// <summary>Generate source file pages to the stream ( Cells )</summary>
		/// <param name="workbook">Workbook</param>
		/// <param name="previewOptions">Preview options</param>
		private static void Generator(Aspose.Cells.Workbook workbook, PreviewOptions previewOptions)
		{
			if (License.IsLicenseExpired)
			{
				Metered.RecordSingleUse();
				RuntimeBridge.GetInstance().Refresh();
			}

			int pageCount = workbook.Worksheets.Count;
			ImageOrPrintOptions imgOptions = new ImageOrPrintOptions
			{
				OnePagePerSheet = true,
				HorizontalResolution = 144,
				VerticalResolution = 144
			};
			// SetDesiredSize is applied only when at least one side is positive; otherwise the 144
			// dpi resolution alone sets the size.
			if (previewOptions.Width > 0 || previewOptions.Height > 0)
			{
				imgOptions.SetDesiredSize(previewOptions.Width, previewOptions.Height);
			}

			// Unlike the other generators, an empty array is also treated as unset and replaced by
			// every sheet.
			if (previewOptions.PageNumbers == null || previewOptions.PageNumbers.Length == 0)
			{
				previewOptions.PageNumbers = CreatePageNumbers(pageCount);
			}

			int[] pageNumbers = previewOptions.PageNumbers;
			foreach (int pageNumber in pageNumbers)
			{
				int index = ((pageNumber > 0) ? (pageNumber - 1) : 0);
				if (index < pageCount)
				{
					SheetRender render = new SheetRender(workbook.Worksheets[index], imgOptions);
					Stream stream = null;
					// A sheet that renders to no pages gets no stream and no release callback.
					if (render.PageCount != 0)
					{
						stream = previewOptions.CreatePageStream(pageNumber);
					}

					// OnePagePerSheet makes the whole sheet one image, so only page 0 is taken.
					Bitmap image = render.ToImage(0);
					if (image != null && stream != null)
					{
						image.Save(stream, CheckFileFormat(previewOptions));
						image.Dispose();
					}

					if (stream != null)
					{
						ReleasePageData(stream, pageNumber, previewOptions);
					}
				}
			}

			workbook.Dispose();
		}

		/// <summary>Generate source file pages to the stream (Words)</summary>
		/// <param name="document">Document</param>
		/// <param name="previewOptions">Preview options</param>
		private static void Generator(ZenbeMex.Document document, PreviewOptions previewOptions)
		{
			if (License.IsLicenseExpired)
			{
				Metered.RecordSingleUse();
				RuntimeBridge.GetInstance().Refresh();
			}

			int pageCount = document.PageCount;
			ZenbeMex.Saving.ImageSaveOptions imageSaveOptions = new ZenbeMex.Saving.ImageSaveOptions(ToWordsSaveFormat(CheckFileFormat(previewOptions)))
			{
				HorizontalResolution = 144f,
				VerticalResolution = 144f
			};
			if (previewOptions.PageNumbers == null)
			{
				previewOptions.PageNumbers = CreatePageNumbers(pageCount);
			}

			int[] pageNumbers = previewOptions.PageNumbers;
			foreach (int pageNumber in pageNumbers)
			{
				int index = ((pageNumber > 0) ? (pageNumber - 1) : 0);
				if (index < pageCount)
				{
					Stream stream = previewOptions.CreatePageStream(pageNumber);
					// PageSet takes the zero-based index, so each save writes exactly one page.
					imageSaveOptions.PageSet = new ZenbeMex.Saving.PageSet(index);
					document.Save(stream, imageSaveOptions);
					ReleasePageData(stream, pageNumber, previewOptions);
				}
			}
		}

		/// <summary>Generate source file pages to the stream (PDF)</summary>
		/// <param name="document">Document</param>
		/// <param name="previewOptions">Preview options</param>
		private static void Generator(DraneZo.Document document, PreviewOptions previewOptions)
		{
			if (License.IsLicenseExpired)
			{
				Metered.RecordSingleUse();
				RuntimeBridge.GetInstance().Refresh();
			}

			int pageCount = document.Pages.Count;
			if (previewOptions.PageNumbers == null)
			{
				previewOptions.PageNumbers = CreatePageNumbers(pageCount);
			}

			int[] pageNumbers = previewOptions.PageNumbers;
			foreach (int pageNumber in pageNumbers)
			{
				// DraneZo pages are 1-based, so the page number indexes Pages directly, without the
				// minus-one shift the other generators use; numbers below 1 map to page 1.
				int indexPage = ((pageNumber >= 1) ? pageNumber : 1);
				if (indexPage <= pageCount)
				{
					Stream stream = previewOptions.CreatePageStream(pageNumber);
					if (previewOptions.Width > 0 || previewOptions.Height > 0)
					{
						// A requested size replaces the page's MediaBox with 0,0,Width,Height in
						// the loaded document, and that box is what CreateImageDevice receives
						// below.
						document.Pages[indexPage].MediaBox = new DraneZo.Rectangle(0.0, 0.0, previewOptions.Width, previewOptions.Height, true);
					}

					ImageDevice renderer = CreateImageDevice(CheckFileFormat(previewOptions), document.Pages[indexPage].MediaBox);
					renderer.Process(document.Pages[indexPage], stream);
					ReleasePageData(stream, pageNumber, previewOptions);
				}
			}

			document.Dispose();
		}

		/// <summary>Generate source file pages to the stream (HTML)</summary>
		/// <param name="document">Document</param>
		/// <param name="previewOptions">Preview options</param>
		private static void Generator(Aspose.Html.HTMLDocument document, PreviewOptions previewOptions)
		{
			if (License.IsLicenseExpired)
			{
				Metered.RecordSingleUse();
				RuntimeBridge.GetInstance().Refresh();
			}

			Aspose.Html.Saving.ImageSaveOptions imgOptions = new Aspose.Html.Saving.ImageSaveOptions(Aspose.Html.Rendering.Image.ImageFormat.Png);
			// The converter writes one file per page as <name>_1.png, <name>_2.png and so on in
			// the temp folder under a name unique to this call; the loop below reads them in order
			// and stops at the first missing number.
			string tempFile = Path.Combine(Path.GetTempPath(), "images" + Guid.NewGuid().ToString("N"));
			new Aspose.Html.IO.FileCreateStreamProvider();
			// HTML previews are always PNG and always cover every page; PageNumbers, Width, Height
			// and PreviewFormat are not read here.
			Aspose.Html.Converters.Converter.ConvertHTML(document, imgOptions, tempFile + ".png");
			for (int i = 1; File.Exists(tempFile + "_" + i + ".png"); i++)
			{
				Stream stream = previewOptions.CreatePageStream(i);
				FileStream fileStream = new FileStream(tempFile + "_" + i + ".png", FileMode.Open);
				DocumentFormats.CopyStream(fileStream, stream);
				// Rewound after the copy so the release callback reads the page from its start.
				stream.Position = 0L;
				ReleasePageData(stream, i, previewOptions);
				fileStream.Dispose();
				// Each page file is deleted after copying, so no page files are left behind in
				// the temp folder.
				File.Delete(tempFile + "_" + i + ".png");
			}
			document.Dispose();
		}

		/// <summary>Generate source file pages to the stream (Aspose.Note)</summary>
		/// <param name="document">Document</param>
		/// <param name="previewOptions">Preview options</param>
		private static void Generator(Aspose.Note.Document document, PreviewOptions previewOptions)
		{
			if (License.IsLicenseExpired)
			{
				Metered.RecordSingleUse();
				RuntimeBridge.GetInstance().Refresh();
			}

			// Counts the Page child nodes of the document.
			int pageCount = GetPageCount(document);
			Aspose.Note.Saving.ImageSaveOptions imageSaveOptions = new Aspose.Note.Saving.ImageSaveOptions(ToNoteSaveFormat(CheckFileFormat(previewOptions)));
			if (previewOptions.PageNumbers == null)
			{
				previewOptions.PageNumbers = CreatePageNumbers(pageCount);
			}

			int[] pageNumbers = previewOptions.PageNumbers;
			foreach (int pageNumber in pageNumbers)
			{
				int index = ((pageNumber > 0) ? (pageNumber - 1) : 0);
				if (index < pageCount)
				{
					Stream stream = previewOptions.CreatePageStream(pageNumber);
					((Aspose.Note.Saving.SaveOptions)imageSaveOptions).PageIndex = index;
					document.Save(stream, imageSaveOptions);
					ReleasePageData(stream, pageNumber, previewOptions);
				}
			}
		}

		/// <summary>Generate source file pages to the stream (Diagram)</summary>
		/// <param name="document">Document</param>
		/// <param name="previewOptions">Preview options</param>
		private static void Generator(Aspose.Diagram.Diagram document, PreviewOptions previewOptions)
		{
			if (License.IsLicenseExpired)
			{
				Metered.RecordSingleUse();
				RuntimeBridge.GetInstance().Refresh();
			}

			int pageCount = document.Pages.Count;
			Aspose.Diagram.Saving.ImageSaveOptions imageSaveOptions = new Aspose.Diagram.Saving.ImageSaveOptions(ToDiagramSaveFormat(CheckFileFormat(previewOptions)));
			if (previewOptions.PageNumbers == null)
			{
				previewOptions.PageNumbers = CreatePageNumbers(pageCount);
			}

			int[] pageNumbers = previewOptions.PageNumbers;
			foreach (int pageNumber in pageNumbers)
			{
				int index = ((pageNumber > 0) ? (pageNumber - 1) : 0);
				if (index < pageCount)
				{
					Stream stream = previewOptions.CreatePageStream(pageNumber);
					imageSaveOptions.PageIndex = index;
					document.Save(stream, imageSaveOptions);
					ReleasePageData(stream, pageNumber, previewOptions);
				}
			}
		}

		/// <summary>Generate source file pages to the stream (SelneNo)</summary>
		/// <param name="document">Document</param>
		/// <param name="previewOptions">Preview options</param>
		private static void Generator(ImageDocumentInfo2 document, PreviewOptions previewOptions)
		{
			if (License.IsLicenseExpired)
			{
				Metered.RecordSingleUse();
				RuntimeBridge.GetInstance().Refresh();
			}

			int pageCount = document.PageCount;
			object img = document.GetImage();

			// CAD is checked first, and Djvu and Dicom before the general RasterImage case so that
			// they take the per-page path; any other image type renders nothing but is still
			// disposed.
			if (img is ZenviNor.Image)
			{
				Generator(img as ZenviNor.Image, previewOptions);
			}
			else if (img is DjvuImage || img is DicomImage)
			{
				Generator(img, pageCount, previewOptions);
			}
			else if (img is SelneNo.RasterImage)
			{
				Generator(img as SelneNo.RasterImage, pageCount, previewOptions);
			}

			document.Dispose();
		}

		/// <summary>Generate source file pages to the stream (ZenviNor)</summary>
		/// <param name="img">Document</param>
		/// <param name="previewOptions">Preview options</param>
		private static void Generator(ZenviNor.Image img, PreviewOptions previewOptions)
		{
			ZenviNor.ImageOptions.PdfOptions pdfOptions = new ZenviNor.ImageOptions.PdfOptions();
			ZenviNor.ImageOptions.CadRasterizationOptions vectorRasterizationOptions = (ZenviNor.ImageOptions.CadRasterizationOptions)(pdfOptions.VectorRasterizationOptions = new ZenviNor.ImageOptions.CadRasterizationOptions());
			// The CAD image is first saved as PDF into memory at this page size, then rendered
			// page by page with DraneZo devices.
			vectorRasterizationOptions.PageWidth = 2400.48f;
			vectorRasterizationOptions.PageHeight = 2400.48f;
			MemoryStream cadstream = new MemoryStream();
			img.Save(cadstream, pdfOptions);
			DraneZo.Document pdfdocument = new DraneZo.Document(cadstream);
			EqualityProbe.CheckEquality(pdfdocument, License.IsTrialLicense || License.IsLicenseExpired);
			ImageFormat imageFormat = CheckFileFormat(previewOptions);
			// Width and Height set the pixel size of the device; a missing side takes the
			// other, since the converted pages are square.
			bool sized = previewOptions.Width > 0 || previewOptions.Height > 0;
			int width = previewOptions.Width > 0 ? previewOptions.Width : previewOptions.Height;
			int height = previewOptions.Height > 0 ? previewOptions.Height : previewOptions.Width;
			ImageDevice renderer;
			if (imageFormat.Equals(ImageFormat.Jpeg))
			{
				renderer = sized ? new JpegDevice(width, height) : new JpegDevice();
			}
			else if (imageFormat.Equals(ImageFormat.Bmp))
			{
				renderer = sized ? new BmpDevice(width, height) : new BmpDevice();
			}
			else
			{
				renderer = sized ? new PngDevice(width, height) : new PngDevice();
			}

			renderer.RenderingOptions.InterpolationHighQuality = true;

			if (previewOptions.PageNumbers == null)
			{
				previewOptions.PageNumbers = CreatePageNumbers(pdfdocument.Pages.Count);
			}

			int[] pageNumbers = previewOptions.PageNumbers;
			foreach (int pageNumber in pageNumbers)
			{
				// Numbers below 1 render page 1 of the converted PDF, while the stream is still
				// requested and released under the original number.
				int indexPage = ((pageNumber >= 1) ? pageNumber : 1);
				if (indexPage <= pdfdocument.Pages.Count)
				{
					Stream stream = previewOptions.CreatePageStream(pageNumber);
					renderer.Process(pdfdocument.Pages[indexPage], stream);
					ReleasePageData(stream, pageNumber, previewOptions);
				}
			}

			((ZenviNor.DisposableObject)img).Dispose();
			pdfdocument.Dispose();
		}

		/// <summary>Generate source file pages to the stream (SelneNo)</summary>
		/// <param name="img">Document</param>
		/// <param name="pageCount">Page count of img</param>
		/// <param name="previewOptions">Preview options</param>
		private static void Generator(object img, int pageCount, PreviewOptions previewOptions)
		{
			ImageFormat imageFormat = CheckFileFormat(previewOptions);
			SelneNo.ImageOptionsBase imageOptions;
			if (imageFormat.Equals(ImageFormat.Jpeg))
			{
				imageOptions = new JpegOptions();
			}
			else if (imageFormat.Equals(ImageFormat.Bmp))
			{
				imageOptions = new BmpOptions();
			}
			else
			{
				imageOptions = new PngOptions();
			}

			if (previewOptions.Width > 0 || previewOptions.Height > 0)
			{
				imageOptions.ResolutionSettings = new SelneNo.ResolutionSetting(previewOptions.Width, previewOptions.Height);
				imageOptions.ResolutionSettings.VerticalResolution = 144;
				imageOptions.ResolutionSettings.HorizontalResolution = 144;
			}

			if (previewOptions.PageNumbers == null)
			{
				previewOptions.PageNumbers = CreatePageNumbers(pageCount);
			}

			int[] pageNumbers = previewOptions.PageNumbers;
			foreach (int pageNumber in pageNumbers)
			{
				int index = ((pageNumber > 0) ? (pageNumber - 1) : 0);
				if (index < pageCount)
				{
					Stream stream = previewOptions.CreatePageStream(pageNumber);
					// Djvu pages come from Pages and Dicom pages from DicomPages, both indexed
					// zero-based.
					if (img is DjvuImage)
					{
						(img as DjvuImage).Pages[index].Save(stream, imageOptions);
					}
					else
					{
						(img as DicomImage).DicomPages[index].Save(stream, imageOptions);
					}

					ReleasePageData(stream, pageNumber, previewOptions);
				}
			}

			((SelneNo.DisposableObject)imageOptions).Dispose();
			if (img is DjvuImage)
			{
				((SelneNo.DisposableObject)(img as DjvuImage)).Dispose();
			}
			else
			{
				((SelneNo.DisposableObject)(img as DicomImage)).Dispose();
			}
		}

		/// <summary>Generate source file pages to the stream (SelneNo)</summary>
		/// <param name="image">Document</param>
		/// <param name="pageCount">Page count of image</param>
		/// <param name="previewOptions">Preview options</param>
		private static void Generator(SelneNo.RasterImage image, int pageCount, PreviewOptions previewOptions)
		{
			ImageFormat imageFormat = CheckFileFormat(previewOptions);
			SelneNo.ImageOptionsBase imgOptions;
			if (imageFormat.Equals(ImageFormat.Jpeg))
			{
				imgOptions = new JpegOptions();
			}
			else if (imageFormat.Equals(ImageFormat.Bmp))
			{
				imgOptions = new BmpOptions();
			}
			else
			{
				imgOptions = new PngOptions();
			}

			if (previewOptions.Width > 0 || previewOptions.Height > 0)
			{
				imgOptions.ResolutionSettings = new SelneNo.ResolutionSetting(previewOptions.Width, previewOptions.Height);
				imgOptions.ResolutionSettings.VerticalResolution = 144;
				imgOptions.ResolutionSettings.HorizontalResolution = 144;
			}

			if (previewOptions.PageNumbers == null)
			{
				previewOptions.PageNumbers = CreatePageNumbers(pageCount);
			}

			int[] pageNumbers = previewOptions.PageNumbers;
			foreach (int pageNumber in pageNumbers)
			{
				int index = ((pageNumber > 0) ? (pageNumber - 1) : 0);
				if (index < pageCount)
				{
					Stream stream = previewOptions.CreatePageStream(pageNumber);
					// The whole image is saved to every requested stream; the page index only
					// decides whether a stream is produced.
					image.Save(stream, imgOptions);
					ReleasePageData(stream, pageNumber, previewOptions);
				}
			}

			((SelneNo.DisposableObject)imgOptions).Dispose();
			((SelneNo.DisposableObject)image).Dispose();
		}

		/// <summary>Create pages sequence with specified length</summary>
		/// <param name="length">Length of the array</param>
		private static int[] CreatePageNumbers(int length)
		{
			// Yields 1..length, for example {1, 2, 3} for 3; a length of 0 gives an empty array
			// and no pages are rendered, and a negative length throws OverflowException.
			int[] pageNumbers = new int[length];
			for (int i = 1; i <= length; i++)
			{
				pageNumbers[i - 1] = i;
			}
			return pageNumbers;
		}

		/// <summary>Checks the preview type</summary>
		/// <returns>Suitable ImageFormat value</returns>
		private static ImageFormat CheckFileFormat(PreviewOptions previewOptions)
		{
			switch (previewOptions.PreviewFormat)
			{
				case PreviewFormats.BMP:
					return ImageFormat.Bmp;
				case PreviewFormats.JPEG:
					return ImageFormat.Jpeg;
				case PreviewFormats.PNG:
					return ImageFormat.Png;
				// Any unrecognised preview format falls back to PNG, and the save-format mappers
				// below do the same.
				default:
					return ImageFormat.Png;
			}
		}

		/// <summary>Checks the preview type</summary>
		/// <returns>Suitable value of the ZenbeMex.SaveFormat enumeration</returns>
		private static SaveFormat ToWordsSaveFormat(ImageFormat imageFormat)
		{
			if (imageFormat.Equals(ImageFormat.Png))
			{
				return SaveFormat.Png;
			}
			if (imageFormat.Equals(ImageFormat.Jpeg))
			{
				return SaveFormat.Jpeg;
			}
			if (imageFormat.Equals(ImageFormat.Bmp))
			{
				return SaveFormat.Bmp;
			}
			return SaveFormat.Png;
		}

		/// <summary>Checks the preview type</summary>
		/// <returns>Suitable value of the Aspose.Diagram.SaveFileFormat enumeration</returns>
		private static Aspose.Diagram.SaveFileFormat ToDiagramSaveFormat(ImageFormat imageFormat)
		{
			if (imageFormat.Equals(ImageFormat.Png))
			{
				return Aspose.Diagram.SaveFileFormat.Png;
			}
			if (imageFormat.Equals(ImageFormat.Jpeg))
			{
				return Aspose.Diagram.SaveFileFormat.Jpeg;
			}
			if (imageFormat.Equals(ImageFormat.Bmp))
			{
				return Aspose.Diagram.SaveFileFormat.Bmp;
			}
			return Aspose.Diagram.SaveFileFormat.Png;
		}

		/// <summary>Checks the preview type</summary>
		/// <returns>Suitable value of the Aspose.Html.Rendering.Image.ImageFormat enumeration</returns>
		private static Aspose.Html.Rendering.Image.ImageFormat ToHtmlImageFormat(ImageFormat imageFormat)
		{
			if (imageFormat.Equals(ImageFormat.Png))
			{
				return Aspose.Html.Rendering.Image.ImageFormat.Png;
			}
			if (imageFormat.Equals(ImageFormat.Jpeg))
			{
				return Aspose.Html.Rendering.Image.ImageFormat.Jpeg;
			}
			if (imageFormat.Equals(ImageFormat.Bmp))
			{
				return Aspose.Html.Rendering.Image.ImageFormat.Bmp;
			}
			return Aspose.Html.Rendering.Image.ImageFormat.Png;
		}

		/// <summary>Checks the preview type</summary>
		/// <returns>Suitable value of the Aspose.Note.SaveFormat enumeration</returns>
		private static Aspose.Note.SaveFormat ToNoteSaveFormat(ImageFormat imageFormat)
		{
			if (imageFormat.Equals(ImageFormat.Png))
			{
				return Aspose.Note.SaveFormat.Png;
			}
			if (imageFormat.Equals(ImageFormat.Jpeg))
			{
				return Aspose.Note.SaveFormat.Jpeg;
			}
			if (imageFormat.Equals(ImageFormat.Bmp))
			{
				return Aspose.Note.SaveFormat.Bmp;
			}
			return Aspose.Note.SaveFormat.Png;
		}

		/// <summary>Checks the preview type</summary>
		/// <returns>Suitable DraneZo.Devices.ImageDevice instance</returns>
		private static ImageDevice CreateImageDevice(ImageFormat imageFormat, DraneZo.Rectangle previewResolution)
		{
			// Resolution 144 is used only when the box has a side that truncates to zero or less;
			// a box of 612.5 x 792 gives null, a box of 800 x 0 gives 144.
			Resolution previewResolution2 = (((int)previewResolution.Width <= 0 || (int)previewResolution.Height <= 0) ? new Resolution(144) : null);
			if (imageFormat.Equals(ImageFormat.Png))
			{
				return new PngDevice(previewResolution2);
			}
			if (imageFormat.Equals(ImageFormat.Jpeg))
			{
				return new JpegDevice(previewResolution2);
			}
			if (imageFormat.Equals(ImageFormat.Bmp))
			{
				return new BmpDevice(previewResolution2);
			}
			// CheckFileFormat only yields PNG, JPEG or BMP, so this pixel-sized device is reached
			// only for other ImageFormat values.
			return new PngDevice((int)previewResolution.Width, (int)previewResolution.Height);
		}

		/// <summary>Gets count of pages in the document</summary>
		/// <returns>Page count</returns>
		private static int GetPageCount(Aspose.Note.Document document)
		{
			return ((Aspose.Note.CompositeNode<Aspose.Note.Page>)document).GetChildNodes<Aspose.Note.Page>().Count;
		}

		/// <summary>Gets the type of the source file</summary>
		/// <returns>Document type</returns>
		private DocumentKind GetSourceFileType()
		{
			try
			{
				// A name recognised as a code file is classified from the name alone, before any
				// content sniffing; Password is passed so protected files can still be detected.
				if (DocumentFormats.IsCodeFile(Name))
				{
					return DocumentFormats.DetectFormat(Name);
				}
				DocumentFormat2 fileType = new FileFormatDetector().DetectWithPassword(new StreamSource(Stream), Password);
				// The detected format is mapped to a kind through its string name.
				return DocumentFormats.DetectFormat(fileType.ToString());
			}
			catch (Exception ex)
			{
				// Every failure becomes the same ApplicationException; the original exception is
				// only logged, not attached.
				LoggerHub.LogError("Document.GetDocumentInfo: ", ex);
				throw new ApplicationException("Cannot get document information.");
			}
		}

		/// <summary> Gets the type of the source file </summary>
		/// <param name='docType'>Document type</param>
		/// <returns>Document info</returns>
		private IDocumentInfo GetDocumentInfo(DocumentKind docType)
		{
			switch (docType)
			{
				case DocumentKind.Cells:
					return new WorkbookDocumentInfo(this);
				case DocumentKind.Diagram:
					return new DiagramDocument(this);
				case DocumentKind.Imaging:
					return new ImageDocumentInfo2(this);
				case DocumentKind.Pdf:
					return new PdfComparisonDocument(this);
				case DocumentKind.Slides:
					return new PptDocumentInfo(this);
				case DocumentKind.Words:
					return new ComparisonDocument(this);
				case DocumentKind.Email:
					return new EmailDocument(this);
				case DocumentKind.Html2:
					return new HtmlDocumentInfo(this);
				case DocumentKind.Text:
					return new TextFile(this);
				default:
					// Reached for any kind without document information, so callers get the same
					// exception as for a detection failure.
					throw new ApplicationException("Cannot get document information.");
			}
		}

		/// <summary>Releases page data</summary>
		/// <param name="stream">Page stream</param>
		/// <param name="pageNumber">Page number</param>
		/// <param name="previewOptions">Preview options</param>
		private static void ReleasePageData(Stream stream, int pageNumber, PreviewOptions previewOptions)
		{
			// With a callback set, the stream is handed to it and not closed here; without one, it
			// is closed right after its page is written.
			if (previewOptions.ReleasePageStream != null)
			{
				previewOptions.ReleasePageStream(pageNumber, stream);
			}
			else
			{
				stream.Close();
			}
		}
	}
}
