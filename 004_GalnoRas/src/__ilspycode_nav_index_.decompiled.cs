/*
 * Several independent internal types live here: a pair of 16-bit values read from and written to
 * binary streams, a field-aware document comparer, a file-type detector, an ASN.1 structure of two
 * or three elements, a run of Unicode code points with weighted segments, a CSS item base and a
 * margin-bottom value, a holder for a load format, and a serializer that saves a signed document
 * part. The comparer carries most of the logic. It splits both documents into field groups, pairs
 * them by index, and marks each group's items as unchanged, inserted or deleted. Text inside
 * fields is replaced by the output of a character or line diff.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using GalnoRas.Comparison.Options;
using FileFormat = SelneNo.FileFormat;
using FileInfo = GalnoRas.Parser.Options.FileInfo;
using FileType = GalnoRas.Parser.Options.FileType;
using LoadFileFormat = Aspose.Diagram.LoadFileFormat;
using LoadOptions = GalnoRas.Parser.Options.LoadOptions;

internal struct ShortPair2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal short first;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal short second;

	internal ShortPair2(short A_0, short A_1)
	{
		first = A_0;
		second = A_1;
	}

	/// <summary>
	/// Reads the two values in the same order that WriteTo writes them, so a read followed by a
	/// write keeps first before second.
	/// </summary>
	internal ShortPair2(BinaryStreamReader2 A_0)
	{
		first = A_0.ReadInt16Reversed();
		second = A_0.ReadInt16Reversed();
	}

	internal void WriteTo(BigEndianWriter A_0)
	{
		A_0.WriteInt16(first);
		A_0.WriteInt16(second);
	}
}
internal sealed partial class DocumentComparer6
{
	/// <summary>
	/// Groups the children of both nodes into fields, aligns the groups and walks them by index.
	/// Each change item goes into one flat list in output order. Afterwards A_1 is marked Modified
	/// if any produced item is not NotModified.
	/// </summary>
	internal List<IStyledChange> Compare(BreakNode A_0, BreakNode A_1, CompareOptions A_2)
	{
		List<INamedNode2> list = new List<INamedNode2>();
		List<INamedNode2> list2 = new List<INamedNode2>();
		StringBuilder stringBuilder = new StringBuilder();
		StringBuilder stringBuilder2 = new StringBuilder();
		List<IStyledChange> list3 = new List<IStyledChange>();
		List<List<IStyledChange>> list4 = new List<List<IStyledChange>>();
		List<List<IStyledChange>> list5 = new List<List<IStyledChange>>();
		string text = string.Empty;
		string text2 = string.Empty;
		CollectFieldGroups((object)A_0 as StyleChangeItem, list4);
		CollectFieldGroups((object)A_1 as StyleChangeItem, list5);
		AlignFieldGroups(list4, list5, A_2);
		// Groups are read at the same index from both lists, so after AlignFieldGroups the old
		// list needs at least list5.Count entries.
		int count = list5.Count;
		for (int i = 0; i < count; i++)
		{
			try
			{
				if (list4[i] != null && list5[i] != null)
				{
					text = (list4[i][0] as INameHolder).GetName();
					text2 = (list5[i][0] as INameHolder).GetName();
				}
				else
				{
					// A null entry on either side means the group has no counterpart. It is
					// emitted whole as inserted or deleted.
					AppendUnmatchedGroup(list3, list4, list5, i);
					continue;
				}
				if (!(text == text2))
				{
					// Different field names are treated as a replacement. The new group's items
					// are marked Inserted and then the old group's items are marked Deleted.
					AppendGroupItems(list3, list5[i], (string)null, text2);
					AppendGroupItems(list3, list4[i], text, (string)null);
					continue;
				}
				// For a hyperlink, the first three items of the new group are emitted first and
				// the display text is diffed. The inner items, without their first and last
				// entries, are wrapped as hyperlink fields and compared recursively. The saved
				// last item is appended after them.
				if (text2 == "FieldHyperlink" && (list5.Count > 1 || list4.Count > 1))
				{
					CollectHyperlinkText(list4[i], list, stringBuilder);
					CollectHyperlinkText(list5[i], list2, stringBuilder2);
					for (int j = 0; j < 3; j++)
					{
						list3.Add(list5[i][j]);
					}
					FlushTextChanges(list3, A_2, ref list, ref list2, ref stringBuilder, ref stringBuilder2);
					list4[i].RemoveAt(0);
					list4[i].RemoveAt(list4[i].Count - 1);
					list5[i].RemoveAt(0);
					IStyledChange item = list5[i][list5[i].Count - 1];
					list5[i].RemoveAt(list5[i].Count - 1);
					HyperlinkField item2 = new HyperlinkField(0, ChangeType.None, list4[i]);
					HyperlinkField item3 = new HyperlinkField(0, ChangeType.None, list5[i]);
					list3.AddRange(Compare((BreakNode)item2, (BreakNode)item3, A_2));
					list3.Add(item);
					continue;
				}
				CollectFieldText(list4[i], list, stringBuilder);
				CollectFieldText(list5[i], list2, stringBuilder2);
				// The names match here, so AppendGroupItems copies the old group but skips the
				// stretch that CollectFieldText gathered. That stretch comes back as diff output
				// from FlushTextChanges.
				AppendGroupItems(list3, list4[i], text, text2);
				FlushTextChanges(list3, A_2, ref list, ref list2, ref stringBuilder, ref stringBuilder2);
			}
			catch (NullReferenceException)
			{
			}
		}
		ChangeType changeType = ChangeType.NotModified;
		foreach (IStyledChange item4 in list3)
		{
			if (item4.ChangeKind() != ChangeType.NotModified)
			{
				changeType = ChangeType.Modified;
			}
		}
		((IStyledChange)A_1).SetChangeKind(changeType);
		return list3;
	}

	private static void AppendUnmatchedGroup(List<IStyledChange> A_0, List<List<IStyledChange>> A_1, List<List<IStyledChange>> A_2, int A_3)
	{
		// A missing old group makes the new one Inserted. In both other branches the old name is
		// non-null and the new name is null, so the old group is marked Deleted either way.
		if (A_1[A_3] == null)
		{
			AppendGroupItems(A_0, A_2[A_3], (string)null, "add");
		}
		else if ((object)A_2[A_3] is FieldBeginNode)
		{
			AppendGroupItems(A_0, A_1[A_3], ((object)A_1[A_3][0] as FieldBeginNode).GetName(), (string)null);
		}
		else
		{
			AppendGroupItems(A_0, A_1[A_3], "add", (string)null);
		}
	}

	/// <summary>
	/// Diffs the accumulated old and new text and inserts the resulting change items. They go just
	/// before a trailing FieldEnd item, or at the end if there is none. A_0 must be non-empty. The
	/// four accumulators are replaced through ref so that the next group starts empty.
	/// </summary>
	private static void FlushTextChanges(List<IStyledChange> A_0, CompareOptions A_1, ref List<INamedNode2> A_2, ref List<INamedNode2> A_3, ref StringBuilder A_4, ref StringBuilder A_5)
	{
		int[] oldTextLengths = GetCumulativeLengths(A_2);
		int[] newTextLengths = GetCumulativeLengths(A_3);
		// Low detalisation uses TextDiffer2.Compare. Every other level diffs by lines.
		List<ChangeDescriptor> list = ((A_1.DetalisationLevel == DetalisationLevel.Low) ? new TextDiffer2().Compare(A_4.ToString(), A_5.ToString(), A_1) : new TextDiffer().CompareLines(A_4.ToString(), A_5.ToString(), A_1));
		int num = 0;
		List<IStyledChange> list2 = new ParagraphDiffer().BuildChangeItems(list, oldTextLengths, newTextLengths, A_2.ToArray(), A_3.ToArray());
		num = ((A_0[A_0.Count - 1].Label() == "FieldEnd") ? 1 : 0);
		A_0.InsertRange(A_0.Count - num, list2);
		A_2 = new List<INamedNode2>();
		A_3 = new List<INamedNode2>();
		A_4 = new StringBuilder();
		A_5 = new StringBuilder();
	}

	/// <summary>
	/// With equal names, items are copied unchanged, except for those between a closing marker and
	/// the next named holder or field begin. Equation fields use text ending in "(" and ")" as
	/// those markers instead. With different names, every item is copied. A null old name turns
	/// None or NotModified into Inserted, and otherwise into Deleted. Other kinds are left as they
	/// are.
	/// </summary>
	private static void AppendGroupItems(List<IStyledChange> A_0, List<IStyledChange> A_1, string A_2, string A_3)
	{
		IStyledChange val = default(IStyledChange);
		bool flag = false;
		if (A_2 == A_3)
		{
			if (A_3 != "FieldEquation")
			{
				foreach (IStyledChange item in A_1)
				{
					val = item;
					if (val is INamedHolder)
					{
						flag = false;
					}
					if (val is FieldBeginNode)
					{
						flag = false;
					}
					if (!flag)
					{
						A_0.Add(val);
					}
					if (val is FieldEnd2)
					{
						flag = true;
					}
					// The kind is set even for skipped items, so they count as NotModified in the
					// caller's final check.
					if (val.ChangeKind() == ChangeType.None)
					{
						val.SetChangeKind(ChangeType.NotModified);
					}
				}
				return;
			}
			foreach (IStyledChange item2 in A_1)
			{
				if (item2 is INamedHolder)
				{
					flag = false;
				}
				if (item2 is FieldBeginNode)
				{
					flag = false;
				}
				if (item2.GetText().EndsWith(")"))
				{
					flag = false;
				}
				if (!flag)
				{
					A_0.Add(item2);
				}
				if (item2.GetText().EndsWith("("))
				{
					flag = true;
				}
				if (item2.ChangeKind() == ChangeType.None)
				{
					item2.SetChangeKind(ChangeType.NotModified);
				}
			}
			return;
		}
		foreach (IStyledChange item3 in A_1)
		{
			A_0.Add(item3);
			if (A_2 == null)
			{
				if (item3.ChangeKind() == ChangeType.None || item3.ChangeKind() == ChangeType.NotModified)
				{
					item3.SetChangeKind(ChangeType.Inserted);
				}
			}
			else if (item3.ChangeKind() == ChangeType.None || item3.ChangeKind() == ChangeType.NotModified)
			{
				item3.SetChangeKind(ChangeType.Deleted);
			}
		}
	}

	/// <summary>
	/// A group opens at a FieldBeginNode when no group is open. Nested begins join the open group.
	/// The group closes at a named holder whose name matches the opening name, or at the first
	/// FieldEnd2 when the field is FieldTOC. Items outside any field go into the current list too.
	/// A non-empty remainder is added as a final group.
	/// </summary>
	private static void CollectFieldGroups(StyleChangeItem A_0, List<List<IStyledChange>> A_1)
	{
		string text = "";
		List<IStyledChange> list = new List<IStyledChange>();
		bool flag = true;
		foreach (IStyledChange item in A_0.Children())
		{
			if (item is FieldBeginNode & flag)
			{
				list = new List<IStyledChange>();
				text = (item as FieldStartItem).GetName();
				flag = false;
			}
			list.Add(item);
			if (text == "FieldTOC" && item is FieldEnd2)
			{
				A_1.Add(list);
				list = new List<IStyledChange>();
				flag = true;
			}
			if (item is INamedHolder && (item as FieldEndItem).GetName().Equals(text))
			{
				flag = true;
				A_1.Add(list);
				list = new List<IStyledChange>();
			}
			if (item.ChangeKind() == ChangeType.None)
			{
				item.SetChangeKind(ChangeType.NotModified);
			}
		}
		if (list.Count > 0)
		{
			A_1.Add(list);
		}
	}

	/// <summary>
	/// Returns running totals of label lengths. For example, labels "ab", "c" and "def" give [2, 3,
	/// 6]. An empty collection gives an empty array.
	/// </summary>
	private static int[] GetCumulativeLengths(ICollection<INamedNode2> A_0)
	{
		int[] array = new int[A_0.Count];
		int num = 0;
		foreach (INamedNode2 item in A_0)
		{
			array[num] = item.Label2().Length;
			if (num > 0)
			{
				array[num] += array[num - 1];
			}
			num++;
		}
		return array;
	}

	/// <summary>
	/// Gathers the text nodes that follow a named holder or a hyperlink-type FieldEnd2, and stops
	/// at a FieldBeginNode. The nodes go into A_1 and their labels are concatenated into A_2.
	/// </summary>
	private static void CollectHyperlinkText(List<IStyledChange> A_0, ICollection<INamedNode2> A_1, StringBuilder A_2)
	{
		bool flag = false;
		foreach (IStyledChange item in A_0)
		{
			IStyledChange val = item;
			if (val is INamedHolder)
			{
				flag = true;
			}
			if (val is FieldBeginNode)
			{
				flag = false;
			}
			if (flag)
			{
				if (val is INamedNode2 item2)
				{
					A_1.Add(item2);
					A_2.Append(item2.Label2());
				}
			}
			if (val is FieldEnd2 && (val as FieldSeparatorNode).GetFieldType() == "FieldHyperlink")
			{
				flag = true;
			}
		}
	}

	/// <summary>
	/// Collects the same stretch that AppendGroupItems skips: text nodes after a FieldEnd2 and up
	/// to the next named holder or field begin. For an equation field, collection starts after text
	/// containing "eq" and stops at text ending in ")".
	/// </summary>
	private static void CollectFieldText(List<IStyledChange> A_0, ICollection<INamedNode2> A_1, StringBuilder A_2)
	{
		IStyledChange val = default(IStyledChange);
		bool flag = false;
		if ((A_0[0] as INameHolder).GetName() != "FieldEquation")
		{
			foreach (IStyledChange item in A_0)
			{
				val = item;
				if (val is INamedHolder)
				{
					flag = false;
				}
				if (val is FieldBeginNode)
				{
					flag = false;
				}
				if (flag && val is INamedNode2 item2)
				{
					A_1.Add(item2);
					A_2.Append(item2.Label2());
				}
				if (val is FieldEnd2)
				{
					flag = true;
				}
			}
			return;
		}
		foreach (IStyledChange item3 in A_0)
		{
			if (item3 is INamedHolder)
			{
				flag = false;
			}
			if (item3 is FieldBeginNode)
			{
				flag = false;
			}
			if (item3.GetText().EndsWith(")"))
			{
				flag = false;
			}
			if (flag && item3 is INamedNode2 item4)
			{
				A_1.Add(item4);
				A_2.Append(item4.Label2());
			}
			if (item3.GetText().Contains("eq"))
			{
				flag = true;
			}
		}
	}
}
internal sealed class FileTypeDetector10 : FileTypeDetector7
{
	private readonly Dictionary<FileFormat, FileType> formatMap;

	/// <summary>
	/// The stream must be seekable, because it is rewound and its length is read. If its opening
	/// bytes match a fixed prefix, it is only checked for an SVG document type. Otherwise the image
	/// format is detected and mapped.
	/// </summary>
	public override FileInfo Detect(Stream A_0, LoadOptions A_1)
	{
		if (A_0 == null)
		{
			throw new ArgumentNullException("document");
		}
		A_0.Position = 0L;
		// Stopping at the first mismatching byte still advances the stream, which is why each
		// branch rewinds to zero before reading again.
		if (A_0.ReadByte() == 60 && A_0.ReadByte() == 63 && A_0.ReadByte() == 120 && A_0.ReadByte() == 109 && A_0.ReadByte() == 108)
		{
			A_0.Position = 0L;
			XmlReaderSettings val = new XmlReaderSettings
			{
				DtdProcessing = DtdProcessing.Parse,
				XmlResolver = null
			};
			using (XmlReader xmlReader = XmlReader.Create(new NonClosingStream(A_0, true), val))
			{
				// Reads nodes until a document type declaration appears or the input ends.
				do
				{
				}
				while (xmlReader.Read() && xmlReader.NodeType != XmlNodeType.DocumentType);
				if (xmlReader.NodeType == XmlNodeType.DocumentType && xmlReader.Name.ToLowerInvariant() == "svg")
				{
					FileType type = FileType.SVG;
					FileInfo val2 = new FileInfo(type, A_0.Length, false);
					return val2;
				}
			}
			// A stream with this prefix that is not declared as svg reports unknown without trying
			// image detection.
			return FileTypeDetector7.UnknownFileInfo;
		}
		A_0.Position = 0L;
		using (Stream stream = new NonClosingStream(A_0, true))
		{
			FileFormat fileFormat = SelneNo.Image.GetFileFormat(PassThroughStreams.ReturnStream(stream));
			FileType val3 = FileType.Unknown;
			if (formatMap.ContainsKey(fileFormat))
			{
				val3 = formatMap[fileFormat];
			}
			else
			{
				// Formats missing from formatMap fall back to a signature check on the same
				// wrapped stream.
				val3 = DetectBySignature(stream);
			}
			return (val3 == FileType.Unknown) ? FileTypeDetector7.UnknownFileInfo : new FileInfo(val3, A_0.Length, false);
		}
	}
}
internal sealed class Envelope : AsnEncodable
{
	internal readonly GeneralNames algorithm;

	internal readonly OctetStringWrapper parameters;

	internal readonly DerBitString optionalValue;

	/// <summary>
	/// Accepts only two or three elements. The third element is the optional bit string, which
	/// stays null when absent.
	/// </summary>
	private Envelope(EncodableSequence A_0)
	{
		if (A_0.GetCount() != 2 && A_0.GetCount() != 3)
		{
			throw new ArgumentException("Bad sequence size: " + A_0.GetCount());
		}
		algorithm = GeneralNames.GetInstance(A_0[0]);
		parameters = OctetStringWrapper.FromObject(A_0[1]);
		if (A_0.GetCount() == 3)
		{
			optionalValue = DerBitString.GetInstance(A_0[2]);
		}
	}

	public Envelope(GeneralNames A_0, OctetStringWrapper A_1)
	{
		algorithm = A_0;
		parameters = A_1;
	}

	/// <summary>
	/// Null and existing instances are returned as they are. Only a sequence is parsed, and any
	/// other type throws.
	/// </summary>
	public static Envelope FromObject(object A_0)
	{
		if (A_0 == null || A_0 is Envelope)
		{
			return (Envelope)A_0;
		}
		if (A_0 is EncodableSequence)
		{
			return new Envelope((EncodableSequence)A_0);
		}
		throw new ArgumentException("unknown object in factory: " + A_0.GetType().Name, "obj");
	}

	public static Envelope FromWrapped(Asn1TaggedObject A_0, bool A_1)
	{
		return FromObject(EncodableSequence.FromParser(A_0, A_1));
	}

	public GeneralNames GetAlgorithm()
	{
		return algorithm;
	}

	public OctetStringWrapper GetParameters()
	{
		return parameters;
	}

	public DerBitString GetOptionalValue()
	{
		return optionalValue;
	}

	/// <summary>
	/// Encodes the elements back in their parsed order. The third is emitted only when present, so
	/// a two-element input round-trips to two elements.
	/// </summary>
	public override PdfObject GetContent()
	{
		ItemList val = new ItemList(new AsnEncodable[2] { algorithm, parameters });
		if (optionalValue != null)
		{
			val.AddRange(new AsnEncodable[1] { optionalValue });
		}
		return (PdfObject)new DerSequence(val);
	}
}
internal sealed class CodePointRun
{
	private readonly int[] codes;

	private readonly Segment[] parts;

	public CodePointRun(int[] A_0, Segment[] A_1)
	{
		codes = A_0;
		parts = A_1;
	}

	public int[] GetCodes()
	{
		return codes;
	}

	public int GetCodeCount()
	{
		return GetCodes().Length;
	}

	public Segment[] GetParts()
	{
		return parts;
	}

	/// <summary>
	/// Adds up each segment's ComputeRatio for the same arguments. No segments give 0.
	/// </summary>
	public float SumWeights(int A_0, float A_1)
	{
		float num = 0f;
		Segment[] array = GetParts();
		foreach (Segment val in array)
		{
			float num2 = val.ComputeRatio(A_0, A_1);
			num += num2;
		}
		return num;
	}

	/// <summary>
	/// Each code goes through char.ConvertFromUtf32, so codes above 0xFFFF become two chars and
	/// invalid code points throw. The builder's initial capacity is only the number of runs.
	/// </summary>
	public static string ConcatText(CodePointRun[] A_0)
	{
		StringBuilder stringBuilder = new StringBuilder(A_0.Length);
		CodePointRun[] array = A_0;
		foreach (CodePointRun run in array)
		{
			int[] array2 = run.GetCodes();
			foreach (int num in array2)
			{
				stringBuilder.Append(char.ConvertFromUtf32(num));
			}
		}
		return stringBuilder.ToString();
	}

	public string ToText()
	{
		CodePointRun[] host = new CodePointRun[1] { this };
		return ConcatText(host);
	}

	/// <summary>
	/// Copies the code array and clones each segment, so changing the clone does not touch this
	/// run's arrays.
	/// </summary>
	public CodePointRun Clone()
	{
		int[] array = new int[GetCodes().Length];
		Segment[] array2 = new Segment[GetParts().Length];
		Array.Copy(GetCodes(), array, GetCodes().Length);
		for (int i = 0; i < GetParts().Length; i++)
		{
			array2[i] = GetParts()[i].Clone();
		}
		return new CodePointRun(array, array2);
	}
}
internal abstract class NamedItem4 : ITokenProvider, IContentProvider3
{
	private readonly SubString source;

	private readonly string label;

	[SpecialName]
	public SubString Source()
	{
		return source;
	}

	protected NamedItem4(SubString A_0, string A_1)
	{
		source = A_0;
		label = A_1;
	}

	[SpecialName]
	public abstract CssTokenKind ValueKind();

	public string GetLabel()
	{
		return label;
	}
}
internal sealed class LoadFormatHolder
{
	private LoadFileFormat format;

	public LoadFormatHolder(LoadFileFormat A_0)
	{
		SetFormat(A_0);
	}

	public LoadFileFormat GetFormat()
	{
		return format;
	}

	private void SetFormat(LoadFileFormat A_0)
	{
		format = A_0;
	}
}
internal sealed partial class MarginBottomValue : CssValue6, IEquatable<MarginBottomValue>
{
	public const string Name = "margin-bottom";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MarginBottomValue Zero = new MarginBottomValue((byte)0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MarginBottomValue Unset = new MarginBottomValue(CssLength.Full);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MarginBottomValue One = new MarginBottomValue((byte)1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MarginBottomValue Two = new MarginBottomValue((byte)2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly MarginBottomValue Three = new MarginBottomValue((byte)3);

	[SpecialName]
	public override string Version()
	{
		return "margin-bottom";
	}

	public bool Equals(MarginBottomValue A_0)
	{
		return CssValue6.AreEqual(this, A_0);
	}

	public override bool Equals(object A_0)
	{
		return CssValue6.AreEqualObjects(this, A_0);
	}

	/// <summary>
	/// The hash is the base hash scaled by 555, so values with equal base hashes still hash
	/// equally.
	/// </summary>
	public override int GetHashCode()
	{
		return 555 * base.GetHashCode();
	}

	public static bool operator ==(MarginBottomValue A_0, MarginBottomValue A_1)
	{
		return CssValue6.AreEqual(A_0, A_1);
	}

	public static bool operator !=(MarginBottomValue A_0, MarginBottomValue A_1)
	{
		return !CssValue6.AreEqual(A_0, A_1);
	}

	/// <summary>
	/// Converts the length through CssLength.CreateMargin, whereas FromValue wraps the given length
	/// directly.
	/// </summary>
	public static MarginBottomValue FromCssValue(CssLength2 A_0)
	{
		return new MarginBottomValue(CssLength.CreateMargin(A_0));
	}

	public static MarginBottomValue FromValue(CssLength A_0)
	{
		return new MarginBottomValue(A_0);
	}
}
internal sealed class PackagePartSerializer : TypeCache<PackagePartSerializer>, IDocumentReader
{
	public object ExportToStream(Stream A_0, SignatureOperation A_1)
	{
		return ExportToStream(A_0, A_1, (object)false);
	}

	public object ExportToImage(SignatureOperation A_0)
	{
		object result = null;
		// Only a MaxDocumentCountRule supplies a part to save. Any other operation returns null.
		if (A_0 is MaxDocumentCountRule val)
		{
			string name = A_0.GetDocumentExtension();
			using (Stream stream = val.GetDocument3().OpenPart(name))
			{
				result = ExportToStream(stream, A_0, (object)false);
			}
		}
		return result;
	}

	/// <summary>
	/// Logs the start and records the writer's payload. It then attaches every signature item to a
	/// forked writer, saves and closes it, and reports the stream length as the total size. Items
	/// are disposed only after saving. The finally block logs the outcome with the caught
	/// exception, or with null on success.
	/// </summary>
	public object ExportToStream(Stream A_0, SignatureOperation A_1, object A_2)
	{
		MaxDocumentCountRule result = A_1 as MaxDocumentCountRule;
		Exception ex = null;
		try
		{
			A_1.LogSaveStart();
			IDocumentWriter val = ((IDocumentWriter)A_1.GetDocument().GetWriter()).Fork();
			object temp = val.GetPayload();
			A_1.LogResult(temp);
			foreach (DocumentResultHolder item in result.SignatureItems())
			{
				item.Attach(val);
			}
			val.Save(A_0);
			val.Close();
			A_1.GetProgressTracker().SetTotalSize(A_0.Length);
			foreach (DocumentResultHolder item2 in result.SignatureItems())
			{
				item2.Dispose14();
			}
			return result;
		}
		catch (Exception ex2)
		{
			ex = ex2;
			throw;
		}
		finally
		{
			A_1.LogSaveResult(ex);
		}
	}
}
