/*
 * Base for viewers that open a document from a stream and leave format-specific parsing to
 * subclasses through the abstract LoadDocument overload, CreateViewInfo and GetRawPageCount. The
 * public LoadDocument checks its arguments and records the name, stream, fingerprint, file type
 * and requested output formats. It then runs the subclass load and ViewDocument, checking for
 * cancellation between steps. Subclasses keep the parsed object through SetDocument, and Dispose
 * releases it when it implements IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

internal abstract partial class DocumentLoader7<T0> : IDocumentViewer, IDisposable where T0 : class
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string fileName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string fileExtension;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Stream documentStream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string fingerprint;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool loaded;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool pngRequested;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool jpgRequested;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool pdfRequested;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FileType sourceFileType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FileType currentFileType;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ILogger logger;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private T0 document;

	protected abstract ViewInfo CreateViewInfo(CancellationToken cancellationToken);

	protected abstract void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken);

	protected abstract int GetRawPageCount();

	/// <summary>
	/// The current file type starts as Unknown; the source file type stays at its default until a
	/// document is loaded.
	/// </summary>
	protected DocumentLoader7(ILogger logger)
	{
		SetLogger(logger);
		SetFileType(GalnoRas.Viewer.FileType.Unknown);
	}

	/// <summary>
	/// The value is what LicenseLoader2.GetUsage returns for the subclass's raw page count, not
	/// that count directly.
	/// </summary>
	public int PageCount()
	{
		return LicenseLoader2.GetUsage(GetRawPageCount());
	}

	protected string GetFileName()
	{
		return fileName;
	}

	private void SetFileName(string value)
	{
		fileName = value;
	}

	internal string GetFileExtension()
	{
		return fileExtension;
	}

	private void SetFileExtension(string value)
	{
		fileExtension = value;
	}

	protected Stream GetDocumentStream()
	{
		return documentStream;
	}

	private void SetDocumentStream(Stream value)
	{
		documentStream = value;
	}

	public string GetFingerprint()
	{
		return fingerprint;
	}

	private void SetFingerprint(string value)
	{
		fingerprint = value;
	}

	public bool IsLoaded()
	{
		return loaded;
	}

	public void SetLoaded(bool value)
	{
		loaded = value;
	}

	public bool IsPngRequested()
	{
		return pngRequested;
	}

	public void SetPngRequested(bool value)
	{
		pngRequested = value;
	}

	public bool IsJpgRequested()
	{
		return jpgRequested;
	}

	public void SetJpgRequested(bool value)
	{
		jpgRequested = value;
	}

	public bool IsPdfRequested()
	{
		return pdfRequested;
	}

	public void SetPdfRequested(bool value)
	{
		pdfRequested = value;
	}

	/// <summary>
	/// Returns the type taken from the load options, not the one set through SetFileType.
	/// </summary>
	public FileType FileType()
	{
		return sourceFileType;
	}

	private void SetSourceFileType(FileType value)
	{
		sourceFileType = value;
	}

	/// <summary>
	/// Returns the file type last passed to SetFileType, which is Unknown after construction.
	/// </summary>
	public FileType Attachments()
	{
		return currentFileType;
	}

	public void SetFileType(FileType value)
	{
		currentFileType = value;
	}

	protected ILogger GetLogger()
	{
		return logger;
	}

	private void SetLogger(ILogger value)
	{
		logger = value;
	}

	public void Open(string fileName, Stream stream, LoadOptions loadOptions, BaseViewOptions viewOptions)
	{
		LoadDocument(fileName, stream, loadOptions, viewOptions, CancellationToken.None);
	}

	public virtual void LoadDocument(string fileName, Stream stream, LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
	{
		// All four arguments are required; a null throws before any state is changed.
		if (fileName == null)
		{
			throw new ArgumentNullException("fileName");
		}
		if (stream == null)
		{
			throw new ArgumentNullException("stream");
		}
		if (loadOptions == null)
		{
			throw new ArgumentNullException("loadOptions");
		}
		if (viewOptions == null)
		{
			throw new ArgumentNullException("viewOptions");
		}
		SetFileName(fileName);
		SetDocumentStream(stream);
		// The fingerprint is taken from the stream before the subclass load runs.
		SetFingerprint(StreamHelpers2.GetFingerprintHex(GetDocumentStream()));
		SetFileExtension(loadOptions.FileType.Extension);
		SetSourceFileType(loadOptions.FileType);
		SetLoaded(viewOptions.GetCustomFlagOne());
		// A format counts as requested when the view options are that format's class or when its
		// custom flag is set, for example a PdfViewOptions instance or any options with flag five.
		SetPngRequested(viewOptions is PngViewOptions || viewOptions.GetCustomFlagTwo());
		SetJpgRequested(viewOptions is JpgViewOptions || viewOptions.GetCustomFlagThree());
		SetPdfRequested(viewOptions is PdfViewOptions || viewOptions.GetCustomFlagFive());
		GetLogger().Trace("Opening document.");
		// Cancellation is checked only before and after the subclass load, so a token cancelled
		// during the load takes effect afterwards unless the subclass checks it itself.
		CancellationHelper.ThrowIfCancelled(cancellationToken, GetLogger());
		LoadDocument(loadOptions, viewOptions, cancellationToken);
		GetLogger().Trace("Document is loaded.");
		CancellationHelper.ThrowIfCancelled(cancellationToken, GetLogger());
		GetLogger().Trace("Applying options.");
		// ViewDocument sets the loaded flag again from custom flag one; an override that skips the
		// base call keeps the value set earlier.
		ViewDocument(viewOptions);
	}

	public virtual ViewInfo GetViewInfo()
	{
		return GetViewInfo(CancellationToken.None);
	}

	/// <summary>
	/// By default there are no attachments, but cancellation is still honored first.
	/// </summary>
	public virtual List<Attachment> GetAttachments(CancellationToken cancellationToken)
	{
		CancellationHelper.ThrowIfCancelled(cancellationToken, GetLogger());
		return new List<Attachment>();
	}

	/// <summary>
	/// With no attachments in the base, every requested name fails as not found.
	/// </summary>
	public virtual OptionalString LoadStream(string attachmentName, Stream stream, CancellationToken cancellationToken)
	{
		throw new GalnoRasViewerException(ErrorMessages.AttachmentNotFound(attachmentName));
	}

	internal T0 GetDocument()
	{
		return document;
	}

	internal void SetDocument(T0 value)
	{
		document = value;
	}

	public virtual void ViewDocument(BaseViewOptions viewOptions)
	{
		SetLoaded(viewOptions.GetCustomFlagOne());
	}

	/// <summary>
	/// Only the held document is released, and only when it implements IDisposable; this method
	/// leaves the stream passed to LoadDocument alone.
	/// </summary>
	protected virtual void DisposeResources(bool disposing)
	{
		if (disposing)
		{
			IDisposable disposable = GetDocument() as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}

	public void Dispose()
	{
		DisposeResources(true);
		GC.SuppressFinalize(this);
	}
}
