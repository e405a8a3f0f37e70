/*
 * Writes a paged document in one forward pass. The constructor writes a header, each page is
 * written between BeginPage and EndPage, and FinishDocument writes registered items, metadata, the
 * document root, an index and a trailer, then signs the output if a signature field exists. The
 * first page also creates the security handler and the signature field when the options call for
 * them. A document ID hashed from the document properties is computed once and shared by the
 * security handler and the trailer.
 */
using System;

internal sealed class PdfWriter: IDisposable
{
	public PdfWriter(string path, PdfDocumentOptions options)
	{
		DataHelper.buvq(path, StringDecoder.DecodeString(312835061));
		System.IO.Stream stream = System.IO.File.Create(path);
		// On failure the new file is disposed and deleted before the exception is rethrown, so a
		// failed constructor leaves no file behind.
		try
		{
			Initialize(stream, options, true);
		}
		catch
		{
			stream.Dispose();
			System.IO.File.Delete(path);
			throw;
		}
	}

	public PdfWriter(System.IO.Stream stream, PdfDocumentOptions options)
	{
		// The caller keeps ownership: ownsStream is false, so neither FinishDocument nor Dispose
		// calls writer.bfei() on this stream.
		Initialize(stream, options, false);
	}

	public void FinishDocument()
	{
		// Repeat calls do nothing; finished also keeps Dispose from calling writer.bfei() a second
		// time.
		if (finished)
		{
			return;
		}

		// Order matters: content goes out before WriteIndex, and WriteTrailer records the offset
		// that WriteIndex returns.
		registry.ApplyAll(writer);
		metadataWriter.Write(writer);
		documentRoot.Write(writer);
		int indexOffset = writer.WriteIndex();
		WriteTrailer(indexOffset);
		writer.bfen(StringDecoder.DecodeString(312942959));
		// Signing happens after all output is written, using the signature layout's index and the
		// certificate and timestamp provider from the options.
		if (signatureField != null)
		{
			SignatureWriter.SignAndEmbed(GetOutputStream(), signatureField.GetLayout().GetIndex(), context.anoz().anre().GetCertificate(), context.anoz().anre().GetTimestampProvider());
		}

		if (ownsStream)
		{
			writer.bfei();
		}

		finished = true;
	}

	public void BeginPage(float width, float height)
	{
		// Pages cannot nest; EndPage must close the current page before the next BeginPage.
		if (currentPage != null)
		{
			throw new System.InvalidOperationException(StringDecoder.DecodeString(312834948));
		}

		currentPage = new PageRenderer4(context, width, height);
		// The page is added to the page tree first, so the checks below see a line count of 1 only
		// on the first page.
		documentRoot.bcoi().AddLine(currentPage.DescribeIndex());
		WriteSecurityHandlerIfNeeded();
		AddSignatureFieldIfNeeded();
	}

	public void BeginPage(System.Drawing.SizeF size)
	{
		BeginPage(size.Width, size.Height);
	}

	public void EndPage()
	{
		if (currentPage == null)
		{
			throw new System.InvalidOperationException(StringDecoder.DecodeString(312834882));
		}

		currentPage.ResetState();
		currentPage.Write(writer);
		currentPage = null;
	}

	private void WriteSecurityHandlerIfNeeded()
	{
		if (!context.anoz().anqz())
		{
			return;
		}

		// Runs only on the first page, so one handler is created; WriteTrailer later writes its
		// index.
		if (documentRoot.bcoi().GetLineCount() != 1)
		{
			return;
		}

		securityHandler = new StandardSecurityHandler(context, GetDocumentId());
		securityHandler.Write(writer);
	}

