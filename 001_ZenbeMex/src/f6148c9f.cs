/*
 * Holds unrelated internal helpers that share no state with one another. A link-destination inline
 * splits and checks a destination with an optional quoted title. A package writer must build its
 * unique-name table before it writes the manifest and spine. A picture shortener copies a header
 * and the records a parser accepts, then patches the header. A block feeder can stop part-way and
 * resume at the saved position. A mail encoder reads a stream in fixed 4096-byte chunks and emits
 * lines of at most 76 characters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Inline node of kind LinkDestination with High category; it matches no name, accepts every block
/// and writes nothing when skipped.
/// </summary>
internal sealed class ItemList6 : Inline3
{
	public ItemList6()
	{
	}

	internal override bool TryMatchName(string text, int position)
	{
		return false;
	}

	internal override bool VisitNode(BlockBase2 block)
	{
		AddBlock(block);
		return true;
	}

	internal override void SkipLeaf(HtmlWriter2 writer)
	{
	}

	/// <summary>
	/// Checks text[start..end] as a destination followed by an optional title; whitespace-only or
	/// empty input counts as valid.
	/// </summary>
	internal static bool IsValidTypeName(string text, int start, int end)
	{
		int open = BlockClassifier.IndexOfUnescaped(text, '<', start, end);
		int destinationEnd;
		int close = ((open != -1) ? BlockClassifier.IndexOfUnescaped(text, '>', open, end) : (-1));
		int first = BlockClassifier.IndexOfNonSpace(text, start, end);
		// The angle form is used only when an unescaped '<' has a matching unescaped '>' and sits
		// at or before the first non-space character, so " <a b>" is bracketed while "a<b>" is
		// not.
		int destinationStart = ((open > -1 && close > -1 && open <= first) ? open : first);
		if (destinationStart == -1)
		{
			return true;
		}

		// For the angle form the end is the index of '>', inclusive; otherwise it is the first
		// space after the destination, or end when none is found.
		destinationEnd = ((open > -1 && close > -1 && open <= first) ? close : BlockClassifier.IndexOfSpace(text, destinationStart, end));
		if (destinationEnd == -1)
		{
			destinationEnd = end;
		}

		if (!IsValidDestination(text, destinationStart, destinationEnd))
		{
			return false;
		}

		int titleStart = BlockClassifier.IndexOfNonSpace(text, destinationEnd + 1, end);
		// Rejects a title glued to the destination when the range holds no space at all: in
		// "<a>'t'" the title begins right after '>', so the check fails.
		if (titleStart == destinationEnd + 1 && BlockClassifier.IndexOfSpace(text, start, end) < 0)
		{
			return false;
		}

		if (titleStart == -1)
		{
			return true;
		}

		if (!IsValidTitle(text, titleStart, end))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Tests the text strictly between the two nodes, from just after start's end to just before
	/// end's start, first as a data URI and then as destination plus title.
	/// </summary>
	internal static bool ContainsTypeName(ElementNode start, ElementNode end)
	{
		return IsDataUri(start.GetText().Substring(start.GetEnd() + 1, end.GetStart() - 1 - start.GetEnd())) || IsValidTypeName(start.GetText(), start.GetEnd() + 1, end.GetStart() - 1);
	}

	private static bool IsValidDestination(string text, int start, int end)
	{
		if (IsAngleBracketed(text, start, end))
		{
			if (BlockClassifier.ContainsAnyUnescaped(text, start + 1, end - 1, new char[2] { '<', '>' }))
			{
				return false;
			}

			return text.IndexOf('\uE00B', start, end - start) == -1;
		}

		if (text.Length == 0)
		{
			return false;
		}

		if (text[start] == '<')
		{
			return false;
		}

		for (int i = start; i < end; i++)
		{
			char c = text[i];
			if (BlockClassifier.IsControlChar(c))
			{
				return false;
			}

			if (c == ' ')
			{
				return false;
			}

			if (c == '\uE00B')
			{
				return false;
			}

			if (c == '\uE00D' || c == '\uE00A')
			{
				return false;
			}
		}

		return BlockClassifier.HasBalancedPairs(text, start, end, '(', ')');
	}

	/// <summary>
	/// A title is valid when empty after trailing spaces are dropped; otherwise it must be wrapped
	/// in matching quotes, or in '(' and ')', and hold no unescaped delimiter inside.
	/// </summary>
	private static bool IsValidTitle(string text, int start, int end)
	{
		// Drops trailing spaces so the closing delimiter is the last character checked; for "'x'
		// " end moves back to the second quote.
		while (end >= 0 && BlockClassifier.IsSpace(text[end]))
		{
			end--;
		}

		int length = end - start + 1;
		if (length < 1)
		{
			return true;
		}

		// A lone delimiter such as "'" is two short of a pair and fails.
		if (length < 2)
		{
			return false;
		}

		char open = text[start];
		if (!IsOpeningQuote(open))
		{
			return false;
		}

		// A backslash before the closing delimiter escapes it, so "'x\'" has no real close and
		// fails.
		if (text[end - 1] == '\\')
		{
			return false;
		}

		char close = text[end];
		if (!IsClosingQuote(close))
		{
			return false;
		}

		// Parentheses pair as '(' with ')'; quotes must close with the same quote, so "'x\""
		// fails.
		char expected = ((open == '(') ? ')' : open);
		if (close != expected)
		{
			return false;
		}

		if (BlockClassifier.ContainsAnyUnescaped(text, start + 1, end - 1, new char[2] { open, close }))
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Needs at least two characters, with '&lt;' first and '&gt;' last; a '&gt;' preceded by a
	/// backslash is escaped and does not count.
	/// </summary>
	private static bool IsAngleBracketed(string text, int start, int end)
	{
		if (end - start + 1 < 2)
		{
			return false;
		}

		if (text[end - 1] == '\\')
		{
			return false;
		}

		return text[start] == '<' && text[end] == '>';
	}

	private static bool IsOpeningQuote(char c)
	{
		switch (c)
		{
		case '"':
		case '\'':
			return true;
		}

		return c == '(';
	}

	private static bool IsClosingQuote(char c)
	{
		switch (c)
		{
		case '"':
		case '\'':
			return true;
		}

		return c == ')';
	}

	/// <summary>
	/// Counts only as a data URI when it parses, decodes to non-empty UTF-8 data and ByteTransform
	/// recognises that data's format.
	/// </summary>
	private static bool IsDataUri(string text)
	{
		DataUri uri = DataUri.Parse(text);
		if (uri != null)
		{
			byte[] data = uri.GetUtf8Data();
			if (data.Length != 0)
			{
				return ByteTransform.IsKnownFormat(data);
			}
		}

		return false;
	}

	/// <summary>
	/// Extracts the destination from the raw name: data URIs are returned whole after a fixed
	/// replacement, the angle form returns the text inside the brackets, and otherwise the first
	/// run of non-space characters is returned.
	/// </summary>
	private string GetDestination()
	{
		string text = base.Name;
		int start;
		int end;
		int last = text.Length - 1;
		if (IsDataUri(text))
		{
			return text.Replace(StringTable.GetString(1247643985), StringTable.GetString(1247793146));
		}

		int open = BlockClassifier.IndexOfUnescaped(text, '<', 0, last);
		int close = ((open != -1) ? BlockClassifier.IndexOfUnescaped(text, '>', open, last) : (-1));
		int first = BlockClassifier.IndexOfNonSpace(text, 0, last);
		if (open > -1 && close > -1 && open <= first)
		{
			text = text.Substring(open + 1, close - open - 1);
			return text;
		}

		start = first;
		if (start == -1)
		{
			return string.Empty;
		}

		// IndexOfSpace gives the first space after the destination; subtracting one makes end
		// inclusive, and -1 (no space) falls back to the last index.
		end = BlockClassifier.IndexOfSpace(text, start, last) - 1;
		if (end < 0)
		{
			end = last;
		}

		// Strips brackets that remain on a bare token such as "<a>" that the earlier angle check
		// skipped.
		if (IsAngleBracketed(text, start, end))
		{
			start++;
			end--;
		}

		return text.Substring(start, end - start + 1);
	}

	internal override BlockKind2 Kind
	{
		get
		{
			return BlockKind2.LinkDestination;
		}
	}

	internal override BlockPriority Category
	{
		get
		{
			return BlockPriority.High;
		}
	}

	/// <summary>
	/// Reports an empty name whenever a LinkReference child exists; GetDestination and
	/// GetNamespaceName read base.Name and are unaffected by this.
	/// </summary>
	internal override string Name
	{
		get
		{
			if (FindChild(BlockKind2.LinkReference) == null)
			{
				return base.Name;
			}

			return string.Empty;
		}
	}

	internal string GetDisplayName()
	{
		HyperlinkKey key = new HyperlinkKey(BlockClassifier.RemoveEscapes(GetDestination()));
		return key.ToDisplayString(true);
	}

	/// <summary>
	/// Returns the title text without its delimiters, or empty for data URIs, empty destinations or
	/// when no title follows.
	/// </summary>
	internal string GetNamespaceName()
	{
		string text = base.Name;
		if (IsDataUri(text))
		{
			return string.Empty;
		}

		int end;
		string destination = GetDestination();
		if (destination.Length == 0)
		{
			return string.Empty;
		}

		int titleStart;
		int index = text.IndexOf(destination, StringComparison.Ordinal);
		if (index < 0)
		{
			return string.Empty;
		}

		// Cuts from the destination's last character, so index 0 is non-space and the first space
		// found afterwards marks where the destination token ends.
		text = text.Substring(index + destination.Length - 1);
		end = text.Length - 1;
		int first = BlockClassifier.IndexOfNonSpace(text, 0, end);
		if (first == -1)
		{
			return string.Empty;
		}

		int destinationEnd = BlockClassifier.IndexOfSpace(text, first, end) - 1;
		if (destinationEnd < 0)
		{
			return string.Empty;
		}

		titleStart = BlockClassifier.IndexOfNonSpace(text, destinationEnd + 1, end);
		if (titleStart == -1)
		{
			return string.Empty;
		}

		while (BlockClassifier.IsSpace(text[end]))
		{
			end--;
		}

		// Drops the first and last characters, which IsValidTitle requires to be the delimiters,
		// then unescapes and trims the inner text.
		return BlockClassifier.UnescapeTitle(text.Substring(titleStart + 1, end - titleStart - 1).Replace('\uE00B', '\v')).Trim();
	}
}

/// <summary>
/// Value node with type code 9 that holds an Array.
/// </summary>
internal sealed class ArrayValueNode : ValueNode
{
	private Array elements;

	public ArrayValueNode()
		: base(9)
	{
	}

	public Array GetElements()
	{
		return elements;
	}

	public void SetElements(Array value)
	{
		elements = value;
	}

	public override object GetValue()
	{
		return GetElements();
	}

	public override void SetValue(object value)
	{
		SetElements((Array)value);
	}

	/// <summary>
	/// The copy refers to the same Array instance and receives this node's attributes.
	/// </summary>
	public override ValueNode Clone()
	{
		ArrayValueNode copy = new ArrayValueNode();
		copy.SetElements(elements);
		copy.SetAttributes(GetAttributes());
		return copy;
	}

	/// <summary>
	/// Takes the other node's attributes first, then its array when it is type 7 or 9; any other
	/// type throws after the attributes have already been replaced.
	/// </summary>
	public override ValueNode Combine(ValueNode other)
	{
		SetAttributes(other.GetAttributes());
		int valueType = other.GetValueType();
		if (valueType == 7)
		{
			SetElements((Array)((UInt16Value)other).GetArray());
		}
		else
		{
			if (valueType != 9)
			{
				throw new ArgumentOutOfRangeException();
			}

			SetElements(((ArrayValueNode)other).GetElements());
		}

		return this;
	}
}

/// <summary>
/// Holds generated key material and a parameter binding, and opens cipher streams over
/// caller-supplied or in-memory streams.
/// </summary>
internal sealed class EncryptionTransform : IHandleProvider, IObjectStream
{
	private readonly KeyMaterial6 keyMaterial;

	private Binding binding;

	public EncryptionTransform(ItemKey2 key, int size, RandomSource random)
	{
		random = ObjectFactory.EnsureDefault(random);
		BitmapBuilder builder = CipherFactory.CreateCipher(key, random);
		keyMaterial = builder.ToStream();
		// Key size is passed in bits: material 16 bytes long gives 128.
		binding = KeyParameterFactory.CreateBinding(key, keyMaterial.GetLength() * 8, random);
	}

	public object GetValue()
	{
		return binding;
	}

	public int GetValueAt(int index)
	{
		throw new NotSupportedException();
	}

	public IStreamSource ReadFrom(Stream stream)
	{
		// Block transforms are wrapped in ByteTransformAdapter so ReaderAdapter always receives an
		// IBlockCodec.
		object cipher = CipherProvider.Create(true, (ICipherParameters2)keyMaterial, binding);
		if (cipher is IBlockTransform)
		{
			cipher = new ByteTransformAdapter((IBlockTransform)cipher);
		}

		// A null target stream is replaced by a new MemoryStream.
		if (stream == null)
		{
			stream = new MemoryStream();
		}

		return new ReaderAdapter((IBlockCodec)cipher, stream);
	}

	public ICipherParameters2 Handle
	{
		get
		{
			return keyMaterial;
		}
	}
}

internal sealed class AncestorChainBuilder : LayoutBase2
{
	public AncestorChainBuilder(FontMetrics2 metrics, bool flag)
		: base(metrics, flag)
	{
	}

	/// <summary>
	/// Returns the item's ancestors ordered root first, excluding the item; for C with parent B and
	/// grandparent A the list is [A, B], and an item with no parent gives an empty list.
	/// </summary>
	public override List<ChildItem> GetAncestors(ChildItem item)
	{
		List<ChildItem> list = new List<ChildItem>();
		ChildItem current = item;
		while (true)
		{
			ChildItem parent = GetParent(current);
			if (parent == null)
			{
				break;
			}

			list.Add(parent);
			current = parent;
		}

		list.Reverse();
		return list;
	}
}

/// <summary>
/// Writes the package description document for the given content and resource parts.
/// </summary>
internal sealed class DocumentPropertiesWriter : DocumentWriterBase
{
	private readonly IEnumerable<PackagePart> contentParts;

	private readonly IEnumerable<PackagePart> resourceParts;

	private readonly NonAsciiFileRenamer fileRenamer;

	private readonly bool writeGuide;

	private readonly string identifier;

	private StringKeyedDictionary<string> uniqueNames;

	internal DocumentPropertiesWriter(string fileName, SaveContext2 context, IEnumerable<PackagePart> contentParts, IEnumerable<PackagePart> resourceParts, NonAsciiFileRenamer fileRenamer, bool writeGuide, string identifier)
		: base(DocumentWriterBase.CreateWriterSettings(), fileName, context)
	{
		this.contentParts = contentParts;
		this.resourceParts = resourceParts;
		this.fileRenamer = fileRenamer;
		this.writeGuide = writeGuide;
		this.identifier = identifier;
	}

	/// <summary>
	/// Order matters: BuildUniqueNames runs after the metadata but before the manifest and spine,
	/// since GetUniqueName returns the raw name while the table is null.
	/// </summary>
	internal void WriteParts()
	{
		WriteStartDocument();
		WriteStartElement(StringTable.GetString(1247107179));
		WriteAttribute(StringTable.GetString(1247149411), StringTable.GetString(1247621638));
		WriteAttribute(StringTable.GetString(1247208421), StringTable.GetString(1247619894));
		WriteAttribute(StringTable.GetString(1247619884), StringTable.GetString(1247619860));
		WriteMetadata();
		BuildUniqueNames();
		WriteManifest();
		WriteSpine();
		WriteGuide();
		FinishDocument();
	}

	private void WriteMetadata()
	{
		WriteStartElement(StringTable.GetString(1247621568));
		WriteAttribute(StringTable.GetString(1247619842), StringTable.GetString(1247621638));
		WriteAttribute(StringTable.GetString(1247107723), StringTable.GetString(1247107716));
		WriteElementIfNotEmpty(StringTable.GetString(1247107497), DocumentWriterBase.NormalizeTitle(GetDocument().BuiltInDocumentProperties.Title));
		WriteAuthors();
		WriteElementIfNotEmpty(StringTable.GetString(1247619826), GetDocument().BuiltInDocumentProperties.Company);
		WritePrefixedElement(StringTable.GetString(1247619815), StringTable.GetString(1247619793), StringTable.GetString(1247619777), FormatDate(GetDocument().BuiltInDocumentProperties.CreatedTime));
		WritePrefixedElement(StringTable.GetString(1247619815), StringTable.GetString(1247619793), StringTable.GetString(1247619762), FormatDate(GetDocument().BuiltInDocumentProperties.LastSavedTime));
		// The modification date uses the current time converted to UTC and is written only when
		// the save options enable it.
		if (GetSaveOptions().IsModifiedDateEnabled())
		{
			WritePrefixedElement(StringTable.GetString(1247619815), StringTable.GetString(1247619793), StringTable.GetString(1247619751), FormatDate(DateTimeHelper.GetNow().ToUniversalTime()));
		}

		WriteElementIfNotEmpty(StringTable.GetString(1247107482), GetDocument().BuiltInDocumentProperties.Subject);
		WriteElementIfNotEmpty(StringTable.GetString(1247107438), GetDocument().BuiltInDocumentProperties.Comments);
		WritePrefixedElement(StringTable.GetString(1247619733), StringTable.GetString(1247139446), StringTable.GetString(1247619860), identifier);
		WriteElementIfNotEmpty(StringTable.GetString(1247107284), GetUniqueIdentifier());
		// When generator export is on, the same generator string goes out twice, as a prefixed
		// element and as a plain element value.
		if (GetSaveOptions().ExportGeneratorName)
		{
			WritePrefixedElement(StringTable.GetString(1247619705), StringTable.GetString(1247619692), StringTable.GetString(1247619677), StringTable.GetString(1247641068));
			WriteElementValue(StringTable.GetString(1247103911), StringTable.GetString(1247641068));
		}

		WriteFullEndElement();
	}

	private void WriteManifest()
	{
		WriteStartElement(StringTable.GetString(1247621595));
		// The navigation entry is always the first manifest item, before content and resource
		// parts.
		WriteItem(StringTable.GetString(1247622303), DocumentWriterBase.GetNavigationFileName(true), StringTable.GetString(1247619659));
		WriteManifestItems();
		WriteFullEndElement();
	}

	/// <summary>
	/// The spine attribute names the navigation entry, and one item reference follows per content
	/// part in enumeration order; resources are not listed.
	/// </summary>
	private void WriteSpine()
	{
		WriteStartElement(StringTable.GetString(1247621588));
		WriteAttribute(StringTable.GetString(1247619636), GetUniqueName(StringTable.GetString(1247622303)));
		foreach (PackagePart part in contentParts)
		{
			WriteItemRef(part.GetFileName());
		}

		WriteFullEndElement();
	}

	private void WriteGuide()
	{
		if (writeGuide)
		{
			WriteStartElement(StringTable.GetString(1247619618));
			WriteChildElements(StringTable.GetString(1247641841), new object[6]
			{
				StringTable.GetString(1247103682),
				StringTable.GetString(1247622438),
				StringTable.GetString(1247136171),
				StringTable.GetString(1247619614),
				StringTable.GetString(1247037779),
				StringTable.GetString(1247622548)
			});
			WriteFullEndElement();
		}
	}

	private void WriteManifestItems()
	{
		foreach (PackagePart part in contentParts)
		{
			WriteItem(part);
		}

		foreach (PackagePart part in resourceParts)
		{
			WriteItem(part);
		}
	}

	private void WriteItem(string name, string href, string mediaType)
	{
		WriteStartElement(StringTable.GetString(1247183669));
		WriteAttribute(StringTable.GetString(1247139446), GetUniqueName(name));
		WriteAttribute(StringTable.GetString(1247103682), href);
		WriteAttribute(StringTable.GetString(1247621553), mediaType);
		EndElement();
	}

	private void WriteItemRef(string name)
	{
		WriteStartElement(StringTable.GetString(1247621433));
		WriteAttribute(StringTable.GetString(1247621419), GetUniqueName(name));
		EndElement();
	}

	/// <summary>
	/// The item id is the part's unique name, while the href goes through fileRenamer.
	/// </summary>
	private void WriteItem(PackagePart part)
	{
		string text = part.GetFileName();
		WriteItem(text, fileRenamer.Rename(part.GetFileName()), part.GetContentType());
	}

	private static string FormatDate(DateTime date)
	{
		return date.ToString(StringTable.GetString(1247032187));
	}

	/// <summary>
	/// Collects the navigation name and every part file name, then MakeUniqueNames maps each one to
	/// a distinct id.
	/// </summary>
	private void BuildUniqueNames()
	{
		NameSource<string> names = new StringSet();
		names.Add(StringTable.GetString(1247622303));
		foreach (PackagePart part in contentParts)
		{
			names.Add(part.GetFileName());
		}

		foreach (PackagePart part in resourceParts)
		{
			names.Add(part.GetFileName());
		}

		uniqueNames = XmlDocumentWriter.MakeUniqueNames(names);
	}

	private string GetUniqueName(string name)
	{
		if (uniqueNames != null)
		{
			string text = uniqueNames[name];
			if (text != null)
			{
				name = text;
			}
		}

		return name;
	}

	/// <summary>
	/// One element is written per ';'-separated author, each trimmed; an empty Author string still
	/// yields one element with empty text.
	/// </summary>
	private void WriteAuthors()
	{
		string[] array = GetDocument().BuiltInDocumentProperties.Author.Split(new char[1] { ';' });
		foreach (string text in array)
		{
			WritePrefixedElement(StringTable.GetString(1247107465), StringTable.GetString(1247619692), StringTable.GetString(1247619594), text.Trim());
		}
	}
}

/// <summary>
/// Shortens a record stream to its header, the first records up to maxRecordCount and the record
/// current when parsing ends, then patches the header.
/// </summary>
internal sealed class CompactedStreamWriter : IAvailability, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Stream stream;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly IRecordStream reader;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly RecordParser parser;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int maxRecordCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MemoryStream output;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly BinaryWriter writer;

	private CompactedStreamWriter(PageImageInfo image, int maxRecordCount)
	{
		stream = image.GetStream();
		parser = new RecordParser(image, this);
		reader = parser.GetContext();
		this.maxRecordCount = maxRecordCount;
		output = new MemoryStream();
		writer = new BinaryWriter(output);
	}

	public void Dispose()
	{
		if (output != null)
		{
			output.Dispose();
			output = null;
		}
	}

	/// <summary>
	/// The steps must run in order: copy the header, let the parser call IsAvailable per record,
	/// copy the final record, then rewrite header fields in the output.
	/// </summary>
	public static byte[] Process(PageImageInfo image, int maxRecordCount)
	{
		CompactedStreamWriter compactedWriter = new CompactedStreamWriter(image, maxRecordCount);
		try
		{
			compactedWriter.CopyHeader();
			compactedWriter.parser.Parse();
			compactedWriter.CopyLastRecord();
			compactedWriter.UpdateHeader();
			return compactedWriter.output.ToArray();
		}
		finally
		{
			((IDisposable)compactedWriter).Dispose();
		}
	}

	private void CopyHeader()
	{
		// The header size is the 32-bit value at offset 4; the stream is rewound so the whole
		// header, size field included, is copied.
		stream.Position = 4L;
		int headerSize = reader.ReadInt32();
		stream.Position = 0L;
		byte[] header = reader.ReadBytes(headerSize);
		writer.Write(header);
	}

	private void CopyLastRecord()
	{
		CopyCurrentRecord();
	}

	/// <summary>
	/// The output length is written as a uint at offset 48, followed by maxRecordCount + 2 as an
	/// int at offset 52.
	/// </summary>
	private void UpdateHeader()
	{
		uint length = (uint)output.Position;
		output.Position = 48L;
		writer.Write(length);
		writer.Write(maxRecordCount + 2);
	}

	/// <summary>
	/// Called by the parser per record: records at indexes above maxRecordCount are skipped unless
	/// they are EndOfFile, and all others are copied; it always returns true.
	/// </summary>
	bool IAvailability.IsAvailable()
	{
		if (parser.GetLayout().GetRecordIndex() > maxRecordCount && parser.GetLayout().GetRecordType() != CommandCode.EndOfFile)
		{
			return true;
		}

		CopyCurrentRecord();
		return true;
	}

	/// <summary>
	/// Seeks to the record offset from the parser layout and copies exactly the record size bytes.
	/// </summary>
	private void CopyCurrentRecord()
	{
		stream.Position = parser.GetLayout().GetRecordOffset();
		byte[] record = parser.GetContext().ReadBytes((int)parser.GetLayout().GetRecordSize());
		output.Write(record, 0, record.Length);
	}
}

internal sealed class LessOrEqualComparer : ComparerBase2
{
	public LessOrEqualComparer()
	{
	}

	protected override FieldValueBase CreateComparison(NumericFormat left, NumericFormat right)
	{
		// Yields a boolean result true when the left number is less than or equal to the right.
		return new BoolResult(left.GetNumber() <= right.GetNumber());
	}

	internal override int Rank
	{
		get
		{
			return 6;
		}
	}
}

internal sealed class OptionalFlagWriter : WriterBase2
{
	internal OptionalFlagWriter(IFrameBounds bounds, ContentWriterSet writers)
		: base(bounds, writers)
	{
	}

	/// <summary>
	/// Field-writer sizing applies only when the flag is set and the content is visible; invisible
	/// content is hidden and sized with the table writer, and the box is set in every case.
	/// </summary>
	public override void WriteTo(FrameSet frameSet)
	{
		SetFrameSet(frameSet);
		if (IsFlagSet() && IsVisible())
		{
			GetBounds().SetSize(GetWriters().GetFieldWriter(), this);
		}

		if (!IsVisible())
		{
			GetBounds().SetVisible(false);
			GetBounds().SetSize(GetWriters().GetTableWriter(), null);
		}

		GetBounds().SetBox(frameSet);
	}
}

/// <summary>
/// Feeds one block row at a time to the frame output as groups of up to ten units, and can stop and
/// resume inside a row.
/// </summary>
internal sealed class WindowedBlockEnumerator : IBlockWriter
{
	private FrameSource frameSource;

	private int rowIndex;

	private int columnIndex;

	private int lineIndex;

	private int lineCount;

	private ChunkBuffer<ShortTable>[] buffers;

	/// <summary>
	/// Row j holds the ten shared padding tables from position j onward, so a group's padding slot
	/// at index u starts at shared table u.
	/// </summary>
	private ShortTable[][] paddingRows = new ShortTable[10][];

	public WindowedBlockEnumerator(FrameSource frameSource, ChunkBuffer<ShortTable>[] buffers)
	{
		this.frameSource = frameSource;
		this.buffers = buffers;
		ShortTable[] array = new ShortTable[10];
		for (int i = 0; i < 10; i++)
		{
			array[i] = new ShortTable();
		}

		for (int j = 0; j < 10; j++)
		{
			paddingRows[j] = new ShortTable[10 - j];
			for (int k = j; k < 10; k++)
			{
				paddingRows[j][k - j] = array[k];
			}
		}
	}

	/// <summary>
	/// Any flag other than Normal is reported as an error before the row counter restarts at zero.
	/// </summary>
	public void WriteBlock(ResetFlag flag)
	{
		if (flag != ResetFlag.Normal)
		{
			frameSource.ReportError(ErrorCode.UnexpectedMarker);
		}

		rowIndex = 0;
		ResetPosition();
	}

	/// <summary>
	/// Returns false when the output refuses a group, saving line and column so the next call
	/// restarts at that group; rowIndex advances only after the whole block row is written.
	/// </summary>
	public bool TryWriteBlock(byte[][][] blocks)
	{
		ShortTable[][][] componentRows = new ShortTable[4][][];
		for (int i = 0; i < frameSource.ComponentCount; i++)
		{
			FrameBlock component = frameSource.GetComponents()[frameSource.ComponentIds[i]];
			componentRows[i] = buffers[component.GetBufferIndex()].GetRange(rowIndex * component.GetRowsPerBlock(), component.GetRowsPerBlock());
		}

		int lastColumn = frameSource.ColumnCount - 1;
		int lastRow = frameSource.RowCount - 1;
		ShortTable[][] units = new ShortTable[10][];
		for (int line = lineIndex; line < lineCount; line++)
		{
			for (int column = columnIndex; column < frameSource.ColumnCount; column++)
			{
				int unit = 0;
				for (int c = 0; c < frameSource.ComponentCount; c++)
				{
					FrameBlock component = frameSource.GetComponents()[frameSource.ComponentIds[c]];
					int offset = column * component.HorizontalSampling;
					int width = ((column < lastColumn) ? component.HorizontalSampling : component.LastColumnWidth);
					for (int row = 0; row < component.VerticalSampling; row++)
					{
						int x = 0;
						// Real data is used for full block rows, or in the last block row only for
						// lines within the component's LastRowHeight.
						if (rowIndex < lastRow || row + line < component.LastRowHeight)
						{
							for (; x < width; x++)
							{
								int sourceLength = componentRows[c][row + line].Length;
								int start = offset + x;
								// Each unit is the row's tail from its column offset, so a unit
								// starting at index 8 of a row of 32 has length 24.
								units[unit] = new ShortTable[sourceLength - start];
								for (int k = start; k < sourceLength; k++)
								{
									units[unit][k - start] = componentRows[c][row + line][k];
								}

								unit++;
							}
						}

						// Missing columns and rows are filled with shared padding whose first
						// value copies the previous unit's first value.
						for (; x < component.HorizontalSampling; x++)
						{
							units[unit] = paddingRows[unit];
							units[unit][0][0] = units[unit - 1][0][0];
							unit++;
						}
					}
				}

				if (!frameSource.Output.WriteRow(units))
				{
					lineIndex = line;
					columnIndex = column;
					return false;
				}
			}

			columnIndex = 0;
		}

		rowIndex++;
		ResetPosition();
		return true;
	}

	/// <summary>
	/// With several components each call covers one line per block row; a single component covers
	/// its rows per block, or LastRowHeight in the final block row.
	/// </summary>
	private void ResetPosition()
	{
		if (frameSource.ComponentCount > 1)
		{
			lineCount = 1;
		}
		else if (rowIndex < frameSource.RowCount - 1)
		{
			lineCount = frameSource.GetComponents()[frameSource.ComponentIds[0]].GetRowsPerBlock();
		}
		else
		{
			lineCount = frameSource.GetComponents()[frameSource.ComponentIds[0]].LastRowHeight;
		}

		columnIndex = 0;
		lineIndex = 0;
	}
}

/// <summary>
/// Encodes a stream as quoted-printable or base64 text into the wrapped StreamWriter.
/// </summary>
internal sealed class QuotedPrintableEncoder
{
	private readonly StreamWriter writer;

	private readonly byte[] buffer;

	private readonly char[] line;

	private int lineLength;

	internal QuotedPrintableEncoder(StreamWriter writer)
	{
		this.writer = writer;
		// The buffer is 4096 bytes plus 56, the largest base64 remainder, so reading 4096 bytes
		// after a leftover always fits.
		buffer = new byte[4152];
		// 78 covers the worst line: an escape ending at 76 characters followed by CR and LF.
		line = new char[78];
	}

	/// <summary>
	/// Handles each byte with one byte of lookahead, because whether a space or tab is escaped and
	/// where soft breaks fall depend on the next byte.
	/// </summary>
	internal void EncodeQuotedPrintable(Stream stream)
	{
		byte current = 0;
		int remaining;
		int count = stream.Read(buffer, 0, 4096);
		if (count != 0)
		{
			lineLength = 0;
			bool more = true;
			int index = 1;
			current = buffer[0];
			do
			{
				for (; index < count; index++)
				{
					byte next = buffer[index];
					remaining = 76 - lineLength;
					// Printable bytes 33 to 126 except '=' are copied; a soft break is inserted
					// when one column is left, unless CR follows.
					if (current > 32 && current != 61 && current < 127)
					{
						if (remaining <= 1 && next != 13)
						{
							AppendSoftLineBreak();
						}

						AppendByte(current);
					}
					else if (current == 13)
					{
						AppendByte(current);
					}
					else if (current == 10)
					{
						AppendByte(current);
						Flush();
					}
					else if (current == 32 || current == 9)
					{
						// A space or tab right before CR would end the line, so it is escaped,
						// after a soft break when fewer than three columns remain.
						if (next == 13)
						{
							if (remaining < 3)
							{
								AppendSoftLineBreak();
							}

							AppendEscaped(current);
						}
						else
						{
							switch (remaining)
							{
							case 1:
								AppendSoftLineBreak();
								AppendByte(current);
								break;
							case 2:
								AppendByte(current);
								AppendSoftLineBreak();
								break;
							default:
								AppendByte(current);
								break;
							}
						}
					}
					else
					{
						// Other bytes become =XX; with exactly three columns left the escape fits
						// only if CR follows.
						if (remaining < 3 || (remaining == 3 && next != 13))
						{
							AppendSoftLineBreak();
						}

						AppendEscaped(current);
					}

					current = next;
				}

				if (!more)
				{
					break;
				}

				index = 0;
				count = stream.Read(buffer, 0, 4096);
				// At end of input a single CR is used as lookahead for the last real byte; that CR
				// is never written, and an empty stream produces no output.
				if (count == 0)
				{
					more = false;
					count = 1;
					buffer[0] = 13;
				}
			}
			while (true);
			if (lineLength != 0)
			{
				FlushLine();
			}
		}
	}

	private void AppendByte(byte value)
	{
		line[lineLength++] = (char)value;
	}

	private void AppendEscaped(byte value)
	{
		line[lineLength++] = '=';
		char[] array = StringHelper.ByteToHexChars(value);
		line[lineLength++] = array[0];
		line[lineLength++] = array[1];
	}

	private void Flush()
	{
		writer.Write(line, 0, lineLength);
		lineLength = 0;
	}

	private void FlushLine()
	{
		writer.WriteLine(line, 0, lineLength);
		lineLength = 0;
	}

	private void AppendSoftLineBreak()
	{
		line[lineLength++] = '=';
		FlushLine();
	}

	/// <summary>
	/// Encodes in 57-byte slices, each making a 76-character line; a 4096-byte read gives 71 lines
	/// and leaves 49 bytes for the next pass.
	/// </summary>
	internal void EncodeBase64(Stream stream)
	{
		int pending = 0;
		while (true)
		{
			int read = stream.Read(buffer, pending, 4096);
			if (read == 0)
			{
				break;
			}

			int total = pending + read;
			int lineCount = total / 57;
			if (lineCount != 0)
			{
				int offset = 0;
				for (int i = lineCount; --i >= 0; offset += 57)
				{
					writer.WriteLine(Convert.ToBase64String(buffer, offset, 57));
				}

				pending = total - offset;
				// Moves the remainder to the front so the next read appends after it.
				Array.Copy(buffer, offset, buffer, 0, pending);
			}
			else
			{
				pending = total;
			}
		}

		if (pending > 0)
		{
			writer.WriteLine(Convert.ToBase64String(buffer, 0, pending));
		}
	}
}

internal sealed class UnicodeEncodingDetector : EncodingProbeBase
{
	public UnicodeEncodingDetector()
	{
	}

	public override string Charset()
	{
		return StringTable.GetString(1247039207);
	}

	/// <summary>
	/// Scores up to the first 30 bytes as 15 two-byte code units, starting at 10; UpdateScore
	/// adjusts it and the scan stops once it reaches 0 or 100.
	/// </summary>
	public override DetectionResult2 DetectEncoding(CodeInput input)
	{
		byte[] bytes = input.GetBytes();
		int score = 10;
		int length = Math.Min(bytes.Length, 30);
		for (int i = 0; i < length - 1; i += 2)
		{
			int codeUnit = EncodingProbeBase.ToCodeUnit(bytes[i], bytes[i + 1]);
			// Code unit 65279 in the first pair settles the score at 100 immediately.
			if (i == 0 && codeUnit == 65279)
			{
				score = 100;
				break;
			}

			score = EncodingProbeBase.UpdateScore(codeUnit, score);
			switch (score)
			{
			case 100:
			case 0:
				break;
			default:
				continue;
			}

			break;
		}

		// Fewer than 4 bytes is treated as no evidence unless the first pair already gave 100; a
		// 3-byte input checks one pair and then returns null.
		if (length < 4 && score < 100)
		{
			score = 0;
		}

		if (score > 0)
		{
			return new DetectionResult2(this, score);
		}

		return null;
	}
}
