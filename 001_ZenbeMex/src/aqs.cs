/*
 * Gathers independent internal helpers. They load text whose first line can name its encoding,
 * build hash keys and orderings, search a quad tree and a min-cursor pyramid, lay out math accents
 * and list labels, read clip regions, find merge fields by name, score token overlap, and build
 * number-format patterns. Apart from shared StringTable lookups, no type here calls another. Each
 * keeps its own instance state. The only exceptions are the static parameter table of
 * EncodingParameters and the static handler instances returned by the factory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Lists;

/// <summary>
/// Reads every line of a text stream into an array. If the first non-empty line names an encoding,
/// that encoding is used and the line is dropped; otherwise the text is read as UTF-8.
/// </summary>
internal sealed class TextFileReader
{
	internal void Load(string path)
	{
		using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
		{
			LoadStream(stream);
		}
	}

	/// <summary>
	/// The stream is read twice, so it must support Seek. The first pass finds the encoding from
	/// raw bytes. The second Seek rewinds so the StreamReader starts at the first byte.
	/// </summary>
	internal void LoadStream(Stream stream)
	{
		stream.Seek(0L, SeekOrigin.Begin);
		this.encoding = DetectEncoding(stream);
		// flag is true when no usable encoding name was found. UTF-8 is then used and the first
		// line is kept as ordinary text.
		bool flag = this.encoding == null;
		if (flag)
		{
			this.encoding = Encoding.UTF8;
		}
		stream.Seek(0L, SeekOrigin.Begin);
		List<string> list = new List<string>();
		using (StreamReader streamReader = new StreamReader(stream, this.encoding))
		{
			// When an encoding was named, this loop skips leading empty lines. It also consumes
			// the first non-empty line, since reading that line is what ends the loop. Lines "",
			// "utf-8", "x" therefore leave only "x".
			if (!flag)
			{
				while (streamReader.ReadLine() == string.Empty)
				{
				}
			}
			string item;
			while ((item = streamReader.ReadLine()) != null)
			{
				list.Add(item);
			}
		}
		this.lines = list.ToArray();
	}

	internal Encoding GetEncoding()
	{
		return this.encoding;
	}

	internal string[] GetLines()
	{
		return this.lines;
	}

	/// <summary>
	/// Returns null when there is no non-empty first line, or when Encoding.GetEncoding rejects the
	/// name with ArgumentException.
	/// </summary>
	private static Encoding DetectEncoding(Stream stream)
	{
		string text = ReadFirstLine(stream);
		bool flag = text == null;
		Encoding result;
		if (flag)
		{
			result = null;
		}
		else
		{
			try
			{
				result = Encoding.GetEncoding(text);
			}
			catch (ArgumentException)
			{
				result = null;
			}
		}
		return result;
	}

	/// <summary>
	/// Collects bytes until the first CR (13) or LF (10) that follows content; line breaks before
	/// any content are skipped. The bytes are decoded as UTF-8 whatever the file's real encoding.
	/// Null means the stream held only line breaks or nothing. The stream is left just past the
	/// terminating byte, which is why LoadStream rewinds.
	/// </summary>
	private static string ReadFirstLine(Stream stream)
	{
		ByteBuffer buffer = new ByteBuffer();
		for (int value = stream.ReadByte(); value >= 0; value = stream.ReadByte())
		{
			byte b = (byte)value;
			bool flag = b == 13 || b == 10;
			if (flag)
			{
				bool flag2 = buffer.aoas() == 0;
				if (flag2)
				{
					continue;
				}
				break;
			}
			else
			{
				buffer.aoam(b);
			}
		}
		bool flag3 = buffer.aoas() == 0;
		string result;
		if (flag3)
		{
			result = null;
		}
		else
		{
			byte[] bytes = buffer.aoaq();
			// The char array is sized for the worst case, and count trims the string to the
			// characters actually decoded.
			char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.aoas())];
			int count = Encoding.UTF8.GetDecoder().GetChars(bytes, 0, buffer.aoas(), chars, 0);
			result = new string(chars, 0, count);
		}
		return result;
	}

	/// <summary>
	/// Null until LoadStream runs; afterwards either the named encoding or UTF-8.
	/// </summary>
	private Encoding encoding;

	/// <summary>
	/// Starts as an empty array, so GetLines does not return null before a load; after a load it
	/// returns the stored array itself.
	/// </summary>
	private string[] lines = new string[0];
}

internal sealed partial class ByteArrayKey2 : KeyBase, IEquatable<ByteArrayKey2>
{
	public ByteArrayKey2(byte[] data) : this(data, default(ResourceKind))
	{
	}

	/// <summary>
	/// A null array throws ArgumentNullException. The reference is stored without copying, so later
	/// changes by the caller show through GetData and the hash code.
	/// </summary>
	public ByteArrayKey2(byte[] data, ResourceKind kind) : base((KeyKind)1969827896u, kind)
	{
		this.data = ((data != null) ? data : throw new ArgumentNullException(StringTable.cgza(1246194513)));
	}

	public byte[] GetData()
	{
		return this.data;
	}

	/// <summary>
	/// Both Equals overloads accept only another ByteArrayKey2 and hand it to the typed Equals;
	/// null or any other type gives false.
	/// </summary>
	public override bool Equals(KeyBase other)
	{
		ByteArrayKey2 key = other as ByteArrayKey2;
		return key != null && this.Equals(key);
	}

	public override bool Equals(object other)
	{
		ByteArrayKey2 key = other as ByteArrayKey2;
		return key != null && this.Equals(key);
	}

	/// <summary>
	/// Combines bofu() with the byte contents, so it must stay consistent with the typed Equals.
	/// </summary>
	public override int GetHashCode()
	{
		return HashHelper2.zti(this.bofu(), this.GetData());
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte[] data;
}

internal abstract class QuadTreeNode
{
	public QuadTreeNode(int left, int top, int width, int height)
	{
		this.left = left;
		this.top = top;
		this.width = width;
		this.height = height;
	}

	/// <summary>
	/// Throws ArgumentException unless left ≤ x &lt; left + width and top ≤ y &lt; top + height. It
	/// then descends while nodes are split. A split node needs all four children set, because
	/// bottomRight supplies the split point and any child may be chosen.
	/// </summary>
	public virtual QuadTreeNode FindLeaf(int x, int y)
	{
		bool flag = x < this.left || y < this.top || x >= this.left + this.width || y >= this.top + this.height;
		if (flag)
		{
			throw new ArgumentException();
		}
		QuadTreeNode node = this;
		while (node.isSplit)
		{
			// bottomRight's left and top form the split point. x and y both below it give topLeft;
			// x below, y at or past give topRight; x at or past, y below give bottomLeft; both at
			// or past give bottomRight. With a split at (4, 4), the point (5, 2) goes to
			// bottomLeft.
			QuadTreeNode corner = node.bottomRight;
			bool flag2 = x < corner.left;
			if (flag2)
			{
				bool flag3 = y < corner.top;
				if (flag3)
				{
					node = node.topLeft;
				}
				else
				{
					node = node.topRight;
				}
			}
			else
			{
				bool flag4 = y < corner.top;
				if (flag4)
				{
					node = node.bottomLeft;
				}
				else
				{
					node = node.bottomRight;
				}
			}
		}
		return node;
	}

	protected internal QuadTreeNode topLeft;

	protected internal QuadTreeNode topRight;

	protected internal QuadTreeNode bottomLeft;

	protected internal QuadTreeNode bottomRight;

	/// <summary>
	/// FindLeaf descends only while this is true; the child fields are not read otherwise.
	/// </summary>
	protected internal bool isSplit;

	public int left;

	public int top;

	public int width;

	public int height;
}

internal sealed class ItemComparer : IComparer<StyleKey>
{
	/// <summary>
	/// Nulls sort first and two nulls compare equal. Other keys compare by cfee, and ties are
	/// broken by GetIndex.
	/// </summary>
	public int Compare(StyleKey x, StyleKey y)
	{
		bool flag = x == null;
		if (flag)
		{
			bool flag2 = y != null;
			if (flag2)
			{
				return -1;
			}
			return 0;
		}
		else
		{
			bool flag3 = y == null;
			if (flag3)
			{
				return 1;
			}
			int result = x.cfee.CompareTo(y.cfee);
			bool flag4 = result != 0;
			if (flag4)
			{
				return result;
			}
			return x.GetIndex().CompareTo(y.GetIndex());
		}
	}
}

internal class ObjectHandlerFactory : acl
{
	/// <summary>
	/// Most kinds return a shared static instance, and several share one; 1, 3, 18, 23, 1201 and
	/// 1202 all return sxt.eciw. Kind 1200 yields a new ObjectHandlerFactory, and 9, 13, 1207 and
	/// 1233 each yield a new OperationBase. Any unlisted kind gets a new xce.
	/// </summary>
	public static ObjectHandlerFactory Create(rt kind)
	{
		switch (kind)
		{
		case (rt)1:
		case (rt)3:
		case (rt)18:
		case (rt)23:
			return sxt.eciw;
		case (rt)19:
		case (rt)20:
			return ryt.dvrf;
		case (rt)21:
			return srn.ebct;
		case (rt)22:
			return ScrollAxisCommand.ckpo;
		case (rt)4:
			return ScrollAxisCommand.Vertical;
		case (rt)5:
			return ely.azkl;
		case (rt)6:
			return hgf.bqvq;
		case (rt)7:
			return hgf.bqvr;
		case (rt)8:
			return icm.bxng;
		case (rt)26:
			return due.auyk;
		case (rt)27:
			return due.auyj;
		case (rt)31:
			return CurveSegmentWriter.Forward;
		case (rt)30:
			return CurveSegmentWriter.Reverse;
		case (rt)24:
			return lkp.covw;
		case (rt)25:
			return lkp.covx;
		case (rt)1234:
			return agx.aclq;
		case (rt)1236:
			return oed.dbvu;
		case (rt)1235:
			return MatrixOperation.Instance;
		case (rt)1237:
			return seh.dwul;
		case (rt)1209:
			return kmq.cjnt;
		case (rt)1210:
			return NumericAddHandler.Instance;
		case (rt)1211:
			return vz.zeo;
		case (rt)1212:
			return mbe.csxu;
		case (rt)1214:
			return StyleCloneVisitor.bjfi;
		case (rt)1223:
			return wfk.esve;
		case (rt)1224:
			return mhe.cubt;
		case (rt)1226:
			return ero.bava;
		case (rt)1218:
			return DefaultVisitor.beja;
		case (rt)1228:
			return kyo.clzq;
		case (rt)1229:
			return PickOperation.Instance;
		case (rt)1230:
			return pbp.dhkn;
		case (rt)1227:
			return tjn.efgj;
		case (rt)1220:
			return hxd.bvyw;
		case (rt)1221:
			return vtd.eqgx;
		case (rt)1203:
			return rua.dulv;
		case (rt)1204:
			return axu.agnu;
		case (rt)1205:
			return tpc.egjh;
		case (rt)1215:
			return hlr.bscu;
		case (rt)1222:
			return ConditionalSelectOperation.ammg;
		case (rt)10:
			return iom.cblx;
		case (rt)29:
			return bpp.akvf;
		case (rt)11:
			return bdi.ahpp;
		case (rt)14:
			return ojs.ddav;
		case (rt)1200:
			return new ObjectHandlerFactory();
		case (rt)16:
			return vje.ensi;
		case (rt)1208:
			return wll.eufj;
		case (rt)1213:
			return itk.cctl;
		case (rt)1201:
		case (rt)1202:
			return sxt.eciw;
		case (rt)9:
		case (rt)13:
		case (rt)1207:
		case (rt)1233:
			return new OperationBase();
		case (rt)1206:
			return lpy.cqlt;
		case (rt)1216:
			return IntegerSkipper.Instance;
		case (rt)1217:
			return ovm.dgee;
		default:
			return new xce();
		}
	}

	/// <summary>
	/// Does nothing, so the object made for kind 1200 draws nothing on the target.
	/// </summary>
	public override void Execute(GraphicsTarget target)
	{
	}
}

/// <summary>
/// Routes random output from a generator, and seed material to an optional source. Seeding and
/// range-filling calls hold a lock on this instance.
/// </summary>
internal sealed class SynchronizedByteSink : RandomSource
{
	/// <summary>
	/// Passes null to the base constructor. Output comes from generator; source only receives
	/// seeds.
	/// </summary>
	internal SynchronizedByteSink(RandomSource source, nzs generator, bool predictionResistant) : base((IRandomSource)null)
	{
		this.source = source;
		this.generator = generator;
		this.predictionResistant = predictionResistant;
	}

	/// <summary>
	/// Seeds go to source when one was given and are otherwise ignored; the generator is not
	/// touched here.
	/// </summary>
	public override void bcoy(byte[] seed)
	{
		lock (this)
		{
			bool flag2 = this.source != null;
			if (flag2)
			{
				this.source.bcoy(seed);
			}
		}
	}

	public override void bcoy(long seed)
	{
		lock (this)
		{
			bool flag2 = this.source != null;
			if (flag2)
			{
				this.source.bcoy(seed);
			}
		}
	}

	/// <summary>
	/// Fills the whole array through the locked range overload. A null buffer fails on Length
	/// before the lock is taken.
	/// </summary>
	public override void NextBytes(byte[] buffer)
	{
		this.bcoy(buffer, 0, buffer.Length);
	}

	public override void bcoy(byte[] buffer, int offset, int count)
	{
		lock (this)
		{
			// When dbai returns a negative value, the parameterless dbai is called and the same
			// range is filled a second time with the same arguments.
			bool flag = this.generator.dbai(buffer, offset, count, this.predictionResistant) < 0;
			if (flag)
			{
				this.generator.dbai();
				this.generator.dbai(buffer, offset, count, this.predictionResistant);
			}
		}
	}

	/// <summary>
	/// Produces count bytes through iii.byxp from generator.dbaj(), not through the range overload.
	/// </summary>
	public override byte[] bcoy(int count)
	{
		return iii.byxp(this.generator.dbaj(), count);
	}

	/// <summary>
	/// Passed unchanged to every dbai fill call.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool predictionResistant;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly RandomSource source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly nzs generator;
}

/// <summary>
/// Lays out a math accent as two stacked rows: an accent row holding the accent character, and a
/// base row that receives all content added later.
/// </summary>
internal sealed class MathLayoutBox : LayoutState2
{
	internal MathLayoutBox(DocumentContext6 context, ZenbeMex.Math.OfficeMath math) : base(context, math)
	{
		// Rows are registered with the base container accent first, then base. After construction
		// the aclu override sends further items only to baseRow. fhfc() must return a MathAccent,
		// or the cast throws InvalidCastException.
		this.accentRow = new LineItem(context, math);
		base.aclu(this.accentRow);
		this.baseRow = new LineItem(context, math);
		base.aclu(this.baseRow);
		MathAccent accent = (MathAccent)math.fhfc();
		this.accentItem = new wrk(context, accent.Character(), math.fhfd());
		this.accentRow.aclu(this.accentItem);
	}

	internal override void aclu(LineItem item)
	{
		this.baseRow.aclu(item);
	}

	/// <summary>
	/// The base row is laid out first, because AdjustOffset and the accent width read its
	/// measurements. The accent row is laid out after its item width is set. fjwz becomes the
	/// accent height plus abko() plus the base row's fjwz.
	/// </summary>
	internal override void abkj()
	{
		this.baseRow.bcpx();
		this.AdjustOffset();
		// If bcqy()'s text is a single character, the accent spans 85% of the base width; a base
		// 20 wide gives 17. Longer text gets the full width.
		float width = (this.bcqy().GetText().Length > 1) ? this.baseRow.bcsb().Width : (this.baseRow.bcsb().Width * 0.85f);
		this.accentItem.evny(width);
		this.accentRow.bcpx();
		this.fjwz = this.accentRow.bcsb().Height + this.abko() + this.baseRow.fjwz;
		base.abkj();
	}

	/// <summary>
	/// Shifts the box by comparing the tallest base content with h = ejky() of the innermost
	/// measured item. With h = 10, heights above 8 shift +2. Heights under 6.5 for which
	/// MathUtil.adyg(height, 5.5) holds shift -1. Other heights under 5.5 shift -2, and any
	/// remaining height gets no shift.
	/// </summary>
	private void AdjustOffset()
	{
		float maxHeight = this.GetMaxHeight();
		LineItem item = this.baseRow;
		// Follows first children down until it reaches an item with no children or an Argument
		// item. Metrics come from that item's first child if it has one, else from the item
		// itself.
		while (item.bcqt().Count > 0 && item.bcrt() != ZenbeMex.Math.MathObjectType.Argument)
		{
			item = item.bcqt()[0];
		}
		FontMetrics metrics = (item.bcqt().Count > 0) ? item.bcqt()[0].bcqz() : item.bcqz();
		bool flag = maxHeight > metrics.ejky() * 0.8f;
		if (flag)
		{
			this.abkg(metrics.ejky() * 0.2f);
		}
		else
		{
			bool flag2 = MathUtil.adyg((double)maxHeight, (double)metrics.ejky() * 0.55) && (double)maxHeight < (double)metrics.ejky() * 0.65;
			if (flag2)
			{
				this.abkg(-metrics.ejky() * 0.1f);
			}
			else
			{
				bool flag3 = (double)maxHeight < (double)metrics.ejky() * 0.55;
				if (flag3)
				{
					this.abkg(-metrics.ejky() * 0.2f);
				}
			}
		}
	}

	/// <summary>
	/// Needs baseRow to have at least one child. Returns 0 when that first child has no children.
	/// </summary>
	private float GetMaxHeight()
	{
		float result = 0f;
		foreach (LineItem item in this.baseRow.bcqt()[0].bcqt())
		{
			result = Math.Max(result, GetItemHeight(item));
		}
		return result;
	}

	/// <summary>
	/// tdz items report their height through edva instead of their bounding height.
	/// </summary>
	private static float GetItemHeight(LineItem item)
	{
		tdz special = item as tdz;
		float result;
		if (special != null)
		{
			result = special.edva();
		}
		else
		{
			result = item.bcsb().Height;
		}
		return result;
	}

	private readonly wrk accentItem;

	private readonly LineItem accentRow;

	private readonly LineItem baseRow;
}

/// <summary>
/// Holds a size and fill and stroke flags fixed at construction; the getters only return them.
/// </summary>
internal class SpacingLayout : wrl
{
	internal SpacingLayout(uma owner, double size, bool filled, bool stroked) : base(owner)
	{
		this.size = size;
		this.filled = filled;
		this.stroked = stroked;
	}

	internal double GetSize()
	{
		return this.size;
	}

	internal bool GetFilled()
	{
		return this.filled;
	}

	internal bool GetStroked()
	{
		return this.stroked;
	}

	private readonly double size;

	private readonly bool filled;

	private readonly bool stroked;
}

/// <summary>
/// Wraps an ASN.1 sequence so a set of kmu elements travels as one encodable value. yvv returns
/// that sequence.
/// </summary>
internal sealed class ArgumentCollection : Asn1Encodable
{
	private ArgumentCollection(Asn1Sequence sequence)
	{
		this.sequence = sequence;
	}

	public ArgumentCollection(kmu element)
	{
		this.sequence = DerSequence.ahnj(element);
	}

	/// <summary>
	/// Array covariance lets kmu[] pass as Asn1Encodable[] to the DerSequence constructor.
	/// </summary>
	public ArgumentCollection(params kmu[] elements)
	{
		Asn1Encodable[] items = elements;
		this.sequence = new DerSequence(items);
	}

	/// <summary>
	/// Null gives null, and an existing ArgumentCollection is returned as is. Anything else goes
	/// through Asn1Sequence.brye, which decides which inputs it accepts.
	/// </summary>
	public static ArgumentCollection FromObject(object obj)
	{
		bool flag = obj == null;
		ArgumentCollection result;
		if (flag)
		{
			result = null;
		}
		else
		{
			ArgumentCollection collection = obj as ArgumentCollection;
			if (collection != null)
			{
				result = collection;
			}
			else
			{
				result = new ArgumentCollection(Asn1Sequence.brye(obj));
			}
		}
		return result;
	}

	/// <summary>
	/// Wrap and WrapFiltered read the sequence from a tagged Source2 through brye and bryf
	/// respectively, passing explicitly through.
	/// </summary>
	public static ArgumentCollection Wrap(Source2 source, bool explicitly)
	{
		return new ArgumentCollection(Asn1Sequence.brye(source, explicitly));
	}

	public static ArgumentCollection WrapFiltered(Source2 source, bool explicitly)
	{
		return new ArgumentCollection(Asn1Sequence.bryf(source, explicitly));
	}

	public override Asn1Object yvv()
	{
		return this.sequence;
	}

	private readonly Asn1Sequence sequence;
}

internal sealed class ClipRegion : hrv
{
	/// <summary>
	/// This overload reads a 16-bit layout. Header fields are read and discarded, then come a scan
	/// count and the bounds. Each scan holds a value count, a top and a bottom, count / 2
	/// left/right pairs, and one trailing word. Count 4 with top 10, bottom 20 and pairs (0, 5),
	/// (8, 12) gives rectangles (0, 10, 5, 10) and (8, 10, 4, 10). Any exception ends reading
	/// silently, and rectangles already added stay.
	/// </summary>
	internal void ReadRegions(DataReader reader)
	{
		try
		{
			reader.ReadInt16();
			reader.ReadInt16();
			reader.ReadInt32();
			reader.ReadInt16();
			int scanCount = (int)reader.ReadInt16();
			reader.ReadInt16();
			this.bounds = reader.dayx();
			this.rects.csuf();
			for (int i = 0; i < scanCount; i++)
			{
				int count = (int)reader.ReadUInt16();
				int top = (int)reader.ReadUInt16();
				int bottom = (int)reader.ReadUInt16();
				int j = 0;
				while (j < count / 2)
				{
					int left = (int)reader.ReadUInt16();
					int right = (int)reader.ReadUInt16();
					this.rects.csuf(new RectangleF((float)left, (float)top, (float)(right - left), (float)(bottom - top)));
					j++;
				}
				reader.ReadUInt16();
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// This overload reads a 32-bit layout: header words are skipped, then count and the bounds are
	/// read, followed by count rectangles. Unlike the other overload, exceptions propagate.
	/// </summary>
	internal void ReadRegions(RenderContext3 reader)
	{
		reader.ReadInt32();
		reader.ReadInt32();
		int count = (int)reader.ReadInt32();
		reader.ReadInt32();
		this.bounds = reader.clyh();
		this.rects.csuf();
		for (int i = 0; i < count; i++)
		{
			this.rects.csuf(reader.clyh());
		}
	}

	/// <summary>
	/// Always returns (oy)4. The Kind(int) overload below instead sets the value returned by
	/// GetIndex.
	/// </summary>
	public oy Kind()
	{
		return (oy)4;
	}

	public int GetIndex()
	{
		return this.index;
	}

	public void Kind(int value)
	{
		this.index = value;
	}

	internal RectangleF GetBounds()
	{
		return this.bounds;
	}

	internal void SetBounds(RectangleF value)
	{
		this.bounds = value;
	}

	internal maj GetRects()
	{
		return this.rects;
	}

	private int index;

	/// <summary>
	/// Stays RectangleF.Empty until read from data or set through SetBounds.
	/// </summary>
	private RectangleF bounds = RectangleF.Empty;

	private readonly maj rects = new maj();
}

/// <summary>
/// Finds a merge field by name while walking the document. It remembers the latest field start and
/// separator, and at each merge field's end builds the field and compares its name ignoring case.
/// </summary>
internal sealed class MergeFieldFinder : DocumentVisitor
{
	public MergeFieldFinder()
	{
	}

	/// <summary>
	/// Searches only the subtree under node; returns the first match or null.
	/// </summary>
	internal static FieldMergeField FindFirst(Node node, string fieldName)
	{
		MergeFieldFinder finder = new MergeFieldFinder();
		finder.fieldName = fieldName;
		node.Accept(finder);
		return finder.result;
	}

	/// <summary>
	/// First searches forward from node: its later siblings, then the parent's next sibling onward,
	/// climbing level by level. If that finds nothing and node is not the Document, the whole
	/// document is walked with the same finder, so its tracked field state carries over.
	/// </summary>
	internal static FieldMergeField FindInDocument(Node node, string fieldName)
	{
		MergeFieldFinder finder = new MergeFieldFinder();
		finder.fieldName = fieldName;
		finder.VisitFrom(node);
		bool flag = finder.result != null;
		FieldMergeField result;
		if (flag)
		{
			result = finder.result;
		}
		else
		{
			bool flag2 = node is Document;
			if (flag2)
			{
				result = null;
			}
			else
			{
				node.Document.Accept(finder);
				result = finder.result;
			}
		}
		return result;
	}

	/// <summary>
	/// The walk ends as soon as Accept returns false, or when the parent or its next sibling is
	/// null. FindInDocument ignores this return value and reads result instead.
	/// </summary>
	private bool VisitFrom(Node node)
	{
		for (Node current = node; current != null; current = current.NextSibling)
		{
			bool flag = !current.Accept(this);
			if (flag)
			{
				return false;
			}
		}
		bool flag2 = node.ParentNode == null || node.ParentNode.NextSibling == null;
		if (flag2)
		{
			return false;
		}
		return this.VisitFrom(node.ParentNode.NextSibling);
	}

	public override VisitorAction VisitFieldStart(FieldStart fieldStart)
	{
		// All three field callbacks pass over nodes for which fgfd(this) is false.
		bool flag = !fieldStart.fgfd(this);
		VisitorAction result;
		if (flag)
		{
			result = VisitorAction.Continue;
		}
		else
		{
			// Any field start resets inMergeField, so a non-merge field start clears it. A merge
			// field start also drops a separator left from an earlier field.
			this.inMergeField = (fieldStart.FieldType == FieldType.FieldMergeField);
			bool flag2 = this.inMergeField;
			if (flag2)
			{
				this.fieldStart = fieldStart;
				this.fieldSeparator = null;
			}
			result = VisitorAction.Continue;
		}
		return result;
	}

	public override VisitorAction VisitFieldSeparator(FieldSeparator fieldSeparator)
	{
		bool flag = !fieldSeparator.fgfd(this);
		VisitorAction result;
		if (flag)
		{
			result = VisitorAction.Continue;
		}
		else
		{
			bool flag2 = this.inMergeField;
			if (flag2)
			{
				this.fieldSeparator = fieldSeparator;
			}
			result = VisitorAction.Continue;
		}
		return result;
	}

	public override VisitorAction VisitFieldEnd(FieldEnd fieldEnd)
	{
		bool flag = !fieldEnd.fgfd(this);
		VisitorAction result;
		if (flag)
		{
			result = VisitorAction.Continue;
		}
		else
		{
			bool flag2 = this.inMergeField;
			if (flag2)
			{
				// The start, the separator and this end are combined; the separator is null when
				// none was seen. The result must be a FieldMergeField. Stop ends the traversal at
				// the first match.
				FieldMergeField field = (FieldMergeField)bom.aknq(this.fieldStart, this.fieldSeparator, fieldEnd);
				bool flag3 = TextUtilities.EqualsIgnoreCase(field.FieldNameNoPrefix, this.fieldName);
				if (flag3)
				{
					this.result = field;
					return VisitorAction.Stop;
				}
			}
			result = VisitorAction.Continue;
		}
		return result;
	}

	internal override bool bptt()
	{
		return false;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string fieldName;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool inMergeField;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FieldStart fieldStart;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FieldSeparator fieldSeparator;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FieldMergeField result;
}

/// <summary>
/// Scores two strings by their token collections from tokenizer; the parameterless constructor uses
/// an hgm tokenizer. overlap is a single object reloaded by every ComputeScore call.
/// </summary>
internal sealed class TokenOverlapMetric : StringMetric
{
	public TokenOverlapMetric() : this(new hgm())
	{
	}

	public TokenOverlapMetric(xof tokenizer)
	{
		this.timingFactor = 0.00014000000373926014;
		this.tokenizer = tokenizer;
		this.overlap = new oel<string>();
	}

	/// <summary>
	/// Loads both token collections into overlap, then divides dbyl() by the smaller of dbys() and
	/// dbyx(). A null string on either side gives 0.
	/// </summary>
	public override double ComputeScore(string first, string second)
	{
		bool flag = first != null && second != null;
		if (flag)
		{
			this.overlap.dbyo(this.tokenizer.advx(first), this.tokenizer.advx(second));
			return (double)this.overlap.dbyl() / (double)Math.Min(this.overlap.dbys(), this.overlap.dbyx());
		}
		return 0.0;
	}

	/// <summary>
	/// Does not compare content. It multiplies the two token counts by timingFactor, so 10 and 20
	/// tokens give 200 × 0.00014 ≈ 0.028; null input gives 0.
	/// </summary>
	public override double ComputeDistance(string first, string second)
	{
		bool flag = first != null && second != null;
		if (flag)
		{
			double firstCount = (double)this.tokenizer.advx(first).Count;
			double secondCount = (double)this.tokenizer.advx(second).Count;
			return firstCount * secondCount * this.timingFactor;
		}
		return 0.0;
	}

	/// <summary>
	/// Returns the same value as ComputeScore.
	/// </summary>
	public override double ComputeRatio(string first, string second)
	{
		return this.ComputeScore(first, second);
	}

	public override string Label()
	{
		return StringTable.cgza(1246201326);
	}

	public override string Tag()
	{
		return StringTable.cgza(1246201147);
	}

	private readonly double timingFactor;

	private readonly xof tokenizer;

	private readonly oel<string> overlap;
}

/// <summary>
/// Attribute of kind 11 that turns a float span into a color through a ColorPalette. The color and
/// palette are passed to one of two setter pairs, chosen by applyToStroke.
/// </summary>
internal abstract class TransformedFillBase : nzz
{
	protected TransformedFillBase(bool applyToStroke, AttributeSource2 source, ColorPalette transform) : base((AttributeKind)11, source, transform.eoan)
	{
		this.applyToStroke = applyToStroke;
		this.SetTransform(transform);
	}

	protected ColorPalette GetTransform()
	{
		return this.transform;
	}

	protected void SetTransform(ColorPalette value)
	{
		this.transform = value;
	}

	/// <summary>
	/// The color is passed first and the palette second, to dptz when applyToStroke is set and to
	/// dptw otherwise; both go to evpu().cfgh().
	/// </summary>
	protected override void acnk(ByteSpan<float> span)
	{
		ColorValue color = this.GetTransform().eoau((ElementSpan<float>)span.erbi());
		bool flag = this.applyToStroke;
		if (flag)
		{
			this.evpu().cfgh().dptz(color);
			this.evpu().cfgh().dptz(this.GetTransform());
		}
		else
		{
			this.evpu().cfgh().dptw(color);
			this.evpu().cfgh().dptw(this.GetTransform());
		}
	}

	private readonly bool applyToStroke;

	private ColorPalette transform;
}

/// <summary>
/// A pyramid of grids, each half the size of the level below (rounded up) until 1 × 1. Every cell
/// keeps the minimum found so far and a cursor showing how far its search has advanced. Cells are
/// stored x-major: index = (x &gt;&gt; level) × ceil(height / 2^level) + (y &gt;&gt; level), so
/// level 0 is x × height + y.
/// </summary>
internal sealed class MinMaxPyramid
{
	public MinMaxPyramid(int width, int height)
	{
		// Negative sizes throw ArgumentException, and a zero size gives no levels. For 5 × 3 the
		// levels are 5 × 3, 3 × 2, 2 × 1 and 1 × 1, so levelCount is 4.
		bool flag = height < 0 || width < 0;
		if (flag)
		{
			throw new ArgumentException();
		}
		this.height = height;
		this.width = width;
		bool flag2 = height == 0 || width == 0;
		if (flag2)
		{
			this.levelCount = 0;
		}
		else
		{
			this.levelCount = 1;
			while (width != 1 || height != 1)
			{
				height = (height + 1 >> 1);
				width = (width + 1 >> 1);
				this.levelCount++;
			}
		}
		this.minValues = new int[this.levelCount][];
		this.cursors = new int[this.levelCount][];
		height = this.height;
		width = this.width;
		for (int i = 0; i < this.levelCount; i++)
		{
			this.minValues[i] = new int[width * height];
			// int.MaxValue marks a cell where no minimum has been found; cursors start at 0.
			ArrayFiller.FillInts(this.minValues[i], int.MaxValue);
			this.cursors[i] = new int[width * height];
			height = (height + 1 >> 1);
			width = (width + 1 >> 1);
		}
	}

	public int GetHeight()
	{
		return this.height;
	}

	public int GetWidth()
	{
		return this.width;
	}

	/// <summary>
	/// Advances cell (x, y) toward target, starting at the coarsest level. Each level's cursor is
	/// raised to a floor, the smaller of the cursor and minimum at the level above, so a finer cell
	/// never starts below it. Whenever abmc() returns non-zero, the cursor position is recorded as
	/// the minimum. Once a minimum lies below the cursor, the cursor jumps to target. Returns the
	/// level-0 minimum, or int.MaxValue if none.
	/// </summary>
	public int UpdateValue(int x, int y, int target, acu source)
	{
		// x or y at or past the grid size, or a negative target, throw ArgumentException.
		bool flag = x >= this.width || y >= this.height || target < 0;
		if (flag)
		{
			throw new ArgumentException();
		}
		int level = this.levelCount - 1;
		int floor = this.cursors[level][0];
		int index = (x >> level) * (this.height + (1 << level) - 1 >> level) + (y >> level);
		int value;
		for (;;)
		{
			int cursor = this.cursors[level][index];
			value = this.minValues[level][index];
			bool flag2 = cursor < floor;
			if (flag2)
			{
				cursor = floor;
			}
			// Take a 1 × 1 pyramid at cursor 0 with target 3, where abmc() gives 0 and then 1. The
			// cursor goes to 1, then the minimum becomes 1 and the cursor 2. Since 1 < 2 the
			// cursor jumps to 3, so 3 and 1 are stored and 1 is returned.
			while (target > cursor)
			{
				bool flag3 = value < cursor;
				if (flag3)
				{
					cursor = target;
					break;
				}
				bool flag4 = source.abmc() == 0;
				if (flag4)
				{
					cursor++;
				}
				else
				{
					value = cursor++;
				}
			}
			this.cursors[level][index] = cursor;
			this.minValues[level][index] = value;
			bool flag5 = level <= 0;
			if (flag5)
			{
				break;
			}
			floor = ((cursor < value) ? cursor : value);
			level--;
			index = (x >> level) * (this.height + (1 << level) - 1 >> level) + (y >> level);
		}
		return value;
	}

	/// <summary>
	/// Reads the level-0 minimum; int.MaxValue means none has been recorded.
	/// </summary>
	public int GetValue(int x, int y)
	{
		bool flag = x >= this.width || y >= this.height;
		if (flag)
		{
			throw new ArgumentException();
		}
		return this.minValues[0][x * this.height + y];
	}

	protected internal int height;

	protected internal int width;

	protected internal int levelCount;

	protected internal int[][] minValues;

	protected internal int[][] cursors;
}

internal static class NumberFormatter
{
	/// <summary>
	/// The first two entries are the names ResolveFormat accepts for its first section; the third
	/// is the name for its second section.
	/// </summary>
	internal static readonly string[] Patterns = new string[]
	{
		StringTable.cgza(1247747497),
		StringTable.cgza(1247747481),
		StringTable.cgza(1247747464)
	};

	/// <summary>
	/// With grouping, digits form groups of three, and under four required digits the pattern
	/// starts with optional '#' digits so a separator still appears. 0 gives "#,###", 1 "#,##0", 2
	/// "#,#00", 3 "#,000", 4 "0,000" and 6 "000,000". Without grouping the result is integerDigits
	/// zeros, or "#" when there are none. decimals &gt; 0 appends '.' and that many zeros.
	/// </summary>
	internal static string BuildPattern(int integerDigits, int decimals, bool useGrouping)
	{
		StringBuilder stringBuilder = new StringBuilder();
		bool flag = useGrouping;
		if (flag)
		{
			// This is the size of the leading group: 4 gives 1, 5 gives 2 and 6 gives 3 rather
			// than 0. 3 gives 0 because the loop adds its digits as one full group.
			int remainder = integerDigits > 3 && integerDigits % 3 == 0 ? 3 : integerDigits % 3;
			bool flag2 = integerDigits <= 3;
			if (flag2)
			{
				stringBuilder.Append('#');
				bool flag3 = integerDigits < 3;
				if (flag3)
				{
					stringBuilder.Append(',');
					stringBuilder.Append(new string('#', 3 - integerDigits));
				}
			}
			stringBuilder.Append(new string('0', remainder));
			integerDigits -= remainder;
			while (integerDigits > 0)
			{
				stringBuilder.Append(',');
				stringBuilder.Append(new string('0', 3));
				integerDigits -= 3;
			}
		}
		else
		{
			bool flag4 = integerDigits > 0;
			if (flag4)
			{
				stringBuilder.Append(new string('0', integerDigits));
			}
			else
			{
				stringBuilder.Append('#');
			}
		}
		bool flag5 = decimals > 0;
		if (flag5)
		{
			stringBuilder.Append('.');
			stringBuilder.Append(new string('0', decimals));
		}
		return stringBuilder.ToString();
	}

	internal static string BuildPatternWithDecimals(int integerDigits, int exponentDigits, int decimals, bool useGrouping)
	{
		// Appends a table separator, then exponentDigits zeros, or a second table string when
		// exponentDigits is zero or less.
		return NumberFormatter.BuildPattern(integerDigits, decimals, useGrouping) + StringTable.cgza(1247747448) + ((exponentDigits > 0) ? new string('0', exponentDigits) : StringTable.cgza(1247086518));
	}

	/// <summary>
	/// Returns format unchanged when values is null. Otherwise builds "first;second", using format
	/// for any section whose name is absent. If both names were found, format is added as a third
	/// section.
	/// </summary>
	internal static string ResolveFormat(string format, List<mnf> values, FormatArgs args)
	{
		bool flag = values == null;
		string result;
		if (flag)
		{
			result = format;
		}
		else
		{
			StringBuilder stringBuilder = new StringBuilder();
			string positive = NumberFormatter.FindValue(values, new string[]
			{
				StringTable.cgza(1247747497),
				StringTable.cgza(1247747481)
			});
			stringBuilder.Append((positive != null) ? NumberFormatter.FormatValue(positive, args) : format);
			stringBuilder.Append(';');
			string negative = NumberFormatter.FindValue(values, new string[]
			{
				StringTable.cgza(1247747464)
			});
			stringBuilder.Append((negative != null) ? NumberFormatter.FormatValue(negative, args) : format);
			bool flag2 = positive != null && negative != null;
			if (flag2)
			{
				stringBuilder.Append(';');
				stringBuilder.Append(format);
			}
			result = stringBuilder.ToString();
		}
		return result;
	}

	/// <summary>
	/// Only a StringFormatter result is used; anything else gives an empty section.
	/// </summary>
	private static string FormatValue(string value, FormatArgs args)
	{
		StringFormatter formatter = args.eyog(value, (string)null) as StringFormatter;
		return (formatter != null) ? formatter.abmi() : string.Empty;
	}

	/// <summary>
	/// Returns cvjl() of the first entry in list order whose cvjm() matches any of names ignoring
	/// case. The order of names sets no priority.
	/// </summary>
	private static string FindValue(List<mnf> values, string[] names)
	{
		bool flag = values == null;
		string result;
		if (flag)
		{
			result = null;
		}
		else
		{
			foreach (mnf item in values)
			{
				foreach (string name in names)
				{
					bool flag2 = TextUtilities.EqualsIgnoreCase(item.cvjm(), name);
					if (flag2)
					{
						return item.cvjl();
					}
				}
			}
			result = null;
		}
		return result;
	}
}

/// <summary>
/// Passes size, pass count, tolerance and weight to DrawContext.cboy and hands the result to afix.
/// The defaults are 5, 1, 0.0001 and 0.75.
/// </summary>
internal sealed class DenoisingFilter : ata<float>
{
	internal DenoisingFilter() : this(5, 1, 0.0001, 0.75)
	{
	}

	internal DenoisingFilter(int size, int passes, double tolerance, double weight)
	{
		this.afiv(StringTable.cgza(1247126155));
		this.size = size;
		this.passes = passes;
		this.tolerance = tolerance;
		this.weight = weight;
	}

	protected override void abmk(DrawContext context)
	{
		this.afix(context.cboy(this.size, this.passes, this.tolerance, this.weight));
	}

	private readonly int size;

	private readonly int passes;

	private readonly double tolerance;

	private readonly double weight;
}

internal sealed class EncodingParameters
{
	internal EncodingParameters(int id, int bitDepth, int step, int limit, int shift, uint mask, AlgorithmIdentifier2 scheme)
	{
		this.id = id;
		this.bitDepth = bitDepth;
		this.step = step;
		this.limit = limit;
		this.shift = shift;
		this.mask = mask;
		this.scheme = scheme;
	}

	/// <summary>
	/// An id outside 1 to 16 throws InvalidDataException. The result is the shared static instance.
	/// </summary>
	internal static EncodingParameters Read(BinaryReader reader)
	{
		int key = StreamReadHelper.djgw(reader);
		EncodingParameters result;
		bool flag = !EncodingParameters.byId.TryGetValue(key, out result);
		if (flag)
		{
			throw new InvalidDataException(string.Format(StringTable.cgza(1246114028), key));
		}
		return result;
	}

	public int GetId()
	{
		return this.id;
	}

	public int GetBitDepth()
	{
		return this.bitDepth;
	}

	public int GetStep()
	{
		return this.step;
	}

	public int GetLimit()
	{
		return this.limit;
	}

	public int GetShift()
	{
		return this.shift;
	}

	/// <summary>
	/// Convert.ToInt32 throws OverflowException for a mask above int.MaxValue; every mask defined
	/// here fits.
	/// </summary>
	public int GetMask()
	{
		return Convert.ToInt32(this.mask);
	}

	public AlgorithmIdentifier2 GetScheme()
	{
		return this.scheme;
	}

	private readonly int id;

	private readonly int bitDepth;

	private readonly int step;

	private readonly int limit;

	private readonly int shift;

	private readonly uint mask;

	private readonly AlgorithmIdentifier2 scheme;

	/// <summary>
	/// Variants 1–8 use yl.zyk, and 9–16 repeat the same numbers with yl.zzb. In each half the
	/// first four have bit depth 32 and the next four 24, with steps 1, 2, 4, 8.
	/// </summary>
	public static EncodingParameters Variant1 = new EncodingParameters(1, 32, 1, 265, 7, 8516U, yl.zyk);

	public static EncodingParameters Variant2 = new EncodingParameters(2, 32, 2, 133, 6, 4292U, yl.zyk);

	public static EncodingParameters Variant3 = new EncodingParameters(3, 32, 4, 67, 4, 2180U, yl.zyk);

	public static EncodingParameters Variant4 = new EncodingParameters(4, 32, 8, 34, 0, 1124U, yl.zyk);

	public static EncodingParameters Variant5 = new EncodingParameters(5, 24, 1, 200, 8, 5436U, yl.zyk);

	public static EncodingParameters Variant6 = new EncodingParameters(6, 24, 2, 101, 6, 2940U, yl.zyk);

	public static EncodingParameters Variant7 = new EncodingParameters(7, 24, 4, 51, 4, 1500U, yl.zyk);

	public static EncodingParameters Variant8 = new EncodingParameters(8, 24, 8, 26, 0, 1020U, yl.zyk);

	public static EncodingParameters Variant9 = new EncodingParameters(9, 32, 1, 265, 7, 8516U, yl.zzb);

	public static EncodingParameters Variant10 = new EncodingParameters(10, 32, 2, 133, 6, 4292U, yl.zzb);

	public static EncodingParameters Variant11 = new EncodingParameters(11, 32, 4, 67, 4, 2180U, yl.zzb);

	public static EncodingParameters Variant12 = new EncodingParameters(12, 32, 8, 34, 0, 1124U, yl.zzb);

	public static EncodingParameters Variant13 = new EncodingParameters(13, 24, 1, 200, 8, 5436U, yl.zzb);

	public static EncodingParameters Variant14 = new EncodingParameters(14, 24, 2, 101, 6, 2940U, yl.zzb);

	public static EncodingParameters Variant15 = new EncodingParameters(15, 24, 4, 51, 4, 1500U, yl.zzb);

	public static EncodingParameters Variant16 = new EncodingParameters(16, 24, 8, 26, 0, 1020U, yl.zzb);

	/// <summary>
	/// Static initializers run in textual order, so this table must stay below the variants; placed
	/// above them it would read nulls. A duplicate id would throw ArgumentException during type
	/// initialization.
	/// </summary>
	private static Dictionary<int, EncodingParameters> byId = new Dictionary<int, EncodingParameters>
	{
		{
			EncodingParameters.Variant1.GetId(),
			EncodingParameters.Variant1
		},
		{
			EncodingParameters.Variant2.GetId(),
			EncodingParameters.Variant2
		},
		{
			EncodingParameters.Variant3.GetId(),
			EncodingParameters.Variant3
		},
		{
			EncodingParameters.Variant4.GetId(),
			EncodingParameters.Variant4
		},
		{
			EncodingParameters.Variant5.GetId(),
			EncodingParameters.Variant5
		},
		{
			EncodingParameters.Variant6.GetId(),
			EncodingParameters.Variant6
		},
		{
			EncodingParameters.Variant7.GetId(),
			EncodingParameters.Variant7
		},
		{
			EncodingParameters.Variant8.GetId(),
			EncodingParameters.Variant8
		},
		{
			EncodingParameters.Variant9.GetId(),
			EncodingParameters.Variant9
		},
		{
			EncodingParameters.Variant10.GetId(),
			EncodingParameters.Variant10
		},
		{
			EncodingParameters.Variant11.GetId(),
			EncodingParameters.Variant11
		},
		{
			EncodingParameters.Variant12.GetId(),
			EncodingParameters.Variant12
		},
		{
			EncodingParameters.Variant13.GetId(),
			EncodingParameters.Variant13
		},
		{
			EncodingParameters.Variant14.GetId(),
			EncodingParameters.Variant14
		},
		{
			EncodingParameters.Variant15.GetId(),
			EncodingParameters.Variant15
		},
		{
			EncodingParameters.Variant16.GetId(),
			EncodingParameters.Variant16
		}
	};
}

/// <summary>
/// The chart type and series kind are fixed. The other values are read from zob() by nlr key and
/// cast, so a stored value of another type throws InvalidCastException.
/// </summary>
internal sealed class StockChartSeries : gwn
{
	public StockChartSeries()
	{
	}

	internal override ChartType zno()
	{
		return ChartType.High_Low_Lines;
	}

	internal override ZenbeMex.Drawing.Charts.ChartSeriesType znp()
	{
		return ZenbeMex.Drawing.Charts.ChartSeriesType.Stock;
	}

	internal TextFormat GetOpenSeries()
	{
		return (TextFormat)this.zob().afjo((nlr)4);
	}

	internal bool HasVolumeSeries()
	{
		return (bool)this.zob().afjo((nlr)5);
	}

	internal TextFormat GetCloseSeries()
	{
		return (TextFormat)this.zob().afjo((nlr)6);
	}

	internal vll GetAxisOptions()
	{
		return (vll)this.zob().afjo((nlr)25);
	}
}

/// <summary>
/// Where a paragraph's list label sits and where the following text starts; instances come only
/// from Measure or Compute.
/// </summary>
internal sealed class ListLabelMetrics
{
	private ListLabelMetrics(Paragraph paragraph)
	{
		this.paragraph = paragraph;
	}

	internal double MeasureLabel(string text)
	{
		return ListLabelMetrics.MeasureText(this.paragraph, text);
	}

	internal double GetLeftIndent()
	{
		return this.leftIndent;
	}

	internal double GetTextOffset()
	{
		return this.textOffset;
	}

	internal double GetTabPosition()
	{
		return this.tabPosition;
	}

	internal double GetLabelWidth()
	{
		return this.labelWidth;
	}

	internal bool GetHasLabel()
	{
		return this.hasLabel;
	}

	internal double GetTabGap()
	{
		return this.tabGap;
	}

	internal void SetTabGap(double value)
	{
		this.tabGap = value;
	}

	internal static ListLabelMetrics Measure(Paragraph paragraph)
	{
		return ListLabelMetrics.Compute(paragraph, RevisionsView.Final);
	}

	/// <summary>
	/// The label is measured as text when MathUtil.adyp holds for the picture-bullet width;
	/// otherwise that width is used, and hasLabel comes from the same test. The label ends at
	/// indent + first-line indent + an alignment offset, and textOffset is where it begins.
	/// </summary>
	internal static ListLabelMetrics Compute(Paragraph paragraph, RevisionsView view)
	{
		ParagraphFormat2 format = paragraph.fhli((StyleFlags)259);
		ParagraphFormat2 format2 = paragraph.fhli((StyleFlags)275);
		ListResolver resolver = ListResolver.evtl(paragraph, format, format2, view);
		double firstIndent = resolver.evtq();
		double indent = resolver.evtr();
		double pictureWidth = ListLabelMetrics.GetPictureBulletWidth(resolver);
		double width = MathUtil.adyp(pictureWidth) ? ListLabelMetrics.MeasureText(paragraph, resolver.evtu()) : pictureWidth;
		double alignOffset;
		// With indent 36, first-line indent -18 and width 10, Left gives a label end of 28 and
		// start of 18; Center gives 23 and 13; Right gives 18 and 8.
		switch (resolver.evtn().Alignment)
		{
		case ListLevelAlignment.Left:
			alignOffset = width;
			break;
		case ListLevelAlignment.Center:
			alignOffset = width / 2.0;
			break;
		case ListLevelAlignment.Right:
			alignOffset = 0.0;
			break;
		default:
			throw new ArgumentOutOfRangeException();
		}
		double labelEnd = indent + firstIndent + alignOffset;
		double position;
		switch (resolver.evtw())
		{
		case ListTrailingCharacter.Tab:
		{
			// Uses the first tab stop at or past the label end, in the order tby.edkj returns
			// them. Without one it falls back to indent, which can lie before the label end and
			// make tabGap negative.
			double tabStop = indent;
			wpg[] stops = tby.edkj(paragraph, true, view);
			foreach (wpg stop in stops)
			{
				bool flag = stop.evbp() >= labelEnd;
				if (flag)
				{
					tabStop = stop.evbp();
					break;
				}
			}
			position = tabStop;
			break;
		}
		case ListTrailingCharacter.Space:
			// Space adds the measured width of a table string. Nothing or any other value leaves
			// the position at the label end, so tabGap is 0.
			position = labelEnd + ListLabelMetrics.MeasureText(paragraph, StringTable.cgza(1247032340));
			break;
		case ListTrailingCharacter.Nothing:
			position = labelEnd;
			break;
		default:
			position = labelEnd;
			break;
		}
		return new ListLabelMetrics(paragraph)
		{
			leftIndent = indent,
			tabPosition = position,
			textOffset = labelEnd - width,
			tabGap = position - labelEnd,
			labelWidth = width,
			hasLabel = !MathUtil.adyp(pictureWidth)
		};
	}

	private static double MeasureText(Paragraph paragraph, string text)
	{
		ZenbeMex.Font font = paragraph.ListLabel.Font;
		// A font size of 0 or less is measured as 10.
		double size = (font.Size > 0.0) ? font.Size : 10.0;
		return paragraph.Document.fcrx().aksl(font.Name, (float)size, font.ffws()).ejkn(text);
	}

	/// <summary>
	/// Scales the bullet shape so its height equals the resolved size; a 20 × 10 point shape at
	/// size 12 gives 24. With no shape, or a size of 0 or less, the width is 0.
	/// </summary>
	private static double GetPictureBulletWidth(ListResolver resolver)
	{
		Shape shape = resolver.evtx();
		double size = resolver.evtl().Size;
		double result;
		if (shape != null && size > 0.0)
		{
			float height = (float)size;
			SizeF sizeInPoints = shape.SizeInPoints;
			float scale = height / sizeInPoints.Height;
			result = sizeInPoints.Width * scale;
		}
		else
		{
			result = 0.0;
		}
		return result;
	}

	private double leftIndent;

	private double textOffset;

	private double tabPosition;

	/// <summary>
	/// The only value that can change after Compute, through SetTabGap.
	/// </summary>
	private double tabGap;

	private double labelWidth;

	private readonly Paragraph paragraph;

	private bool hasLabel;
}
