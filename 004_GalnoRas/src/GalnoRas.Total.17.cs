internal sealed class PageImageWriter3 : ImageWriterBase {
	private ZenbeMex.Saving.ImageSaveOptions saveOptions;
	private readonly EmailDocumentConverter converter;
	private EmailDocumentConverter GetConverter() {
		return converter;
	}
	/// <summary>
	/// Saves the converter's whole document into the stream, but the options limit output to the
	/// requested page.
	/// </summary>
	protected internal override void SavePage(int pageNumber, System.IO.Stream stream) {
		ZenbeMex.Saving.ImageSaveOptions options = GetSaveOptions(pageNumber);
		GetConverter().GetDocument().Save(stream, options);
	}
	/// <summary>
	/// Builds one PNG options object on first use and reuses it afterwards. Each call overwrites
	/// PageSet, so an options object returned earlier now points at the latest page. The page
	/// number comes in 1-based and is stored 0-based: pageNumber 3 becomes PageSet(2).
	/// </summary>
	private ZenbeMex.Saving.ImageSaveOptions GetSaveOptions(int pageNumber) {
		if (saveOptions == null) {
			saveOptions = new ZenbeMex.Saving.ImageSaveOptions(ZenbeMex.SaveFormat.Png);
		}
		saveOptions.PageSet = new ZenbeMex.Saving.PageSet(pageNumber - 1);
		return saveOptions;
	}
}
/// <summary>
/// Private setters mean the values are fixed once a constructor runs. The values come from explicit
/// arguments, a binary stream, or XML.
/// </summary>
internal sealed class IndexOptions {
	private bool useStopWords;
	private bool useCharacterReplacements;
	private bool useTextStorage;
	private GalnoRas.Search.Options.Compression textStorageCompression;
	private GalnoRas.Search.Options.IndexType indexType;
	private GalnoRas.Search.Options.NumberOfThreads searchThreads;
	internal IndexOptions(bool stopWords, bool characterReplacements, bool textStorage, GalnoRas.Search.Options.Compression compression, GalnoRas.Search.Options.IndexType type, GalnoRas.Search.Options.NumberOfThreads threads) {
		SetUseStopWords(stopWords);
		SetUseCharacterReplacements(characterReplacements);
		SetUseTextStorage(textStorage);
		SetTextStorageCompression(compression);
		SetIndexType(type);
		SetSearchThreads(threads);
	}
	/// <summary>
	/// Reads fields in exactly the order WriteTo writes them: three bools, then three enums stored
	/// as variable-length ints. Any change to one side must be made to the other.
	/// </summary>
	internal IndexOptions(System.IO.Stream stream) {
		SetUseStopWords(BinarySerializer.ReadBool(stream));
		SetUseCharacterReplacements(BinarySerializer.ReadBool(stream));
		SetUseTextStorage(BinarySerializer.ReadBool(stream));
		SetTextStorageCompression((GalnoRas.Search.Options.Compression)BinarySerializer.ReadVarInt(stream));
		SetIndexType((GalnoRas.Search.Options.IndexType)BinarySerializer.ReadVarInt(stream));
		SetSearchThreads((GalnoRas.Search.Options.NumberOfThreads)BinarySerializer.ReadVarInt(stream));
	}
	/// <summary>
	/// Any element missing from the XML falls back to the value in a freshly constructed
	/// IndexSettings.
	/// </summary>
	internal IndexOptions(XmlElementReader reader) {
		GalnoRas.Search.IndexSettings defaults = new GalnoRas.Search.IndexSettings();
		SetUseStopWords(reader.GetBool("UseStopWords", defaults.UseStopWords));
		SetUseCharacterReplacements(reader.GetBool("UseCharacterReplacements", defaults.UseCharacterReplacements));
		// Text storage defaults to on only when the default settings carry a TextStorageSettings
		// object.
		SetUseTextStorage(reader.GetBool("UseTextStorage", defaults.TextStorageSettings != null));
		// Without default text storage settings there is no compression to copy, so High is used.
		GalnoRas.Search.Options.Compression compression = defaults.TextStorageSettings != null ? defaults.TextStorageSettings.Compression : GalnoRas.Search.Options.Compression.High;
		SetTextStorageCompression(reader.GetCompression("TextStorageCompression", compression));
		SetIndexType(reader.GetIndexType("IndexType", defaults.IndexType));
		SetSearchThreads(reader.GetNumberOfThreads("SearchThreads", defaults.SearchThreads));
	}
	internal bool GetUseStopWords() {
		return useStopWords;
	}
	private void SetUseStopWords(bool value) {
		useStopWords = value;
	}
	internal bool GetUseCharacterReplacements() {
		return useCharacterReplacements;
	}
	private void SetUseCharacterReplacements(bool value) {
		useCharacterReplacements = value;
	}
	internal bool GetUseTextStorage() {
		return useTextStorage;
	}
	private void SetUseTextStorage(bool value) {
		useTextStorage = value;
	}
	internal GalnoRas.Search.Options.Compression GetTextStorageCompression() {
		return textStorageCompression;
	}
	private void SetTextStorageCompression(GalnoRas.Search.Options.Compression value) {
		textStorageCompression = value;
	}
	internal GalnoRas.Search.Options.IndexType GetIndexType() {
		return indexType;
	}
	private void SetIndexType(GalnoRas.Search.Options.IndexType value) {
		indexType = value;
	}
	internal GalnoRas.Search.Options.NumberOfThreads GetSearchThreads() {
		return searchThreads;
	}
	private void SetSearchThreads(GalnoRas.Search.Options.NumberOfThreads value) {
		searchThreads = value;
	}
	/// <summary>
	/// Element names here must match the names the XML constructor looks up, or reading falls back
	/// to defaults.
	/// </summary>
	internal void WriteProperties(XmlElementWriter writer) {
		writer.AddBoolChild("UseStopWords", GetUseStopWords());
		writer.AddBoolChild("UseCharacterReplacements", GetUseCharacterReplacements());
		writer.AddBoolChild("UseTextStorage", GetUseTextStorage());
		writer.AddCompressionChild("TextStorageCompression", GetTextStorageCompression());
		writer.AddIndexTypeChild("IndexType", GetIndexType());
		writer.AddNumberOfThreadsChild("SearchThreads", GetSearchThreads());
	}
	/// <summary>
	/// The write order defines the binary layout, and the stream constructor depends on it.
	/// Reordering these calls breaks reading of data already written.
	/// </summary>
	internal void WriteTo(System.IO.Stream stream) {
		BinarySerializer.Write(GetUseStopWords(), stream);
		BinarySerializer.Write(GetUseCharacterReplacements(), stream);
		BinarySerializer.Write(GetUseTextStorage(), stream);
		BinarySerializer.WriteVarInt((int)GetTextStorageCompression(), stream);
		BinarySerializer.WriteVarInt((int)GetIndexType(), stream);
		BinarySerializer.WriteVarInt((int)GetSearchThreads(), stream);
	}
}
internal sealed class TreeNode10 {
	public int Symbol;
	[Index]
	public TreeNode10 Parent;
	public TreeNode10 Left;
	public TreeNode10 Right;
	public int Level;
	public long Weight;
	/// <summary>
	/// Post-order pass: the children are summed after their own subtrees. Leaf weights must already
	/// be set. For example, leaves weighing 3 and 5 give their parent 8, and that 8 plus a sibling
	/// leaf of 4 gives 12 higher up.
	/// </summary>
	public void Build() {
		if (IsLeaf()) {
			return;
		}
		Left.Build();
		Right.Build();
		Weight = Left.Weight + Right.Weight;
	}
	/// <summary>
	/// Keeps the parent link consistent with the child link. Passing null throws after Left has
	/// already been assigned.
	/// </summary>
	public void SetLeft(TreeNode10 node) {
		Left = node;
		node.Parent = this;
	}
	public void SetRight(TreeNode10 node) {
		Right = node;
		node.Parent = this;
	}
	/// <summary>
	/// A node with only one child also counts as a leaf, so Build stops there and keeps that node's
	/// own Weight.
	/// </summary>
	public bool IsLeaf() {
		if (Left == null) {
			return true;
		}
		return Right == null;
	}
}
internal sealed class PngFormatHandler : MetadataPackageLoader {
	private static readonly byte[] signature;
	private static readonly System.Text.Encoding headerEncoding;
	internal override GalnoRas.Metadata.Common.FileFormat GetFileFormat() {
		return GalnoRas.Metadata.Common.FileFormat.Png;
	}
	/// <summary>
	/// Reads as many bytes as the signature has and compares them. A mismatch returns null instead
	/// of throwing, so callers can tell that the stream is not this format.
	/// </summary>
	protected override GalnoRas.Metadata.Common.RootMetadataPackage LoadPackage(System.IO.Stream stream, GalnoRas.Metadata.Options.LoadOptions options) {
		BinaryCodec codec = new BinaryCodec(headerEncoding, true);
		if (!ByteArrayUtilities.AreEqual(codec.ReadBytes(stream, signature.Length), signature)) {
			return null;
		}
		return new GalnoRas.Metadata.Formats.Image.PngRootPackage(stream);
	}
}
internal sealed class IndirectObject : AsnEncodable {
	private readonly FilterChainNode objectNumber;
	private readonly CssValueTerm generation;
	private readonly DerBitString dictionary;
	private readonly EncodableSequence streamObject;
	public IndirectObject(FilterChainNode objectNumber, CssValueTerm generation, DerBitString dictionary, EncodableSequence streamObject) {
		this.objectNumber = objectNumber;
		this.generation = generation;
		this.dictionary = dictionary;
		this.streamObject = streamObject;
	}
	/// <summary>
	/// Elements 0 to 2 are read by position and must be present. A fourth element, if any, is a
	/// tagged object whose content is parsed as a sequence.
	/// </summary>
	private IndirectObject(EncodableSequence sequence) {
		objectNumber = FilterChainNode.Create(sequence[0]);
		generation = CssValueTerm.CreateFromObject(sequence[1]);
		dictionary = (DerBitString)sequence[2];
		if (sequence.GetCount() > 3) {
			streamObject = EncodableSequence.FromParser((Asn1TaggedObject)sequence[3], true);
		}
	}
	public static IndirectObject ReadFrom(Asn1TaggedObject taggedObject, bool explicitly) {
		return FromObject(EncodableSequence.FromParser(taggedObject, explicitly));
	}
	/// <summary>
	/// Null and existing instances are returned unchanged, and a sequence is wrapped. Any other
	/// type throws ArgumentException naming that type.
	/// </summary>
	public static IndirectObject FromObject(object obj) {
		if (obj == null || obj is IndirectObject) {
			return (IndirectObject)obj;
		}
		if (obj is EncodableSequence) {
			return new IndirectObject((EncodableSequence)obj);
		}
		throw new System.ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
	}
	public FilterChainNode GetObjectNumber() {
		return objectNumber;
	}
	public FilterChainNode GetObjectNumberValue() {
		return objectNumber;
	}
	public CssValueTerm GetGeneration() {
		return generation;
	}
	public CssValueTerm GetGenerationValue() {
		return generation;
	}
	public DerBitString GetDictionary() {
		return dictionary;
	}
	public DerBitString GetDictionaryValue() {
		return dictionary;
	}
	public EncodableSequence GetStreamObject() {
		return streamObject;
	}
	public EncodableSequence GetStreamObjectValue() {
		return streamObject;
	}
	/// <summary>
	/// Rebuilds the sequence in the same positional order the sequence constructor reads. The
	/// tagged fourth entry is appended only when streamObject is set, so the result has three or
	/// four elements.
	/// </summary>
	public override PdfObject GetContent() {
		AsnEncodable[] items = new AsnEncodable[3];
		items[0] = objectNumber;
		items[1] = generation;
		items[2] = dictionary;
		ItemList list = new ItemList(items);
		if (streamObject != null) {
			AsnEncodable[] extra = new AsnEncodable[1];
			extra[0] = new ByteValueEntry(true, 0, streamObject);
			list.AddRange(extra);
		}
		return new DerSequence(list);
	}
}
[Metadata("Manual porting by design.")]
internal sealed class TextAlignmentConverter {
	/// <summary>
	/// Only Left, Center and Right map one to one. Every other value, Justify included, becomes
	/// Justify.
	/// </summary>
	internal static Alignment2 ToAlignmentKind(Aspose.Slides.TextAlignment alignment) {
		switch (alignment) {
			case Aspose.Slides.TextAlignment.Left:
				return Alignment2.Left;
			case Aspose.Slides.TextAlignment.Center:
				return Alignment2.Center;
			case Aspose.Slides.TextAlignment.Right:
				return Alignment2.Right;
			default:
				return Alignment2.Justify;
		}
	}
}
internal struct CharsetParameter : INamedItem, AtRule, CssRule, ICssValue, System.IEquatable<AtRule>, System.IEquatable<CharsetParameter> {
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Text.Encoding encoding;
	/// <summary>
	/// Rejecting null here still leaves default(CharsetParameter) with a null encoding, which
	/// GetHashCode allows for.
	/// </summary>
	public CharsetParameter(System.Text.Encoding encoding) {
		if (encoding == null) {
			throw new System.ArgumentNullException("encoding");
		}
		this.encoding = encoding;
	}
	public System.Text.Encoding GetEncoding() {
		return encoding;
	}
	public string GetKeyword() {
		return "@charset";
	}
	public string GetDisplayName() {
		return encoding.WebName;
	}
	public CssRuleKind RuleType() {
		return CssRuleKind.Charset;
	}
	public string ToCssString(IStringAttributes attributes) {
		System.Text.StringBuilder builder = StringBuilderPool.Acquire();
		using (System.IO.StringWriter writer = new System.IO.StringWriter(builder)) {
			WriteCss(attributes, writer);
		}
		return StringBuilderPool.GetStringAndRelease(builder);
	}
	public void WriteCss(IStringAttributes attributes, System.IO.TextWriter writer) {
		writer.Write('@');
		writer.Write("charset");
		writer.Write(' ');
		writer.Write(GalnoRas.Editor.HtmlCss.Serialization.QuoteType.DoubleQuote.Character);
		writer.Write(encoding.WebName);
		writer.Write(GalnoRas.Editor.HtmlCss.Serialization.QuoteType.DoubleQuote.Character);
		writer.Write(';');
	}
	/// <summary>
	/// Two rules are equal when their encodings share a code page, even if the Encoding objects
	/// differ. GetHashCode returns that same code page, which keeps the two consistent.
	/// </summary>
	public bool Equals(CharsetParameter other) {
		return encoding.CodePage == other.encoding.CodePage;
	}
	/// <summary>
	/// Only a boxed CharsetParameter can compare equal. Every other type, and null, gives false.
	/// </summary>
	public override bool Equals(object obj) {
		if (obj == null) {
			return false;
		}
		CharsetParameter? other = obj as CharsetParameter?;
		if (!other.HasValue) {
			return false;
		}
		return Equals(other.Value);
	}
	/// <summary>
	/// Routes through the object overload, so an AtRule of any other kind is never equal to this
	/// one.
	/// </summary>
	bool System.IEquatable<AtRule>.Equals(AtRule other) {
		return Equals((object)other);
	}
	public override int GetHashCode() {
		if (encoding == null) {
			return 0;
		}
		return encoding.CodePage;
	}
	/// <summary>
	/// Returns null rather than throwing on any unexpected input. That covers a null rule, another
	/// keyword, a non-null Provider(), a component whose kind is not 0, a non-whitespace token that
	/// is not a quoted string, or an unknown encoding name.
	/// </summary>
	public static CharsetParameter? Parse(AtKeywordRule rule) {
		if (rule == null) {
			return null;
		}
		// The keyword match ignores case, so @CHARSET is accepted as well.
		if (!rule.GetAtKeywordToken().GetLabel().Equals("charset", System.StringComparison.OrdinalIgnoreCase)) {
			return null;
		}
		if (rule.Provider() != null) {
			return null;
		}
		// Whitespace tokens are skipped. The first other token decides the result, and anything
		// after it is never examined. An empty or all-whitespace rule falls through to null.
		foreach (ComponentValue2 value in rule.Items()) {
			if ((int)value.GetKind() != 0) {
				return null;
			}
			if (value.GetToken().ValueKind() != CssTokenKind.WhitespaceToken) {
				QuotedString quoted = (object)value.GetToken() as QuotedString;
				if (quoted == null) {
					return null;
				}
				System.Text.Encoding encoding;
				try {
					// Encoding.GetEncoding throws ArgumentException for names it does not know.
					// The catch turns that into null.
					encoding = System.Text.Encoding.GetEncoding(quoted.GetLabel());
				}
				catch (System.ArgumentException) {
					return null;
				}
				return new CharsetParameter(encoding);
			}
		}
		return null;
	}
}
internal sealed class ClassSelector : ContentElement, ISelector, System.IEquatable<ISelector>, System.IEquatable<ClassSelector> {
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly string className;
	/// <summary>
	/// Throws when validation reports an error, with the validator's message in the exception text,
	/// so a constructed selector always holds a name that passed.
	/// </summary>
	public ClassSelector(string className) {
		ParseError error = CssIdentifiers.ValidateClassName(className, false);
		if (error != null) {
			throw new System.ArgumentException(string.Format("Specified class name '{0}' is invalid: {1}", className, error.GetMessage()), "className");
		}
		this.className = className;
	}
	public string GetClassName() {
		return className;
	}
	public bool Equals(ISelector other) {
		SelectorEqualityComparer2 comparer = new SelectorEqualityComparer2();
		return comparer.Equals(this, other);
	}
	public bool Equals(ClassSelector other) {
		return SelectorEqualityComparer2.NodesEqual(this, other);
	}
	/// <summary>
	/// Prefixes the dot of CSS class syntax, so "btn" prints as ".btn".
	/// </summary>
	public override string ToString() {
		return "." + className;
	}
	/// <summary>
	/// Every class selector has the same fixed specificity, whatever its name.
	/// </summary>
	public Specificity Total() {
		return Specificity.ClassSelector;
	}
}
internal sealed class SignatureHelper5 {
	/// <summary>
	/// Saves the document to memory and binds a signature facade to that copy, so the caller's
	/// document is not bound itself. With a password the copy is first reopened as a protected
	/// document. The result is Certificate only when the facade reports the file as certified, and
	/// Signature otherwise.
	/// </summary>
	internal static GalnoRas.Signature.Domain.PdfDigitalSignatureType GetSignatureType(DraneZo.Document document, string password) {
		GalnoRas.Signature.Domain.PdfDigitalSignatureType result = GalnoRas.Signature.Domain.PdfDigitalSignatureType.Signature;
		using (System.IO.MemoryStream stream = new System.IO.MemoryStream()) {
			document.Save(stream);
			DraneZo.Document protectedDocument = null;
			try {
				using (DraneZo.Facades.PdfFileSignature fileSignature = new DraneZo.Facades.PdfFileSignature()) {
					if (string.IsNullOrEmpty(password)) {
						fileSignature.BindPdf(stream);
					} else {
						protectedDocument = new DraneZo.Document(stream, password);
						fileSignature.BindPdf(protectedDocument);
					}
					if (fileSignature.IsCertified) {
						result = GalnoRas.Signature.Domain.PdfDigitalSignatureType.Certificate;
					}
				}
			} finally {
				// Runs after the using block has disposed the facade, and also when binding or
				// opening throws.
				if (protectedDocument != null) {
					protectedDocument.Dispose();
				}
			}
		}
		return result;
	}
	/// <summary>
	/// Does nothing when the signature is null or the URL is empty.
	/// </summary>
	internal static void ApplyTimeStamp(DraneZo.Forms.Signature signature, GalnoRas.Signature.Domain.TimeStamp timeStamp) {
		if (signature != null) {
			string url = timeStamp.Url;
			if (!string.IsNullOrEmpty(url)) {
				string credentials = "";
				// Credentials are sent as "user:password" only when both parts are present.
				// Otherwise an empty string is passed. The digest algorithm is fixed at SHA-1.
				if (!string.IsNullOrEmpty(timeStamp.User) && !string.IsNullOrEmpty(timeStamp.Password)) {
					credentials = timeStamp.User + ":" + timeStamp.Password;
				}
				signature.TimestampSettings = new DraneZo.TimestampSettings(url, credentials, DraneZo.DigestHashAlgorithm.Sha1);
			}
		}
	}
}
/// <summary>
/// Represents an empty region. A single shared instance is enough because every operation leaves it
/// unchanged.
/// </summary>
internal sealed class DefaultVisitor2 : Region2 {
	private static readonly DefaultVisitor2 Instance = new DefaultVisitor2();
	/// <summary>
	/// Nothing is transformed here. The applier is simply told to apply.
	/// </summary>
	public override void ApplyTransform(ISettingsApplier applier) {
		applier.Apply();
	}
	/// <summary>
	/// Transforming an empty region yields the same empty region, so the instance returns itself.
	/// </summary>
	public override Region2 Transform(TransformMatrix matrix) {
		return this;
	}
	public override bool IsEmpty() {
		return true;
	}
	public static DefaultVisitor2 GetInstance() {
		return Instance;
	}
}
