/*
 * Turns a file path or a stream into a ZenbeMex document, or feeds it to a document-processor
 * plugin. DetectFormat reads the whole input once and caches the format. BuildDocument lays
 * supported image formats out one frame per page, and otherwise loads the input through a Document
 * constructor; it then applies layout options and callbacks. LoadInto and AppendInto hand PDF
 * input to the plugin directly, and convert anything else by saving the built document as PDF in
 * memory. An optional CallbackHub, set through SetPluginHook, attaches load, save and layout
 * callbacks along the way.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class DocumentLoader4
{
	private string path;
	private Stream stream;
	private ZenbeMex.Loading.LoadOptions loadOptions;
	private CallbackHub pluginHook;
	private ZenbeMex.Layout.LayoutOptions layoutOptions;
	/// <summary>
	/// Once DetectFormat has run this is set, and format is reused instead of the input being read
	/// again.
	/// </summary>
	private bool formatDetected;
	private ImageFormat3 format;
	/// <summary>
	/// The path must pass StringHelper.IsValid, because IsFile uses the same check to choose
	/// between reading the file and reading the stream.
	/// </summary>
	public DocumentLoader4(string path, ZenbeMex.Loading.LoadOptions options, ZenbeMex.Layout.LayoutOptions layout)
	{
		if (!StringHelper.IsValid(path))
		{
			throw new ArgumentException(StringTable2.Lookup(-2076972822));
		}
		SetPath(path);
		SetLoadOptions(options);
		layoutOptions = layout;
	}
	/// <summary>
	/// A null stream is rejected. The stream stays the caller's, and this class never disposes it.
	/// </summary>
	public DocumentLoader4(Stream stream, ZenbeMex.Loading.LoadOptions options, ZenbeMex.Layout.LayoutOptions layout)
	{
		if (stream == null)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076972229));
		}
		SetStream(stream);
		SetLoadOptions(options);
		layoutOptions = layout;
	}
	public ZenbeMex.Document BuildDocument()
	{
		// Runs first so that load callbacks, and default LoadOptions when a hook is set, are in
		// place before any Document is created.
		PrepareLoadOptions();
		ZenbeMex.Document document = LoadImageDocument();
		// Null means the format is not a supported image, so the input is loaded as an ordinary
		// document.
		if (document == null)
		{
			document = IsFile() ? new ZenbeMex.Document(
				   GetPath(),
				   GetLoadOptions()
				   )
				   : new ZenbeMex.Document(
				   GetStream(),
				   GetLoadOptions()
				   );
		}
		if (layoutOptions != null)
		{
			document.SetLayoutOptions(layoutOptions);
		}
		AttachCallbacks(document);
		return document;
	}
	public void LoadInto(ZenbeMex.IDocumentProcessorPlugin plugin)
	{
		// PDF input goes to the plugin as is. A file is opened here and closed after Load, while a
		// caller's stream is passed on without being closed.
		if (DetectFormat() == ImageFormat3.Pdf)
		{
			PrepareLoadOptions();
			if (IsFile())
			{
				using (FileStream file = File.OpenRead(GetPath()))
				{
					plugin.Load(file, GetLoadOptions());
				}
			}
			else
			{
				plugin.Load(GetStream(), GetLoadOptions());
			}
		}
		else
		{
			// Other formats are built into a document, saved as PDF into a memory stream with any
			// save callbacks, and loaded from that stream.
			ZenbeMex.Document document = BuildDocument();
			MemoryStream pdfStream = new MemoryStream();
			try
			{
				ZenbeMex.Saving.PdfSaveOptions saveOptions = new ZenbeMex.Saving.PdfSaveOptions();
				if (GetPluginHook() != null)
				{
					GetPluginHook().AttachSaveCallbacks(saveOptions);
				}
				document.Save((Stream)pdfStream, saveOptions);
				// Save leaves the memory stream positioned at its end, so without this rewind the
				// plugin would read nothing.
				pdfStream.Position = 0;
				plugin.Load(pdfStream, GetLoadOptions());
			}
			finally
			{
				((IDisposable)pdfStream).Dispose();
			}
		}
	}
	/// <summary>
	/// Follows the same flow as LoadInto but ends in plugin.Append instead of plugin.Load.
	/// </summary>
	public void AppendInto(ZenbeMex.IDocumentProcessorPlugin plugin)
	{
		if (DetectFormat() == ImageFormat3.Pdf)
		{
			PrepareLoadOptions();
			if (IsFile())
			{
				using (FileStream file = File.OpenRead(GetPath()))
				{
					plugin.Append(file, GetLoadOptions());
				}
			}
			else
			{
				plugin.Append(GetStream(), GetLoadOptions());
			}
		}
		else
		{
			ZenbeMex.Document document = BuildDocument();
			MemoryStream pdfStream = new MemoryStream();
			try
			{
				ZenbeMex.Saving.PdfSaveOptions saveOptions = new ZenbeMex.Saving.PdfSaveOptions();
				if (GetPluginHook() != null)
				{
					GetPluginHook().AttachSaveCallbacks(saveOptions);
				}
				document.Save((Stream)pdfStream, saveOptions);
				pdfStream.Position = 0;
				plugin.Append(pdfStream, GetLoadOptions());
			}
			finally
			{
				((IDisposable)pdfStream).Dispose();
			}
		}
	}
	private void PrepareLoadOptions()
	{
		// Without a hook nothing changes and LoadOptions may stay null. With one, an empty
		// LoadOptions is created if needed so the callbacks have an object to attach to.
		if (GetPluginHook() != null)
		{
			if (GetLoadOptions() == null)
			{
				SetLoadOptions(new ZenbeMex.Loading.LoadOptions());
			}
			GetPluginHook().AttachLoadCallbacks(GetLoadOptions());
		}
	}
	private void AttachCallbacks(ZenbeMex.Document document)
	{
		if (GetPluginHook() != null)
		{
			GetPluginHook().AttachLayoutCallbacks(document);
		}
	}
	private ZenbeMex.Document LoadImageDocument()
	{
		// Unsupported formats return null, so BuildDocument falls back to the ordinary loader.
		if (!ImageCodecHelper.IsSupportedFormat(DetectFormat()))
		{
			return null;
		}
		ZenbeMex.Document document = new ZenbeMex.Document();
		ZenbeMex.DocumentBuilder builder = new ZenbeMex.DocumentBuilder(document);
		byte[] bytes = IsFile() ? StreamUtil.ReadFileBytes(GetPath()) : StreamUtil.ReadAllBytes(GetStream());
		List<byte[]> frames;
		// A multi-frame input is split into PNG frames, each of which becomes its own page; any
		// other image is one frame.
		if (DetectFormat() == ImageFormat3.MultiFrame)
		{
			frames = ImageFrameExtractor.ExtractPngFrames(bytes);
		}
		else
		{
			frames = new List<byte[]>() { bytes };
		}
		InsertImagePages(builder, frames);
		return document;
	}
	private static void InsertImagePages(ZenbeMex.DocumentBuilder builder, List<byte[]> frames)
	{
		// Each frame after the first starts a new section on a new page, so each page setup
		// describes one image.
		for (int i = 0; i < frames.Count; i++)
		{
			if (i > 0)
			{
				builder.InsertBreak(ZenbeMex.BreakType.SectionBreakNewPage);
			}
			ZenbeMex.Drawing.Shape shape = builder.InsertImage(frames[i]);
			ZenbeMex.PageSetup pageSetup = builder.PageSetup;
			double width = shape.ImageData.ImageSize.WidthPoints;
			double height = shape.ImageData.ImageSize.HeightPoints;
			// When either side exceeds 1584 points, the aspect ratio is locked and the longer side
			// is set to 1584; a square image takes the height branch. The shape's resulting size
			// is then read back for the page.
			if (width > 1584 || height > 1584)
			{
				shape.AspectRatioLocked = true;
				if (width > height)
				{
					shape.Width = 1584;
				}
				else
				{
					shape.Height = 1584;
				}
				width = shape.Width;
				height = shape.Height;
			}
			else
			{
				// Smaller images keep their natural size in points.
				shape.AspectRatioLocked = false;
				shape.Width = width;
				shape.Height = height;
			}
			// The page is sized to the image, and the image is pinned at the page's top-left
			// corner with no wrapping, so it covers the whole page.
			pageSetup.PageWidth = width;
			pageSetup.PageHeight = height;
			shape.RelativeHorizontalPosition = ZenbeMex.Drawing.RelativeHorizontalPosition.Page;
			shape.RelativeVerticalPosition = ZenbeMex.Drawing.RelativeVerticalPosition.Page;
			shape.WrapType = ZenbeMex.Drawing.WrapType.None;
			shape.Left = 0;
			shape.Top = 0;
		}
	}
	public bool IsFile()
	{
		return StringHelper.IsValid(GetPath());
	}
	internal ImageFormat3 DetectFormat()
	{
		if (!formatDetected)
		{
			// The stream position is saved and restored around the full read, so later reads start
			// where the caller left it.
			long position = GetStream() != null ? GetStream().Position : 0;
			byte[] bytes = IsFile() ? StreamUtil.ReadFileBytes(GetPath()) : StreamUtil.ReadAllBytes(GetStream());
			if (GetStream() != null)
			{
				GetStream().Position = position;
			}
			format = ImageCodecHelper.DetectFormat(bytes);
			// When the byte check finds no format, the library's file-format detection is tried;
			// input that still passes the PDF stream check becomes PdfUnrecognized.
			if (format == ImageFormat3.Unknown)
			{
				MemoryStream buffer = new MemoryStream(bytes);
				try
				{
					ZenbeMex.FileFormatInfo info = ZenbeMex.FileFormatUtil.DetectFileFormat(buffer);
					format = ZenbeMex.FileFormatUtil.ToImageFormat(info.LoadFormat);
					if (format == ImageFormat3.Unknown && FileFormatDetector.IsPdfStream(buffer))
					{
						format = ImageFormat3.PdfUnrecognized;
					}
				}
				finally
				{
					((IDisposable)buffer).Dispose();
				}
			}
			formatDetected = true;
		}
		return format;
	}
	public string GetPath()
	{
		return path;
	}
	private void SetPath(string value)
	{
		path = value;
	}
	public Stream GetStream()
	{
		return stream;
	}
	private void SetStream(Stream value)
	{
		stream = value;
	}
	public ZenbeMex.Loading.LoadOptions GetLoadOptions()
	{
		return loadOptions;
	}
	private void SetLoadOptions(ZenbeMex.Loading.LoadOptions value)
	{
		loadOptions = value;
	}
	public bool IsImageFormat()
	{
		// True only for PdfUnrecognized and PdfVariant. The second DetectFormat call reuses the
		// cached value.
		return DetectFormat() == ImageFormat3.PdfUnrecognized || DetectFormat() == ImageFormat3.PdfVariant;
	}
	public CallbackHub GetPluginHook()
	{
		return pluginHook;
	}
	/// <summary>
	/// Must be set before BuildDocument, LoadInto or AppendInto, because the hook is read only
	/// during those calls.
	/// </summary>
	public void SetPluginHook(CallbackHub value)
	{
		pluginHook = value;
	}
}
