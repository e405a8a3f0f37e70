using Aspose.Email;
using ZenbeMex;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;
using GalnoRas.Watermark;
using GalnoRas.Watermark.Options;
using GalnoRas.Watermark.Options.Email;
using System;
using System.Drawing;
using System.IO;

/// <summary>
/// Represents preview provider for email messages.
/// <para>Used internaly by the library.</para>
/// </summary>
internal sealed class EmailPreviewRenderer : PreviewRenderer2
{
	/// <summary>
	/// Source message.
	/// </summary>
	private readonly MailMessage message;
	/// <summary>
	/// Result save format.
	/// </summary>
	private readonly ZenbeMex.SaveFormat saveFormat;

	/// <summary>
	/// Number of the pages.
	/// </summary>
	private readonly int pageCount;

	/// <summary>
	/// A value for the resolution.
	/// </summary>
	private readonly float resolution;

	/// <summary>
	/// Initializes a new instance of the <see cref="EmailPreviewRenderer"/> class.
	/// </summary>
	/// <param name="previewOptions">Preview options.</param>
	/// <param name="message">Source <see cref="MailMessage"/> object.</param>
	public EmailPreviewRenderer(PreviewOptions previewOptions, MailMessage message)
		: base(previewOptions)
	{
		this.message = message;

		// Only BMP, PNG and JPEG have a matching image save format; any other preview format fails
		// construction.
		switch (this.GetOptions().PreviewFormat)
		{
			case PreviewOptions.PreviewFormats.BMP:
				this.saveFormat = ZenbeMex.SaveFormat.Bmp;
				break;

			case PreviewOptions.PreviewFormats.PNG:
				this.saveFormat = ZenbeMex.SaveFormat.Png;
				break;

			case PreviewOptions.PreviewFormats.JPEG:
				this.saveFormat = ZenbeMex.SaveFormat.Jpeg;
				break;

			default:
				throw new ArgumentOutOfRangeException();
		}

		// Resolution comes only from email preview options; any other options fall back to 96 DPI.
		if (previewOptions is EmailPreviewOptions)
		{
			EmailPreviewOptions options = (EmailPreviewOptions)previewOptions;
			this.resolution = options.Resolution;
		}
		else
		{
			this.resolution = 96.0f;
		}

		// The count is taken once here, while each preview builds the document again from the
		// message.
		this.pageCount = this.CreateDocument().PageCount;
	}

	/// <summary>
	/// Gets number of pages in document.
	/// </summary>
	protected override int GetPageCount
	{
		get
		{
			return this.pageCount;
		}
	}

	/// <summary>
	/// Writes preview image to stream.
	/// </summary>
	/// <param name="pageNumber">Page number to read contents.</param>
	/// <param name="stream">Stream to write image data to.</param>
	protected override void WritePreview(int pageNumber, Stream stream)
	{
		Document doc = this.CreateDocument();
		// Page numbers here start at 1, while the document's page indexes start at 0.
		PageInfo pageInfo = doc.GetPageInfo(pageNumber - 1);
		ImageSaveOptions saveOptions = new ImageSaveOptions(this.saveFormat);
		// With a target size, resolution is scaled per axis; at 96 DPI a page 816 pixels wide with
		// a requested width of 408 gives 48 DPI horizontally.
		if (this.HasValidSize())
		{
			//now need to read image to get it actual size
			Size imageSize = pageInfo.GetSizeInPixels(1, this.resolution);
			//now detect scale of image and use it instead of size
			var scaleX = this.resolution * this.GetOptions().Width / imageSize.Width;
			var scaleY = this.resolution * this.GetOptions().Height / imageSize.Height;
			saveOptions.HorizontalResolution = (float)scaleX;
			saveOptions.VerticalResolution = (float)scaleY;
		}
		else
		{
			// Without a valid size, both axes use the same resolution.
			saveOptions.Resolution = this.resolution;
		}

		// Only the requested page is saved into the stream.
		saveOptions.PageSet = new PageSet(pageNumber - 1);
		doc.Save(stream, saveOptions);
	}

	/// <summary>
	/// Creates wrapper for email message.
	/// </summary>
	/// <returns>Instance of the <see cref="ZenbeMex.Document"/> class.</returns>
	private Document CreateDocument()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			Aspose.Email.HtmlSaveOptions saveOptions = Aspose.Email.SaveOptions.DefaultHtml;
			// Headers and full addresses are written into the HTML so that they appear on the
			// rendered pages.
			saveOptions.HtmlFormatOptions = HtmlFormatOptions.WriteHeader
											| HtmlFormatOptions.WriteCompleteEmailAddress
											| HtmlFormatOptions.WriteCompleteToEmailAddress;
			this.message.Save(stream, saveOptions);
			// Rewind so the loader reads the HTML from the start.
			stream.Position = 0;
			Document res = DocumentLoader5.LoadDocumentFromStream(stream, new WatermarkerSettings());
			return res;
		}
	}
}