	private void AddSignatureFieldIfNeeded()
	{
		SigningInfo signingInfo = context.anoz().anre();
		if (signingInfo == null || signingInfo.GetCertificate() == null)
		{
			return;
		}

		if (documentRoot.bcoi().GetLineCount() != 1)
		{
			return;
		}

		signatureField = new LayoutRecordHandler(GetContext(), System.Drawing.RectangleF.Empty, currentPage);
		currentPage.AddLinkAnnotation(signatureField);
		// A run of 32,000 '0' characters is set on the layout before signing; FinishDocument later
		// passes this layout's index to SignAndEmbed.
		signatureField.GetLayout().aybc(new string('0', 32000));
		signatureField.GetLayout().ayam(StringDecoder.DecodeString(312834924));
		signatureField.GetLayout().ayao(StringDecoder.DecodeString(312834938));
		signatureField.GetLayout().ayaq(StringDecoder.DecodeString(312834820));
		signatureField.GetLayout().ayay(signingInfo.GetCertificate().GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.SimpleName, false));
		signatureField.GetLayout().ayas(signingInfo.GetCertificate().GetNameInfo(System.Security.Cryptography.X509Certificates.X509NameType.EmailName, false));
		signatureField.GetLayout().ayaw(signingInfo.GetSignerName());
		signatureField.GetLayout().ayau(signingInfo.GetSignReason());
		signatureField.GetLayout().ayba(signingInfo.GetSigningTime());
		GetCatalog().Add(signatureField);
		GetOutlineTree().bmij(signatureField);
	}

	private void Initialize(System.IO.Stream stream, PdfDocumentOptions options, bool ownsOutput)
	{
		if (stream == null)
		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312834836));
		}

		if (options == null)
		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312834859));
		}

		options.anqd();
		ownsStream = ownsOutput;
		context = new RenderContext2(this, options);
		writer = new IndexWriter(stream);
		registry = new ItemRegistry();
		metadataWriter = new MetadataWriter(context);
		documentRoot = new fuo(context);
		// context.anpi() chooses between two header forms; the same flag later adds the ID entry
		// to the trailer.
		if (context.anpi())
		{
			writer.bfen(StringDecoder.DecodeString(312834878));
			writer.bfej(37);
			writer.bfej(200);
			writer.bfej(201);
			writer.bfej(202);
			writer.bfej(203);
			writer.bfen(string.Empty);
		}
		else
		{
			writer.bfen(StringDecoder.DecodeString(312834865));
		}
	}

	private void WriteTrailer(int indexOffset)
	{
		writer.bfen(StringDecoder.DecodeString(312834752));
		writer.bfeo();
		writer.bfeq(StringDecoder.DecodeString(312834770), writer.GetCount());
		writer.bfeq(StringDecoder.DecodeString(312834373), metadataWriter.DescribeIndex());
		writer.bfeq(StringDecoder.DecodeString(312834790), documentRoot.DescribeIndex());
		if (context.anoz().anqz())
		{
			writer.bfeq(StringDecoder.DecodeString(312834810), securityHandler.DescribeIndex());
		}

		// The ID entry is written when either anpi() or the security option is set, using the
		// cached document ID.
		if (context.anpi() || context.anoz().anqz())
		{
			writer.bfeq(StringDecoder.DecodeString(312834701), string.Format(StringDecoder.DecodeString(312834691), (object)DataHelper.buwh(GetDocumentId())));
		}

		writer.bfep();
		writer.bfen();
		writer.bfen(StringDecoder.DecodeString(312834734));
		// Invariant formatting keeps the offset digits independent of the current culture.
		writer.bfen(ValueConverter2.ToInvariantString(indexOffset));
	}

	private byte[] GetDocumentId()
	{
		// Cached on first use, so later SetDocInfo calls do not change the ID, and the security
		// handler and the trailer get the same bytes.
		if (documentId != null)
		{
			return documentId;
		}

		// Eight property values, with dates in invariant form, are formatted into one string,
		// UTF-8 encoded and hashed.
		string source = string.Format(StringDecoder.DecodeString(312834750), new object[]
		{
			docInfo.GetKeywords(),
			docInfo.GetComments(),
			docInfo.GetCompany(),
			docInfo.GetTitle(),
			docInfo.GetSubject(),
			docInfo.GetAuthor(),
			ValueConverter2.FormatDateInvariant(docInfo.GetModifiedAt()),
			ValueConverter2.FormatDateInvariant(docInfo.GetPrintedAt())
		});
		documentId = new FontHasher().ComputeHash(System.Text.Encoding.UTF8.GetBytes(source));
		return documentId;
	}

	public System.IO.Stream GetOutputStream()
	{
		return writer.bfeh();
	}

	public DocumentProperties GetDocInfo()
	{
		return docInfo;
	}

	public void SetDocInfo(DocumentProperties value)
	{
		docInfo = value;
	}

	public StandardSecurityHandler GetAnnotation()
	{
		return securityHandler;
	}

	internal RenderContext2 GetContext()
	{
		return context;
	}

	public PageLayout GetTextState()
	{
		return documentRoot.bcok();
	}

	public void SetTextState(PageLayout value)
	{
		documentRoot.bcol(value);
	}

	public PageMode GetPageMode()
	{
		return documentRoot.bcop();
	}

	public void SetPageMode(PageMode value)
	{
		documentRoot.bcoq(value);
	}

	internal RecordGroup GetOutlineTree()
	{
		return documentRoot.bcom();
	}

	public PageRenderer4 GetCurrentPage()
	{
		return currentPage;
	}

	internal ResourceRegistry GetPageLayout()
	{
		return GetPageTreeRoot().GetSectionBuilder();
	}

	internal ItemRegistry GetCatalog()
	{
		return registry;
	}

	internal OutlineTree GetResources()
	{
		return documentRoot.bcoj();
	}

	internal TextSectionWriter GetPageTreeRoot()
	{
		return documentRoot.bcoi();
	}

	public ViewerPreferences GetViewerPreferences()
	{
		return documentRoot.bcoo();
	}

	private bool finished;
	private IndexWriter writer;
	private bool ownsStream = false;
	/// <summary>
	/// Starts as an empty property set, so GetDocumentId has an object to read if SetDocInfo is
	/// never called.
	/// </summary>
	private DocumentProperties docInfo = new DocumentProperties();
	private byte[] documentId;
	private MetadataWriter metadataWriter;
	private fuo documentRoot;
	private PageRenderer4 currentPage;
	private RenderContext2 context;
	private ItemRegistry registry;
	private StandardSecurityHandler securityHandler;
	private LayoutRecordHandler signatureField;

	
	/// <summary>
	/// Does not finish the document: an owned stream that is left unfinished gets writer.bfei()
	/// with no index or trailer written.
	/// </summary>
	public void Dispose()
	{
		if (context != null)
		{
			context.Dispose();
		}

		if (ownsStream && !finished && writer != null)
		{
			writer.bfei();
		}
	}
}
