/*
 * Gathers several internal helpers for a document model. There is a footnote comparer, a handler
 * for list-table control words, and a binary form-field record reader and writer. There is also an
 * entry container that writes its children as a keyword-prefixed array, a visitor that forwards
 * every call, and small value holders. The list handler builds one list definition per List
 * element, records style links as properties arrive, and resolves them only when the enclosing
 * ListTable finishes. The form-field code reads and writes one bit-packed record whose layout
 * ParseData and WriteData must keep in step, and ReadFormField and WriteFormField wrap that record
 * in a header holding its total length.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Notes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;


internal sealed class FootnoteComparer : NodeComparer
{

	internal FootnoteComparer(ComparerOptions options) : 
			base(options)
	{
	}


	/// <summary>
	/// Both nodes are cast to Footnote, so only footnotes may reach here. When type, auto flag and
	/// reference mark all match, children are merged unless the options say to ignore footnotes;
	/// any mismatch instead passes both nodes to FieldContentMerger.InsertAfterClone.
	/// </summary>
	protected override void CompareFootnoteNodes(Node actual, Node expected)
	{
		Footnote f = (Footnote)actual;
		Footnote fExpected = (Footnote)expected;
		DebugTrace.WriteLog(string.Format(StringTable2.Lookup(-2076782896), f, fExpected));
		if (HaveSameProperties(f, fExpected))
		{
			if (!GetOptions().IgnoreFootnotes)
			{
				NodeMerger.MergeChildren(f, fExpected, this.GetComparerOptions());
			}
		}
		else
		{
			FieldContentMerger.InsertAfterClone(f, fExpected, this.GetComparerOptions());
		}
	}


	/// <summary>
	/// All three checks are symmetric, so the order of the arguments does not affect the result.
	/// </summary>
	private static bool HaveSameProperties(Footnote expected, Footnote actual)
	{
		return expected.FootnoteType == actual.FootnoteType &&
			expected.IsAuto == actual.IsAuto &&
			expected.ReferenceMark == actual.ReferenceMark;
	}

}


/// <summary>
/// Selector built from a looked-up name, a true flag, the ListStyle value kind and the combination
/// of three flag checkers.
/// </summary>
internal sealed class StandardListTemplate : FilteredSelector
{

	internal StandardListTemplate() : 
			base(StringTable2.Lookup(-2076718708),
					true,
					ValueKind3.ListStyle, 
					ArrayHelper3.Combine(new IFlagChecker[] { ArrayHelper3.FirstChecker, ArrayHelper3.FourthChecker, ArrayHelper3.FifthChecker }))
	{
	}

}


internal sealed class NamedNode : ResourceKey2
{

	public NamedNode(string text) : 
			base(text)
	{
	}
}


internal abstract class EntryContainer : BlockWriter
{
	/// <summary>
	/// Kept in insertion order; both output paths walk it in that order.
	/// </summary>
	private readonly List<EntryNode> entries = new List<EntryNode>();

	protected EntryContainer(ElementContext context) : base(context)
	{
	}

	protected override void WriteExtra(IClipboardLoader output)
	{
		foreach (EntryNode entry in entries)
		{
			entry.AcceptVisitor(output);
		}
	}


	/// <summary>
	/// The tab entry gets this container as owner but is stored wrapped, so the list holds a
	/// WrapperNode rather than the TabEntry itself.
	/// </summary>
	public void AddTabEntry(TabEntry expectedChild)
	{
		expectedChild.SetOwner(this);
		WrapperNode wrapper = new WrapperNode(expectedChild);
		wrapper.SetParent(this);
		entries.Add(wrapper);
	}


	public void AddNumberedEntry(int number, string text)
	{
		NumberedEntry numberedEntry = new NumberedEntry(number, text);
		numberedEntry.SetParent(this);
		entries.Add(numberedEntry);
	}


	public void AddNamedEntry(string name, string value)
	{
		NamedEntry namedEntry = new NamedEntry(name, value);
		namedEntry.SetParent(this);
		entries.Add(namedEntry);
	}

	/// <summary>
	/// With no entries nothing is written, not even the keyword. Otherwise entries go between
	/// BeginArray and EndArray with a space between neighbours only, e.g. three entries give entry,
	/// space, entry, space, entry.
	/// </summary>
	protected void WriteEntries(IBinaryWriter writer)
	{
		if (entries.Count == 0)
			return;
		writer.WriteKeyword(StringTable2.Lookup(-2076953619));
		writer.BeginArray();
		for (int i = 0; i < entries.Count; i++)
		{
			entries[i].AcceptWriter(writer);
			if (i < entries.Count - 1)
				writer.WriteSpace();
		}
		writer.EndArray();
	}

	/// <summary>
	/// Returns the live list, not a copy, so changes made by the caller show up in later writes.
	/// </summary>
	protected IList<EntryNode> GetEntries()
	{
		return entries;
	}
}

/// <summary>
/// The constructor takes key, length, offset in that order; key is fixed once built, while offset
/// and length can be changed later.
/// </summary>
internal class SegmentInfo
{
	private readonly int key;
	private int offset;
	private int length;

	internal SegmentInfo(int key, int length, int offset)
	{
		this.key = key;
		this.SetLength(length);
		this.SetOffset(offset);
	}


	internal int GetKey()
	{
		return key;
	}

	internal int GetOffset()
	{
		return offset;
	}


	internal void SetOffset(int value)
	{
		offset = value;
	}

	internal int GetLength()
	{
		return length;
	}

	internal void SetLength(int value)
	{
		length = value;
	}
}

internal readonly struct FlaggedPayload
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal readonly BufferView<byte> payload;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal readonly PayloadFlags flagBits;

	/// <summary>
	/// encryptHeaders sets the First flag and encryptFooterShape the Second flag, so IsFirstFlagSet
	/// reports the headers argument; both false leave None.
	/// </summary>
	public FlaggedPayload(BufferView<byte> key, bool encryptHeaders, bool encryptFooterShape)
	{
		this.payload = key;
		this.flagBits = PayloadFlags.None;
		if (encryptFooterShape)
			this.flagBits |= PayloadFlags.Second;
		if (encryptHeaders)
			this.flagBits |= PayloadFlags.First;
	}

	

	public BufferView<byte> GetData()
	{
		return payload;
	}


	public bool IsFirstFlagSet()
	{
		return (flagBits & PayloadFlags.First) != 0;
	}


	public bool IsSecondFlagSet()
	{
		return (flagBits & PayloadFlags.Second) != 0;
	}
}


/// <summary>
/// Plain mutable holder; until set, Email is null and RegistrationDate is DateTime.MinValue.
/// </summary>
internal sealed class RegistrationInfo
{
	private string email;
	private DateTime registrationDate;

	public RegistrationInfo() { }

	public string Email
	{
		get { return email; }
		set { email = value; }
	}

	public DateTime RegistrationDate
	{
		get { return registrationDate; }
		set { registrationDate = value; }
	}
}



/// <summary>
/// styles maps list ids to list styles created here and is shared with the caller; styleLinks maps
/// a referenced list id to the list that points at it, waiting for a style index.
/// </summary>
internal sealed class ListStyleHandler : ControlWordHandler
{
	private readonly IndexedList<Style> styles;
	private readonly IndexedList<ListDefinition3> styleLinks;
	/// <summary>
	/// Set by each List start; the property and text handlers assume it is already non-null.
	/// </summary>
	private ListDefinition3 currentList;

	internal ListStyleHandler(ParserContext @delegate, IndexedList<Style> styles) : 
			base(@delegate)
	{
		this.styles = styles;
		styleLinks = new IndexedList<ListDefinition3>();
	}


	/// <summary>
	/// Only List and ListPicture starts do anything; a new List replaces currentList, whose earlier
	/// value was added to the document when its List element finished.
	/// </summary>
	internal override void StartElement(ByteBuffer3 arg)
	{
		switch (GetCurrentControlWord().GetKind())
		{
			case NodeKind4.List:
				currentList = new ListDefinition3((DocumentBase)GetDocument());
				break;
			case NodeKind4.ListPicture:
				Context.SetInListPicture(true);
				break;
		}
	}


	/// <summary>
	/// Links are resolved only at the ListTable end, so every list of the table is already in the
	/// document when FindById runs. Example: if list 7 links to id 3 and list 3 has style index 40,
	/// list 7 ends with style index 40.
	/// </summary>
	internal override void FinishElement()
	{
		if (GetCurrentControlWord().GetKind() == NodeKind4.List)
		{
			GetDocument().Lists.AddDefinition(currentList);
		}
		else if (GetCurrentControlWord().GetKind() == NodeKind4.ListPicture)
		{
			Context.SetInListPicture(false);
		}

		if (GetCurrentControlWord().GetKind() != NodeKind4.ListTable)
			return;

		IndexedList<ListDefinition3>.Iterator enumerator = styleLinks.CreateIterator();
		while (enumerator.MoveNext())
		{
			int listId = enumerator.CurrentKey();
			// An id stored in styleLinks with no matching list is skipped.
			ListDefinition3 list = GetDocument().Lists.FindById(listId);
			if (list != null)
				enumerator.CurrentValue().SetListStyleIndex(list.GetListStyleIndex());
		}
	}


	/// <summary>
	/// Dispatches on the keyword; most branches use currentList, so these properties must arrive
	/// after a List start.
	/// </summary>
	internal override void ApplyListProperty(ByteBuffer3 arg)
	{
		string selector = arg.GetKeyword();
		if (selector == StringTable2.Lookup(-2076612932))
		{
			currentList.SetTemplateId(arg.GetParameter());
		}
		else if (selector == StringTable2.Lookup(-2076612946))
		{
			currentList.SetListId(arg.GetParameter());
		}
		else if (selector == StringTable2.Lookup(-2076612912))
		{
			// A true flag selects single-level, a false one multi-level.
			currentList.SetTemplateKind(arg.GetFlag() ? ListTemplateKind.SingleLevel : ListTemplateKind.MultiLevel);
		}
		else if (selector == StringTable2.Lookup(-2076612922))
		{
			currentList.SetTemplateKind(ListTemplateKind.HybridMultiLevel);
		}
		else if (selector == StringTable2.Lookup(-2076612876))
		{
			// Besides setting the restart flag, records that the document needs compatibility
			// version 15.
			ParseState3.RegisterVersion(GetDocument(), CompatVersion.Version15);
			currentList.SetRestartAtSection(true);
		}
		else if (selector == StringTable2.Lookup(-2076632802))
		{
			// A later link to the same id overwrites the earlier one, so only the last linking
			// list for each id is resolved.
			styleLinks[arg.GetParameter()] = currentList;
		}
		else
		{
			HandleUnknownProperty(arg);
		}
	}


	internal override void ApplyListText(ByteBuffer3 arg)
	{
		switch (GetCurrentControlWord().GetKind())
		{
			case NodeKind4.ListName:
				currentList.SetName(arg.GetText().Trim());
				break;
			
			case NodeKind4.ListStyleName:
				string styleName = arg.GetText().Trim();
				// styles is keyed by list id, so at most one style is created per id; the list-id
				// property must already have been applied for this check to use the right key.
				if (StringHelper.IsValid(styleName) && !styles.ContainsKey(currentList.GetListId()))
				{
					CreateListStyle(styleName);
				}

				break;
		}
	}

	/// <summary>
	/// Creates a List-type style, names it through the alias lookup, gives it priority 12 and adds
	/// it to the document, then stores its index on the current list and records it under the list
	/// id.
	/// </summary>
	private void CreateListStyle(string styleName)
	{
		var style = Style.CreateStyle(StyleType.List);
		StyleNameHelper.ApplyName(WordEnumMappings.ResolveStyleAlias(styleName), GetDocument().Styles, false, true, false, style);
		style.SetPriority(12);
		GetDocument().Styles.AddStyle(style, (string[])null);
		currentList.SetListStyleIndex(style.GetStyleIndex());
		styles.Add(currentList.GetListId(), style);
	}


	/// <summary>
	/// List-related kinds keep this handler active; Picture hands off to an image builder,
	/// ListLevel to a formatter that fills the current list's level collection in place, and every
	/// other kind returns null.
	/// </summary>
	internal override ControlWordHandler GetNextState(ControlWord arg)
	{
		switch (arg.GetKind())
		{
			case NodeKind4.List:
			case NodeKind4.ListName:
			case NodeKind4.ListStyleName:
				return this;

			case NodeKind4.ListPicture:
			case NodeKind4.ListExtension:
				return this;

			case NodeKind4.Picture:
				return new ImageShapeBuilder(Context);

			case NodeKind4.ListLevel:
				return new ListLevelFormatter(Context, currentList.GetLevels());

			default:
				return null;
		}
	}
}



/// <summary>
/// Holder whose fields never change after construction; extra is null when built with the
/// three-argument constructor, and the arrays are kept as passed.
/// </summary>
internal sealed class IndexedPayload : CipherParameters3
{
	
	private readonly ResourceKey2 owner;
	
	private readonly int index;
	
	private readonly byte[] data;
	
	private readonly byte[] extra;

	
	public IndexedPayload(ResourceKey2 owner, int index, byte[] data) : this(owner, index, data, null)
	{
	}

	
	public IndexedPayload(ResourceKey2 owner, int index, byte[] data, byte[] extra)
	{
		this.owner = owner;
		this.index = index;
		this.data = data;
		this.extra = extra;
	}

	
	public ResourceKey2 GetOwner()
	{
		return owner;
	}

	
	public int GetIndex()
	{
		return index;
	}

	
	public byte[] GetData()
	{
		return data;
	}

	
	public byte[] GetExtra()
	{
		return extra;
	}
}


/// <summary>
/// ToArray enumerates the wrapped sequence again on each call, so a lazy source is evaluated every
/// time.
/// </summary>
internal sealed class PairCollection<T0, T1>
{
	private readonly IEnumerable<KeyValuePair<T0, T1>> pairs;

	public PairCollection(IEnumerable<KeyValuePair<T0, T1>> kvps)
	{
		this.pairs = kvps;
	}


	public KeyValuePair<T0, T1>[] ToArray()
	{
		return pairs.ToArray();
	}
}


internal sealed class FormFieldSerializer
{
	public FormFieldSerializer()
	{
	}



	/// <summary>
	/// Reads a header, then the data, then seeks to start + ShapeId, so the stream ends after the
	/// whole record even when ParseData stops early. For example, a header at position 100 with
	/// ShapeId 80 leaves the stream at 180. A header whose ShapeId equals FormatVersion returns
	/// null, with the stream left just past the header.
	/// </summary>
	internal static FormFieldData ReadFormField(BinaryReader reader, CompatSettings wordVersion)
	{
		var data = new FormFieldData();
		long startAddress = reader.BaseStream.Position;
		ShapeRecord3 description = new ShapeRecord3(reader);
		if (description.ShapeId == description.FormatVersion)
			return null;

		// For version values below 192 the reader steps back 2 bytes, so the data is read from 2
		// bytes earlier than after a full header.
		if ((int)wordVersion < 192)
		{
			reader.BaseStream.Position -= 2;
		}

		ParseData(reader, wordVersion, data);

		reader.BaseStream.Position = startAddress + description.ShapeId;

		return data;
	}

	
	/// <summary>
	/// Writes a placeholder header and then the data. It then seeks back and rewrites the header
	/// with the record length (header included) in ShapeId, and returns to the end, so the stream
	/// must support seeking.
	/// </summary>
	internal static void WriteFormField(FormField formField, BinaryWriter writer)
	{
		long startAddress = writer.BaseStream.Position;
		ShapeRecord3 description = new ShapeRecord3();
		description.Write(writer);

		WriteData(formField.GetFieldData(), formField.GetFieldKind(), writer);

		long endAddress = writer.BaseStream.Position;
		description.ShapeId = (int)(endAddress - startAddress);

		writer.BaseStream.Seek(startAddress, SeekOrigin.Begin);
		description.Write(writer);

		writer.BaseStream.Seek(endAddress, SeekOrigin.Begin);
	}

	
	/// <summary>
	/// Parses bare data with no header, as UTF-16 with Word97 settings.
	/// </summary>
	internal static FormFieldData ParseFormField(byte[] inputData)
	{
		var result = new FormFieldData();

		ParseData(new BinaryReader(new MemoryStream(inputData), Encoding.Unicode), CompatSettings.Word97, result);

		return result;
	}

	
	/// <summary>
	/// No header is written, and the MemoryStream is returned positioned at its end, so callers
	/// must rewind before reading it.
	/// </summary>
	internal static MemoryStream SerializeFormField(FormField formField)
	{
		MemoryStream output = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(output, Encoding.Unicode);

		WriteData(formField.GetFieldData(), formField.GetFieldKind(), writer);

		return output;
	}

	
	/// <summary>
	/// The code lands in bits 2–6 of the flags word. 25 marks no result, matching ParseData, which
	/// stores a result only when the code differs from 25; a checked box gives 1, an unchecked one
	/// 0.
	/// </summary>
	internal static int GetFieldDataCode(FormFieldData field, ControlKind type)
	{
		switch (type)
		{
			case ControlKind.TextInput:
				return 0;

			case ControlKind.CheckBox:
				if (field.HasCheckBoxResult())
					return field.GetCheckBoxResult() ? 1 : 0;
				else
					return 25;

			case ControlKind.DropDown:
				if (field.HasDropDownResult())
					return field.GetDropDownResult();
				else
					return 25;

			default:
				throw new InvalidOperationException(StringTable2.Lookup(-2076780466));
		}
	}

	private static void ParseData(BinaryReader reader, CompatSettings wordVersion, FormFieldData result)
	{
		// A leading 0xFFFFFFFF marks the Unicode layout; otherwise the four bytes are put back and
		// the flags word is read from the same position.
		var isUnicodeFormat = reader.ReadUInt32() == uint.MaxValue;
		if (!isUnicodeFormat)
			reader.BaseStream.Seek(-4, SeekOrigin.Current);

		int bits = reader.ReadUInt16();

		// Bits 0–1 give the type; a value above DropDown stops parsing with result left at its
		// defaults. Example: 0x0065 gives type value 1 and code (0x64 >> 2) = 25, so no checkbox
		// result is stored.
		ControlKind type = (ControlKind)(bits & 0x3);
		if (type > ControlKind.DropDown)
			return;

		int check = (bits & 0x7C) >> 2;

		switch (type)
		{
			case ControlKind.CheckBox:
				if (check != 25)
					result.SetCheckBoxResult((check != 0));
				break;

			case ControlKind.DropDown:
				if (check != 25)
					result.SetDropDownResult(check);
				break;
		}

		// Bits 7 and 8 are set-means-true, while bits 9 and 10 are inverted: a set bit means
		// disabled or not auto-sized.
		result.SetOwnHelp((bits & 0x0080) != 0);
		result.SetOwnStatus((bits & 0x0100) != 0);
		result.SetEnabled((bits & 0x0200) == 0);
		result.SetCheckBoxAutoSize((bits & 0x0400) == 0);
		// Bits 11–13 hold the text input type, bit 14 calculate-on-exit and bit 15 whether list
		// options follow.
		result.SetTextInputType((TextFormFieldType)((bits & 0x3800) >> 11));
		result.SetCalculateOnExit((bits & 0x4000) != 0);
		bool hasListOptions = (bits & 0x8000) != 0;

		result.SetMaxLength((int)reader.ReadUInt16());
		result.SetCheckBoxSize((int)reader.ReadUInt16());
		// The older layout has one more 16-bit word here, which is skipped.
		if (!isUnicodeFormat)
			reader.ReadUInt16();

		result.SetName(BinaryStringReader.ReadEncodedString(reader, isUnicodeFormat, true));

		switch (type)
		{
			case ControlKind.TextInput:
				string value = BinaryStringReader.ReadEncodedString(reader, isUnicodeFormat, true);
				// The text default is kept only when the code is not 25; WriteData always writes
				// code 0 for text inputs, so its own records keep the default.
				if (check != 25)
					result.SetTextInputDefault(value);
				break;
			case ControlKind.CheckBox:
				result.SetCheckBoxDefault(reader.ReadUInt16() != 0);
				break;
			case ControlKind.DropDown:
				result.SetDropDownDefault((int)reader.ReadUInt16());
				break;
			default:
				throw new InvalidOperationException(StringTable2.Lookup(-2076328354));
		}

		result.SetTextInputFormat(BinaryStringReader.ReadEncodedString(reader, isUnicodeFormat, true));
		result.SetHelpText(BinaryStringReader.ReadEncodedString(reader, isUnicodeFormat, true));
		result.SetStatusText(BinaryStringReader.ReadEncodedString(reader, isUnicodeFormat, true));
		result.SetEntryMacro(BinaryStringReader.ReadEncodedString(reader, isUnicodeFormat, true));
		result.SetExitMacro(BinaryStringReader.ReadEncodedString(reader, isUnicodeFormat, true));

		// In the older layout the count is 16-bit, followed by three skipped words and count·2
		// skipped bytes; in the Unicode layout a 32-bit count follows one skipped word.
		if (type == ControlKind.DropDown && hasListOptions)
		{
			reader.ReadInt16();
			int count;
			if (!isUnicodeFormat)
			{
				count = reader.ReadInt16();
				reader.ReadInt16();
				reader.ReadInt16();
				reader.ReadInt16();
				reader.ReadBytes(count * sizeof(char));
			}
			else
			{
				count = reader.ReadInt32();
			}
			// A count above 25 reads no items, leaving the rest for ReadFormField's final seek to
			// skip; zero or negative counts also read nothing.
			if (count <= 25)
			{
				for (int i = 0; i < count; i++)
					result.GetDropDownItems().Add(BinaryStringReader.ReadEncodedString(reader, isUnicodeFormat, false));
			}
		}
	}

	private static void WriteData(FormFieldData item, ControlKind fieldType, BinaryWriter writer)
	{
		// The writer always uses the Unicode layout, so ParseData takes the Unicode path on its
		// output.
		writer.Write(uint.MaxValue);

		int bits = 0;
		bits |= (int)fieldType;
		// E.g. a checked box contributes code 1 << 2 = 0x04.
		bits |= GetFieldDataCode(item, fieldType) << 2;
		bits |= (item.GetOwnHelp() ? 0x0080 : 0);
		bits |= (item.GetOwnStatus() ? 0x0100 : 0);
		bits |= (!item.GetEnabled() ? 0x0200 : 0);
		// The auto-size bit is written only for checkboxes and the text type only for text inputs,
		// so each stays zero for the other kinds.
		if (fieldType == ControlKind.CheckBox)
			bits |= (!item.GetCheckBoxAutoSize() ? 0x0400 : 0);
		if (fieldType == ControlKind.TextInput)
			bits |= ((int)item.GetTextInputType() << 11);
		bits |= (item.GetCalculateOnExit() ? 0x4000 : 0);

		// Every drop-down sets bit 15, even with no items, so its list section is always written
		// and read back.
		bits |= fieldType == ControlKind.DropDown ? 0x8000 : 0;

		writer.Write((ushort)bits);
		writer.Write((ushort)item.GetMaxLength());
		writer.Write((ushort)item.GetCheckBoxSize());
		BinaryStringWriter.WriteStringWithLength(item.GetName(), 20, writer, true, true);

		switch (fieldType)
		{
			case ControlKind.TextInput:
				// CurrentDate and CurrentTime store an empty default; any type not listed throws.
				switch (item.GetTextInputType())
				{
					case TextFormFieldType.Regular:
					case TextFormFieldType.Number:
					case TextFormFieldType.Date:
					case TextFormFieldType.Calculated:
						BinaryStringWriter.WriteStringWithLength(item.GetTextInputDefault(), 255, writer, true, true);
						break;

					case TextFormFieldType.CurrentDate:
					case TextFormFieldType.CurrentTime:
						BinaryStringWriter.WriteStringWithLength(string.Empty, 255, writer, true, true);
						break;

					default:
						throw new InvalidOperationException(StringTable2.Lookup(-2076328333));
				}
				break;
			case ControlKind.CheckBox:
				writer.Write((ushort)(item.GetCheckBoxDefault() ? 1 : 0));
				break;
			case ControlKind.DropDown:
				writer.Write((ushort)item.GetDropDownDefault());
				break;
			default:
				throw new InvalidOperationException(StringTable2.Lookup(-2076780466));
		}

		BinaryStringWriter.WriteStringWithLength(item.GetTextInputFormat(), 64, writer, true, true);
		BinaryStringWriter.WriteStringWithLength(item.GetHelpText(), 255, writer, true, true);
		BinaryStringWriter.WriteStringWithLength(item.GetStatusText(), 138, writer, true, true);
		BinaryStringWriter.WriteStringWithLength(item.GetEntryMacro(), 32, writer, true, true);
		BinaryStringWriter.WriteStringWithLength(item.GetExitMacro(), 32, writer, true, true);

		if (fieldType == ControlKind.DropDown)
		{
			// 0xFFFF followed by a 32-bit count matches the reader's Unicode path: one skipped
			// word, then an Int32 count.
			writer.Write((ushort)0xFFFF);
			writer.Write((uint)item.GetDropDownItems().Count);
			for (int i = 0; i < item.GetDropDownItems().Count; i++)
				BinaryStringWriter.WriteStringWithLength(item.GetDropDownItems()[i], Int32.MaxValue, writer, true, false);
		}
	}
}


/// <summary>
/// Forwards every visit to the next visitor in the chain, so subclasses can override single methods
/// while the rest pass through. SetNext must be called before any visit, since each method
/// dereferences nextNode.
/// </summary>
internal abstract class DelegatingVisitor : INodeVisitor2
{
	[ZenbeMex.XAttr.Link]
	private INodeVisitor2 nextNode;

	protected DelegatingVisitor()
	{}

	public INodeVisitor2 GetNext()
	{
		return nextNode;
	}

	
	public void SetNext(INodeVisitor2 value)
	{
		nextNode = value;
	}

	
	public override void VisitEnter(BlockData node)
	{
		nextNode.VisitEnter(node);
	}

	
	public override void VisitLeave(BlockData node)
	{
		nextNode.VisitLeave(node);
	}

	
	public override void VisitEnter(ShapeGroup node)
	{
		nextNode.VisitEnter(node);
	}

	
	public override void VisitLeave(ShapeGroup node)
	{
		nextNode.VisitLeave(node);
	}

	
	public override void VisitEnter(ShapeNode2 node)
	{
		nextNode.VisitEnter(node);
	}

	
	public override void VisitEnter(DrawingShape node)
	{
		nextNode.VisitEnter(node);
	}

	
	public override void VisitEnter(Border3 node)
	{
		nextNode.VisitEnter(node);
	}

	
	public override void VisitEnter(TextAnchor2 node)
	{
		nextNode.VisitEnter(node);
	}

	
	public override void VisitEnter(AnchoredPoint node)
	{
		nextNode.VisitEnter(node);
	}

	
	public override void VisitEnter(PositionedTextNode node)
	{
		nextNode.VisitEnter(node);
	}

	
	public override void VisitEnter(Caption2 node)
	{
		nextNode.VisitEnter(node);
	}

	
	public override void VisitEnter(Hyperlink2 node)
	{
		nextNode.VisitEnter(node);
	}

	
	public override void VisitEnter(PlacedTextLine node)
	{
		nextNode.VisitEnter(node);
	}

	
	/// <summary>
	/// The only overload with a result: the next visitor's value is passed back unchanged.
	/// </summary>
	public override bool VisitEnter(HitTestElement node)
	{
		return nextNode.VisitEnter(node);
	}

	
	public override void VisitEnter(LayerGroup node)
	{
		nextNode.VisitEnter(node);
	}

	
	public override void VisitLeave(LayerGroup node)
	{
		nextNode.VisitLeave(node);
	}

	
	public override void VisitEnter(VisitableBinding node)
	{
		nextNode.VisitEnter(node);
	}

	
	public override void VisitLeave(VisitableBinding node)
	{
		nextNode.VisitLeave(node);
	}

	
	public override void VisitEnter(Background node)
	{
		nextNode.VisitEnter(node);
	}
}


/// <summary>
/// Element whose kind is always Marker.
/// </summary>
internal sealed class KindMarkerElement : ElementNode3
{

	public KindMarkerElement()
	{
	}

	
	internal override NodeKind3 GetElementKind()
	{
		return NodeKind3.Marker;
	}
}
