/// <summary>
/// Parses an XMP packet into an XmpPacketWrapper using five readers. The header and trailer are
/// optional and become null when their reader throws. Meta is read only when present, and the RDF
/// root is required. Every package found is added last.
/// </summary>
internal sealed class XmpPacketReader : XmpPacketBase
{
	#region Fields

	private IXmpMetaReader metaReader;

	private IHeaderReader headerReader;

	private IXmpTrailerReader trailerReader;

	private IRdfReader rdfReader;

	private IXmpPackageReader packageReader;

	#endregion

	#region Constructors

	public XmpPacketReader(byte[] data) : base(data)
	{
		InitializeReaders();
	}

	/// <summary>
	/// The single-argument text constructor passes true for padding.
	/// </summary>
	public XmpPacketReader(string text) : this(text, true)
	{
	}

	public XmpPacketReader(System.String text, System.Boolean padding) : base(text, padding)
	{
		InitializeReaders();
	}

	#endregion

	#region Methods

	private void InitializeReaders()
	{
		metaReader = new XmpMetaReader();
		headerReader = new XmpHeaderReader();
		trailerReader = new XmpTrailerParser();
		rdfReader = new RdfRootReader();
		// The package reader shares the RDF reader instance.
		packageReader = new XmpDocumentReader(rdfReader);
	}

	protected override Aspose.PSD.Xmp.XmpPacketWrapper CreatePacket()
	{
		System.Xml.XmlDocument document;
		System.Xml.XmlDocument newDocument = new System.Xml.XmlDocument();
		newDocument.PreserveWhitespace = true;
		// With no resolver, external DTDs and entities are not fetched. LoadXml still throws
		// XmlException on malformed text, and that exception is not caught here.
		newDocument.XmlResolver = null;
		document = newDocument;
		document.LoadXml(packetText);
		Aspose.PSD.Xmp.XmpHeaderPi header = null;
		try
		{
			header = headerReader.ReadHeader(document, padding);
		}
		catch (System.Exception)
		{
		}

		Aspose.PSD.Xmp.XmpTrailerPi trailer = null;
		try
		{
			trailer = trailerReader.ReadTrailer(document);
		}
		catch (System.Exception)
		{
		}

		Aspose.PSD.Xmp.XmpMeta meta = null;
		if (metaReader.HasMeta(document))
		{
			meta = metaReader.ReadMeta(document);
		}

		Aspose.PSD.Xmp.XmpRdfRoot root = rdfReader.ReadRoot(document);
		if (root == null)
		{
			// The exception message includes the whole packet text.
			throw new Aspose.PSD.CoreExceptions.XmpException(System.String.Format(StringTable.DecodeString(2109728677), packetText));
		}

		Aspose.PSD.Xmp.XmpPackageBaseCollection packages = packageReader.ReadPackages(document);
		Aspose.PSD.Xmp.XmpPacketWrapper wrapper;
		wrapper = new Aspose.PSD.Xmp.XmpPacketWrapper();
		wrapper.Attach(header);
		wrapper.Meta = meta;
		wrapper.Attach(trailer);
		wrapper.Attach(root);
		Aspose.PSD.Xmp.XmpPacketWrapper result = wrapper;
		foreach (Aspose.PSD.Xmp.XmpPackage package in packages)
		{
			result.AddPackage(package);
		}

		return result;
	}
	#endregion
}
