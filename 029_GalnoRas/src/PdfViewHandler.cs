/*
 * Loads PDF and other page-description formats into a document and answers viewer queries about
 * pages, sizes, permissions and attachments. When the loaded payload has a collection, a second
 * document built from its attachment table becomes the active document for page counts, sizes and
 * permissions. Load(options) toggles comment rendering by caching and deleting each page's
 * annotations, then re-adding the cached ones when comments are turned back on. Static helpers
 * build single-image PDFs, open streams and cache font lookups across all instances.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DraneZo;
using DraneZo.Annotations;
using DraneZo.Forms;
using DraneZo.Text;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using Attachment = GalnoRas.Viewer.Results.Attachment;
using FileType = GalnoRas.Viewer.FileType;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;
using Page = GalnoRas.Viewer.Results.Page;

internal sealed partial class PdfViewHandler : DocumentViewerBase<Document>
{
	/// <summary>
	/// True until the first Load(options) call finishes its one-time setup, which includes the
	/// form-type conversion.
	/// </summary>
	private bool initialLoad = true;
	/// <summary>
	/// The RenderComments value last applied; later Load(options) calls compare against it to
	/// decide whether to reapply.
	/// </summary>
	private bool renderComments;
	private bool disposed;
	private Document collectionDocument;
	/// <summary>
	/// Annotations taken off each page, keyed by that page, so RestoreAnnotations can add them
	/// back; it is emptied once they are restored.
	/// </summary>
	private readonly Dictionary<DraneZo.Page, Annotation[]> annotationsCollection =
		new Dictionary<DraneZo.Page, Annotation[]>();

	public PdfViewHandler(ILogger logger)
		: base(logger)
	{
	}

	/// <summary>
	/// Shared by every handler and guarded by CachedFontLocker; maps a font name to whether the
	/// font lookup found it.
	/// </summary>
	private static readonly Dictionary<string, bool> CachedFontsDictionary = new Dictionary<string, bool>();

	private static readonly object CachedFontLocker = new object();

	private bool IsCreatedByFactory { get; set; }

	private bool RenderSinglePage { get; set; }

	internal Document GetCollectionDocument()
	{
		return collectionDocument;
	}

	private void SetCollectionDocument(Document document)
	{
		collectionDocument = document;
	}

	/// <summary>
	/// HasCollection reads Payload(), so the collection check comes after the base load.
	/// </summary>
	public override void Load(string filename, Stream documentStream, LoadOptions loadOptions, BaseViewOptions options, CancellationToken loadToken)
	{
		base.Load(filename, documentStream, loadOptions, options, loadToken);
		if (this.HasCollection())
		{
			this.SetCollectionDocument(PdfTableExporter.ExportAttachmentTable(Payload()));
		}
	}

	/// <summary>
	/// Single-page rendering reports 1 page whatever the document holds; otherwise the active
	/// document's page count is used.
	/// </summary>
	protected override int CountPages()
	{
		if (this.RenderSinglePage)
		{
			return 1;
		}
		return this.HasCollection() ? this.GetCollectionDocument().Pages.Count : Payload().Pages.Count;
	}

	internal bool HasCollection()
	{
		return Payload().Collection != null;
	}

	/// <summary>
	/// True only when the bit with value 4 is set in the active document's permission flags; e.g.
	/// flags 20 (binary 10100) give true, flags 16 give false.
	/// </summary>
	internal bool AllowsPrinting()
	{
		return (this.GetActiveDocument().Permissions & 4) == 4;
	}

	/// <summary>
	/// Same test for the bit with value 16, so flags 20 also allow copying while flags 4 alone do
	/// not.
	/// </summary>
	internal bool AllowsCopying()
	{
		return (this.GetActiveDocument().Permissions & 16) == 16;
	}

	protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions options, CancellationToken cancellationToken)
	{
		object[] arguments = new object[4];
		arguments[0] = this;
		arguments[1] = loadOptions;
		arguments[2] = options;
		arguments[3] = cancellationToken;
		ResourceHost.GetHost().Invoke(ResourceHost.GetResourceStream(), "S5E0_<)lut", arguments);
	}

	/// <summary>
	/// The first call always applies the options and converts the form. Later calls reapply only
	/// when RenderComments differs from the remembered value, so a later change to single-page
	/// rendering alone is not applied.
	/// </summary>
	public override void Load(BaseViewOptions options)
	{
		if (initialLoad)
		{
			this.RememberRenderComments(options);
			this.ApplyViewOptions(options);
			this.ConvertToStandardForm();
			initialLoad = false;
			return;
		}
		if (this.RenderCommentsChanged(options))
		{
			this.RememberRenderComments(options);
			this.ApplyViewOptions(options);
		}
	}

	/// <summary>
	/// Annotations are cached before they are removed so they can be restored later. The
	/// single-page flag is read only from the two option types that carry it and is left unchanged
	/// for any other type.
	/// </summary>
	private void ApplyViewOptions(BaseViewOptions options)
	{
		if (options.RenderComments)
		{
			RestoreAnnotations();
		}
		else
		{
			CacheAnnotations();
			RemoveAnnotations();
		}

		if (options is HtmlViewOptions)
		{
			this.RenderSinglePage = (options as HtmlViewOptions).GetRenderToSinglePage();
		}
		else if (options is ViewInfoOptions)
		{
			this.RenderSinglePage = (options as ViewInfoOptions).GetRenderToSinglePage();
		}
	}

	/// <summary>
	/// After each pass the page's annotations are fetched again, and deletion repeats until
	/// GetAnnotations returns none for that page.
	/// </summary>
	private void RemoveAnnotations()
	{
		foreach (var page in Payload().Pages)
		{
			var annotations = GetAnnotations(page);
			while (Enumerables.Count(annotations) > 0)
			{
				foreach (var annotation in annotations)
				{
					page.Annotations.Delete(annotation);
				}

				annotations = GetAnnotations(page);
			}
		}
	}

	/// <summary>
	/// Returns at once when a cache already exists, so a second removal cannot replace the stored
	/// annotations with the empty lists the first one left. A page whose copy throws is left out of
	/// the cache, so RestoreAnnotations adds nothing back to it.
	/// </summary>
	private void CacheAnnotations()
	{
		if (annotationsCollection.Count > 0)
		{
			return;
		}
		foreach (var page in Payload().Pages)
		{
			try
			{
				Annotation[] dest = new Annotation[page.Annotations.Count];
				page.Annotations.CopyTo(dest, 0);
				annotationsCollection.Add(page, dest);
			}
			catch
			{
				// ignored
			}
		}
	}

	/// <summary>
	/// Re-adds every cached annotation to its own page, then empties the cache so the next
	/// CacheAnnotations call takes a fresh copy.
	/// </summary>
	private void RestoreAnnotations()
	{
		DraneZo.Page tmpPage;
		foreach (KeyValuePair<DraneZo.Page, Annotation[]> annotPair in annotationsCollection)
		{
			tmpPage = annotPair.Key;
			foreach (var annotation in annotPair.Value)
			{
				tmpPage.Annotations.Add(annotation);
			}
		}
		annotationsCollection.Clear();
	}

	private void RememberRenderComments(BaseViewOptions options)
	{
		this.renderComments = options.RenderComments;
	}

	private bool RenderCommentsChanged(BaseViewOptions options)
	{
		return this.renderComments != options.RenderComments;
	}

	/// <summary>
	/// Dynamic and static forms are switched to the standard type and any other type is left as it
	/// is; this runs only on the first Load(options).
	/// </summary>
	private void ConvertToStandardForm()
	{
		if (Payload().Form != null)
		{
			if (Payload().Form.Type == FormType.Dynamic || Payload().Form.Type == FormType.Static)
				Payload().Form.Type = FormType.Standard;
		}
	}

	/// <summary>
	/// Picks the loader from the file extension, not from the stream content. For PDF, a non-null
	/// password triggers a password-type check: a user password loads the document with it, an
	/// owner password throws IncorrectPasswordException, and any other result falls through to a
	/// plain load.
	/// </summary>
	private Document LoadDocument(Stream documentStream, string password, BaseViewOptions options)
	{

		bool passwordRequired = password != null;
		FileFormat2 fileType = MimeTypeResolver.FromFileName(FileExtension());

		switch (fileType)
		{
			case FileFormat2.Xps:
			case FileFormat2.Oxps:
				var xpsLoadOption = new XpsLoadOptions
				{
					DisableFontLicenseVerifications = options.PdfOptions.DisableFontLicenseVerifications
				};
				return DocumentLoader3.LoadDocumentWithOptions(documentStream, xpsLoadOption, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
			case FileFormat2.Epub:
				EpubLoadOptions epubLoadOption = new EpubLoadOptions();
				epubLoadOption.Margin = new MarginInfo(0, 0, 0, 0);
				epubLoadOption.PageSizeAdjustmentMode = DraneZo.LoadOptions.PageSizeAdjustmentModes.EnlargeRequiredViewportWidthAndDoConversionAgain;
				return DocumentLoader3.LoadDocumentWithOptions(documentStream, epubLoadOption, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
			case FileFormat2.Md:
				MdLoadOptions loadOptions = new MdLoadOptions();
				return DocumentLoader3.LoadDocumentWithOptions(documentStream, loadOptions, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
			case FileFormat2.Tex:
				Document resultDoc;

				resultDoc = DocumentLoader3.LoadDocumentWithOptions(documentStream, new LatexLoadOptions(), ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
				// A TeX source that produces no pages is reported as an error rather than returned
				// as an empty document.
				if (resultDoc.Pages.Count == 0)
				{
					throw new GalnoRasViewerException(StringTable.Lookup(678676408));
				}
				return resultDoc;
			case FileFormat2.Ps:
			case FileFormat2.Eps:
				var psLoadOption = new PsLoadOptions();
				// PostScript, EPS and PCL input is wrapped in a ForwardingStream; the other
				// formats get the caller's stream directly.
				return DocumentLoader3.LoadDocumentWithOptions(new ForwardingStream(documentStream), psLoadOption, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
			case FileFormat2.Pcl:
				var pclLoadOption = new PclLoadOptions();
				pclLoadOption.SupressErrors = true;
				return DocumentLoader3.LoadDocumentWithOptions(new ForwardingStream(documentStream), pclLoadOption, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
			case FileFormat2.Cgm:
				var cgmLoadOption = new CgmLoadOptions();
				return DocumentLoader3.LoadDocumentWithOptions(documentStream, cgmLoadOption, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());

			case FileFormat2.Ofd:
				var ofdLoadOptions = new OfdLoadOptions();
				return DocumentLoader3.LoadDocumentWithOptions(documentStream, ofdLoadOptions, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());

			case FileFormat2.Pdf:
				if (passwordRequired)
				{
					PdfPasswordType pdfPasswordType = PdfPasswordsProvider.GetPasswordType(documentStream, password);
					if (pdfPasswordType == PdfPasswordType.UserPassword)
					{
						return DocumentLoader3.LoadDocumentWithPassword(documentStream, password, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
					}
					else if (pdfPasswordType == PdfPasswordType.OwnerPassword)
						throw new IncorrectPasswordException();
				}
				return DocumentLoader3.LoadDocument(documentStream, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
			default:
				return DocumentLoader3.LoadDocument(documentStream, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
		}
	}

	/// <summary>
	/// Page counts, page sizes and permission checks all read from the document returned here.
	/// </summary>
	public Document GetActiveDocument()
	{
		return this.HasCollection() ? GetCollectionDocument() : Payload();
	}

	protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
	{
		CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, Logger());
		List<Page> pages = CreatePages(cancellationToken);
		bool printingAllowed = this.AllowsPrinting();
		return new PdfViewInfo(PageCount(), pages, printingAllowed);
	}

	/// <summary>
	/// Pages are addressed from 1 to PageCount() inclusive, and cancellation is checked before each
	/// one. After a page's size is read, that page's memory and then the payload's memory are
	/// freed, and a failure to free the page is ignored.
	/// </summary>
	private List<Page> CreatePages(CancellationToken cancellationToken)
	{
		var pdfDocument = GetActiveDocument();
		var pagesInfo = new List<Page>();

		for (int i = 1; i <= PageCount(); i++)
		{
			CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, Logger());
			DraneZo.Page pdfPage = pdfDocument.Pages[i];
			var pageSize = GetPageSize(i);
			pagesInfo.Add(new Page(i, true, pageSize.First(), pageSize.Second()));
			try
			{
				pdfPage.FreeMemory();
			}
			catch
			{
				// ignored
			}
			Payload().FreeMemory();
		}
		return pagesInfo;
	}

	/// <summary>
	/// Each embedded file's name is passed for the first three attachment fields, and its size is
	/// the length of its contents; when there are no embedded files the list comes back empty.
	/// </summary>
	public override List<Attachment> GetAttachments(CancellationToken token)
	{
		Logger().Trace("Loading attachments list.");
		var attachments = new List<Attachment>();
		if (Payload().EmbeddedFiles == null)
		{
			return attachments;
		}

		for (int i = 1; i <= Payload().EmbeddedFiles.Count; i++)
		{
			CancellationTokenExtensions.TraceAndThrowIfCancelled(token, Logger());
			Logger().Trace(string.Format("Loading attachment with number {0}.", i));

			var attachment = Payload().EmbeddedFiles[i];
			attachments.Add(new Attachment(attachment.Name, attachment.Name, attachment.Name, attachment.Contents.Length));
		}

		return attachments;
	}

	/// <summary>
	/// Searches by exact, case-sensitive name and copies the first match into the stream. Success
	/// returns an absent text, and no match returns a present error message built from the id.
	/// Every attachment inspected, the match included, is disposed by the using block.
	/// </summary>
	public override OptionalText Load(string attachmentId, Stream stream, CancellationToken token)
	{
		Logger().Trace("Extract attachment with name: '" + attachmentId);
		CancellationTokenExtensions.TraceAndThrowIfCancelled(token, Logger());
		if (Payload().EmbeddedFiles != null)
		{
			for (int i = 1; i <= Payload().EmbeddedFiles.Count; i++)
			{
				using (var attachment = Payload().EmbeddedFiles[i])
				{
					if (attachment.Name.Equals(attachmentId))
					{
						StreamExtensions.CopyTo(attachment.Contents, stream);
						return OptionalText.CreateAbsent();
					}
				}
			}
		}
		return OptionalText.CreatePresent(ErrorMessages.FormatLabel(attachmentId));
	}

	/// <summary>
	/// PS and AI files use the scaled conversion and every other type the plain one. If reading the
	/// page rectangle throws for any reason, the size falls back to the document-wide page info.
	/// </summary>
	public Pair<int> GetPageSize(int pageNumber)
	{
		try
		{
			var size = GetActiveDocument().Pages[pageNumber].GetPageRect(true);
			return GetFileType() == FileType.PS || GetFileType() == FileType.AI ? Pair<int>.FromScaledDoubles(size.Width, size.Height) : Pair<int>.FromDoubles(size.Width, size.Height);
		}
		catch
		{
			var pdfDocument = GetActiveDocument();
			return GetFileType() == FileType.PS || GetFileType() == FileType.AI
				? Pair<int>.FromScaledDoubles(pdfDocument.PageInfo.Width, pdfDocument.PageInfo.Height)
				: Pair<int>.FromDoubles(pdfDocument.PageInfo.Width, pdfDocument.PageInfo.Height);
		}
	}

	/// <summary>
	/// The document comes from CreateEmptyDocument and the page margins are always zeroed;
	/// SavePagePdfWithMargin uses CreateBlankDocument and zeroes the margins only when fitToPage is
	/// false.
	/// </summary>
	internal static void SavePagePdf(Stream outputStream, Stream imageStream, int width, int height)
	{
		using (var outputPdfDocument = CreateEmptyDocument())
		{
			AddImageToPage(outputPdfDocument.Pages.Add(), imageStream, width, height, false);
			outputPdfDocument.Save(outputStream);
		}
	}
	internal static void SavePagePdfWithMargin(Stream outputStream, Stream imageStream, int width, int height, bool fitToPage)
	{
		using (var outputPdfDocument = CreateBlankDocument())
		{
			AddImageToPage(outputPdfDocument.Pages.Add(), imageStream, width, height, fitToPage);
			outputPdfDocument.Save(outputStream);
		}
	}

	internal static Document CreateBlankDocument()
	{
		return DocumentLoader3.CreateEmptyDocument(ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
	}



	internal static void SaveBlankPdf(Stream outputStream)
	{
		using (var outputPdfDocument = CreateBlankDocument())
		{
			outputPdfDocument.Pages.Add();
			outputPdfDocument.Save(outputStream);
		}
	}

	internal static Document OpenDocument(Stream inputStream)
	{
		return DocumentLoader3.LoadDocument(inputStream, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
	}

	internal static Document LoadHtmlDocument(Stream inputStream)
	{
		var options = new HtmlLoadOptions();
		options.IsEmbedFonts = true;
		return DocumentLoader3.LoadDocumentWithOptions(inputStream, options, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
	}

	internal static Document OpenDocumentWithPassword(Stream inputStream)
	{
		return DocumentLoader3.LoadDocument(inputStream, true, string.Empty);
	}

	internal static Document CreateEmptyDocument()
	{
		return DocumentLoader3.CreateDocument2();
	}

	/// <summary>
	/// With fitToPage false all four margins are set to 0 before the page is sized to width by
	/// height; with true the existing margins stay. The image is then added as one of the page's
	/// paragraphs.
	/// </summary>
	internal static void AddImageToPage(DraneZo.Page docPage, Stream image, int width, int height, bool fitToPage)
	{
		if (!fitToPage)
		{
			docPage.PageInfo.Margin.Top = 0;
			docPage.PageInfo.Margin.Left = 0;
			docPage.PageInfo.Margin.Bottom = 0;
			docPage.PageInfo.Margin.Right = 0;
		}
		docPage.PageInfo.Width = width;
		docPage.PageInfo.Height = height;
		DraneZo.Image imageParagraph = new DraneZo.Image();
		imageParagraph.ImageStream = image;
		docPage.Paragraphs.Add(imageParagraph);
	}

	public static PdfViewHandler Create(ILogger logger)
	{
		PdfViewHandler handler = new PdfViewHandler(logger);
		handler.IsCreatedByFactory = true;
		return handler;
	}

	/// <summary>
	/// The collection document is disposed at most once, and only on the disposing path; the base
	/// release runs on every call.
	/// </summary>
	protected override void ReleaseManaged(bool disposing)
	{
		if (!disposed)
		{
			if (disposing && GetCollectionDocument() != null)
				GetCollectionDocument().Dispose();
			disposed = true;
		}

		base.ReleaseManaged(disposing);
	}

	#region FontCache
	/// <summary>
	/// The first lookup of a name stores its result, and later calls read it under the same lock.
	/// Any exception, such as the dictionary's ArgumentNullException for a null name or a failing
	/// font search, returns false and caches nothing.
	/// </summary>
	public static bool IsFontInstalled(string fontName)
	{
		try
		{
			lock (CachedFontLocker)
			{
				if (!CachedFontsDictionary.ContainsKey(fontName))
				{
					bool isFontFound = FontRepository.FindFont(fontName) != null;
					CachedFontsDictionary.Add(fontName, isFontFound);
				}
				return CachedFontsDictionary[fontName];
			}
		}
		catch
		{
			return false;
		}
	}
	#endregion

	/// <summary>
	/// True only when the array lists every page from 1 to the page count, in order; with 3 pages,
	/// {1,2,3} passes while {1,3,2} and {1,2} fail.
	/// </summary>
	public bool HasSequentialPages(int[] pageNumbers)
	{
		var pagesCount = CountPages();

		if (pagesCount != pageNumbers.Length)
		{
			return false;
		}

		for (int i = 0; i < pagesCount; i++)
		{
			if (pageNumbers[i] != i + 1)
			{
				return false;
			}
		}

		return true;
	}
}
