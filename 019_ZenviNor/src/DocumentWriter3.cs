/*
 * Writes a paged document to a stream in a fixed order. Initialize writes the header, each
 * BeginPage/EndPage pair writes one page, and Finish writes the shared writers, the offset table
 * and the trailer. Only one page can be open at a time. When the first page begins, encryption and
 * a signature section are set up if the options ask for them, and Finish signs the output before
 * closing it. All sub-writers share one ConversionContext, which also holds a reference back to
 * this writer.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

internal sealed class DocumentWriter3
{
	/// <summary>
	/// This is the file-backed form, and the writer owns the stream. If Initialize throws, the new
	/// file is disposed and deleted, and the exception is rethrown.
	/// </summary>
	public DocumentWriter3(string path, RenderOptions options)
	{
		BinaryUtil.RequireNonEmpty(path, ResourceStrings2.GetString(-922787731));
		Stream stream = File.Create(path);
		try
		{
			this.Initialize(stream, options, true);
		}
		catch
		{
			stream.Dispose();
			File.Delete(path);
			throw;
		}
	}

	/// <summary>
	/// The caller keeps ownership of the stream: Finish writes to it but does not close it.
	/// </summary>
	public DocumentWriter3(Stream stream, RenderOptions options)
	{
		this.Initialize(stream, options, false);
	}

	internal TextNoteWriter GetResources()
	{
		return this.textWriter;
	}

	internal CancellationToken GetCancellationToken()
	{
		return this.cancellationToken;
	}

	/// <summary>
	/// The token is handed to each page when BeginPage creates it. Setting it affects pages begun
	/// afterwards, not a page already open.
	/// </summary>
	internal void SetCancellationToken(CancellationToken token)
	{
		this.cancellationToken = token;
	}

	public int GetOptionalContentCount()
	{
		return this.GetContentCounter().CountResources(ComponentKind2.OptionalContent);
	}

	/// <summary>
	/// Repeat calls return at once. finished is set only after the body and finally complete
	/// without an exception, so a call that threw leaves it false. An owned stream is closed in
	/// finally even when writing fails.
	/// </summary>
	public void Finish()
	{
		if (this.finished)
		{
			return;
		}
		try
		{
			// The registry, element and markup writers are written before WriteOffsetTable, and
			// the trailer records the offset that call returns.
			this.registry.ApplyAll(this.output);
			this.elementWriter.WriteTo(this.output);
			this.markupWriter.WriteTo(this.output);
			int offset = this.output.WriteOffsetTable();
			this.WriteTrailer(offset);
			this.output.WriteOperator(ResourceStrings2.GetString(-922787714));
			// Signing runs on the output stream after the closing operator is written and before
			// finally can close the stream.
			if (this.signatureSection != null)
			{
				SignatureEmbedder.SignAndEmbed(this.GetOutputStream(), this.signatureSection.GetCache().GetTypeIndex(), this.context.GetOptions().GetSource().GetCertificate(), this.context.GetOptions().GetSource().GetTimestampPolicy());
			}
		}
		finally
		{
			if (this.ownsStream)
			{
				this.output.Close();
			}
		}
		this.finished = true;
	}

	/// <summary>
	/// Throws if a page is already open. AddItem runs before SetupEncryption and SetupSignature, so
	/// on the first page the metadata writer's count is 1. That is the only count at which those
	/// two set anything up.
	/// </summary>
	public void BeginPage(float width, float height)
	{
		if (this.currentPage != null)
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-922787774));
		}
		this.currentPage = new ContentPageWriter(this.context, width, height);
		this.markupWriter.GetMetadataWriter().AddItem(this.currentPage.FormatIndex());
		this.currentPage.SetCancellationToken(this.cancellationToken);
		this.SetupEncryption();
		this.SetupSignature();
	}

	public void BeginPage(FloatPoint size)
	{
		this.BeginPage(size.GetX(), size.GetY());
	}

	/// <summary>
	/// Throws if no page is open. Otherwise it ends the page's text, writes the page and clears
	/// currentPage so the next BeginPage is allowed.
	/// </summary>
	public void EndPage()
	{
		if (this.currentPage == null)
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-922787840));
		}
		this.currentPage.EndText();
		this.currentPage.WriteTo(this.output);
		this.currentPage = null;
	}

	/// <summary>
	/// Needs a template in the options and acts only at the first page. It calls GetDocumentId,
	/// which caches the ID, so metadata set after this point does not change the ID.
	/// </summary>
	private void SetupEncryption()
	{
		if (!this.context.GetOptions().HasTemplate())
		{
			return;
		}
		if (this.markupWriter.GetMetadataWriter().GetCount() != 1)
		{
			return;
		}
		this.encryptionHandler = new DocumentEncryptionHandler(this.context, this.GetDocumentId());
		this.encryptionHandler.WriteTo(this.output);
	}

	/// <summary>
	/// Acts only when the options carry a source with a certificate, and only at the first page.
	/// The section is attached to the current page and its cache is filled from the certificate's
	/// simple and email names and the source's password, signer name and signing time. The section
	/// is then registered with the catalog and set as the annotation writer's header.
	/// </summary>
	private void SetupSignature()
	{
		SigningCertificateInfo source = this.context.GetOptions().GetSource();
		if (source == null || source.GetCertificate() == null)
		{
			return;
		}
		if (this.markupWriter.GetMetadataWriter().GetCount() != 1)
		{
			return;
		}
		this.signatureSection = new ExportableSection(this.GetContext(), FloatRect.Empty, this.currentPage);
		this.currentPage.AddResource(this.signatureSection);
		this.signatureSection.GetCache().SetContents(new string('0', 32000));
		this.signatureSection.GetCache().SetFilter(ResourceStrings2.GetString(-922787814));
		this.signatureSection.GetCache().SetSubFilter(ResourceStrings2.GetString(-922787352));
		this.signatureSection.GetCache().SetType(ResourceStrings2.GetString(-922787390));
		this.signatureSection.GetCache().SetName(source.GetCertificate().GetNameInfo(X509NameType.SimpleName, false));
		this.signatureSection.GetCache().SetContactInfo(source.GetCertificate().GetNameInfo(X509NameType.EmailName, false));
		this.signatureSection.GetCache().SetPassword(source.GetPassword());
		this.signatureSection.GetCache().SetSignerName(source.GetSignerName());
		this.signatureSection.GetCache().SetSigningTime(source.GetSigningTime());
		this.GetCatalog().Register(this.signatureSection);
		this.GetPageExporter().SetHeader(this.signatureSection);
	}

	/// <summary>
	/// Checks stream and options for null and validates options, then creates the context and every
	/// sub-writer before anything is written. When context.IsEnabled() is true, the header is an
	/// operator followed by five raw bytes and an empty operator. Otherwise it is a single
	/// operator.
	/// </summary>
	private void Initialize(Stream stream, RenderOptions options, bool ownsStream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922787374));
		}
		if (options == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-922787417));
		}
		options.Validate();
		this.ownsStream = ownsStream;
		this.context = new ConversionContext(this, options);
		this.output = new OffsetTableWriter(stream);
		this.registry = new ResourceRegistry3();
		this.elementWriter = new ElementWriter3(this.context);
		this.markupWriter = new PageMarkupWriter(this.context);
		this.textWriter = new TextNoteWriter(this.context);
		if (this.context.IsEnabled())
		{
			this.output.WriteOperator(ResourceStrings2.GetString(-922787412));
			this.output.WriteRawByte(37);
			this.output.WriteRawByte(200);
			this.output.WriteRawByte(201);
			this.output.WriteRawByte(202);
			this.output.WriteRawByte(203);
			this.output.WriteOperator(string.Empty);
			return;
		}
		this.output.WriteOperator(ResourceStrings2.GetString(-922787395));
	}

	/// <summary>
	/// Writes the entry count and the element and markup writers' indexes. It adds the encryption
	/// handler's index when a template is set, and the hex document ID when the context is enabled
	/// or a template is set. The offset from WriteOffsetTable comes last.
	/// </summary>
	private void WriteTrailer(int offset)
	{
		this.output.WriteOperator(ResourceStrings2.GetString(-922787442));
		this.output.WriteOpenMarker();
		this.output.WriteEntry(ResourceStrings2.GetString(-922787440), this.output.GetEntryCount());
		this.output.WriteEntry(ResourceStrings2.GetString(-922784217), this.elementWriter.FormatIndex());
		this.output.WriteEntry(ResourceStrings2.GetString(-922787484), this.markupWriter.FormatIndex());
		if (this.context.GetOptions().HasTemplate())
		{
			this.output.WriteEntry(ResourceStrings2.GetString(-922787480), this.encryptionHandler.FormatIndex());
		}
		if (this.context.IsEnabled() || this.context.GetOptions().HasTemplate())
		{
			this.output.WriteEntry(ResourceStrings2.GetString(-922787463), string.Format(ResourceStrings2.GetString(-922787505), BinaryUtil.BytesToHex(this.GetDocumentId())));
		}
		this.output.WriteCloseMarker();
		this.output.WriteOperator();
		this.output.WriteOperator(ResourceStrings2.GetString(-922787492));
		this.output.WriteOperator(TextConversion.FormatInteger(offset));
	}

	/// <summary>
	/// Computed once and cached. The metadata fields are formatted into one string, UTF-8 encoded
	/// and hashed with ChecksumHasher, and SetMetadata calls made after the first computation do
	/// not change the ID.
	/// </summary>
	private byte[] GetDocumentId()
	{
		if (this.documentId != null)
		{
			return this.documentId;
		}
		string s = string.Format(ResourceStrings2.GetString(-922787540), new object[]
		{
			this.metadata.GetRegion(),
			this.metadata.GetLabel(),
			this.metadata.GetComment(),
			this.metadata.GetName(),
			this.metadata.GetOwner(),
			this.metadata.GetKind(),
			TextConversion.FormatDateInvariant(this.metadata.GetUpdatedAt()),
			TextConversion.FormatDateInvariant(this.metadata.GetExpiresAt())
		});
		this.documentId = new ChecksumHasher().ComputeHash(Encoding.UTF8.GetBytes(s));
		return this.documentId;
	}

	public Stream GetOutputStream()
	{
		return this.output.GetBaseStream();
	}

	public AuditRecord GetMetadata()
	{
		return this.metadata;
	}

	public void SetMetadata(AuditRecord value)
	{
		this.metadata = value;
	}

	public DocumentEncryptionHandler GetMetadataBlock()
	{
		return this.encryptionHandler;
	}

	internal ConversionContext GetContext()
	{
		return this.context;
	}

	public PageLayout GetDocumentSettings()
	{
		return this.markupWriter.GetClipShape();
	}

	public void SetDocumentSettings(PageLayout value)
	{
		this.markupWriter.SetClipShape(value);
	}

	public PageMode GetProfile()
	{
		return this.markupWriter.GetDisplayMode();
	}

	public void SetProfile(PageMode value)
	{
		this.markupWriter.SetDisplayMode(value);
	}

	internal ManifestWriter4 GetPageExporter()
	{
		return this.markupWriter.GetAnnotationWriter();
	}

	public ContentPageWriter GetPage()
	{
		return this.currentPage;
	}

	internal ResourceCache4 GetContentCounter()
	{
		return this.GetOutlines().GetWriter();
	}

	internal ResourceRegistry3 GetCatalog()
	{
		return this.registry;
	}

	internal SkipListTable GetAnnotations()
	{
		return this.markupWriter.GetBodyWriter();
	}

	internal ContentCollector GetOutlines()
	{
		return this.markupWriter.GetMetadataWriter();
	}

	public ExportOptions4 GetPageTree()
	{
		return this.markupWriter.GetOverlayLayer();
	}

	private TextNoteWriter textWriter;

	private bool finished;

	private OffsetTableWriter output;

	/// <summary>
	/// True only for the path constructor, and it decides whether Finish closes the stream.
	/// </summary>
	private bool ownsStream;

	private byte[] documentId;

	private ElementWriter3 elementWriter;

	private PageMarkupWriter markupWriter;

	/// <summary>
	/// Non-null only between BeginPage and EndPage, which is how the one-open-page rule is
	/// enforced.
	/// </summary>
	private ContentPageWriter currentPage;

	private ConversionContext context;

	/// <summary>
	/// Starts as a new AuditRecord, so GetDocumentId has fields to read even if SetMetadata is
	/// never called.
	/// </summary>
	private AuditRecord metadata = new AuditRecord();

	private ResourceRegistry3 registry;

	/// <summary>
	/// Set only by SetupEncryption, so it stays null until a first page is begun with a template.
	/// </summary>
	private DocumentEncryptionHandler encryptionHandler;

	private CancellationToken cancellationToken;

	/// <summary>
	/// Set only by SetupSignature; when it is non-null, Finish signs the output.
	/// </summary>
	private ExportableSection signatureSection;
}
