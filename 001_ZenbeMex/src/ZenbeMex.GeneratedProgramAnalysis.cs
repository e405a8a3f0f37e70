/*
 * Groups independent helpers for a document engine. XmlFieldResolver selects XML nodes for
 * data-binding paths and caches documents and results in an optional mapping context.
 * ReferenceTarget turns a run's font into a value object for equality and hashing.
 * CellWidthCalculator fits table column widths through a ColumnWidthLayout. BinaryArithmetic works
 * modulo a 521-bit all-ones modulus on 17-word arrays whose top word holds 9 bits. The remaining
 * types draw list-box fields, emit instruction packets, build ASN.1 sequences and hold small
 * pieces of context.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Themes;
using Font = ZenbeMex.Font;
using FontFamily = ZenbeMex.Fonts.FontFamily;
using FontStyle = System.Drawing.FontStyle;

internal sealed partial class TextRunFactory : RunFactoryBase {

				public TextRunFactory()
				{
				}

				/// <summary>
				/// Casts the holder to NativeBinding, so any other holder type throws
				/// InvalidCastException. The element key pairs the binding's handle with exvk of
				/// its token, and the range and flags go to the PositionedRun unchanged.
				/// </summary>
				public override IRenderContext CreateLayout(CellStyle style, IHandleHolder2 holder, IRenderContext context, bool option, int start, int length, LoadFlags2 flags)
				{
					NativeBinding binding = (NativeBinding)(object)holder;
					ElementKey2 key = new ElementKey2(binding.GetHandle(), NativeInterface.exvk(binding.Token()));
					return new PositionedRun(style, key, context, start, length, flags);
				}

				/// <summary>
				/// Same path as the CellStyle overload, except the ApiResult is handed to
				/// PositionedRun.
				/// </summary>
				public override IRenderContext CreateLayout(ApiResult result, IHandleHolder2 holder, IRenderContext context, bool option, int start, int length, LoadFlags2 flags)
				{
					NativeBinding binding = (NativeBinding)(object)holder;
					ElementKey2 key = new ElementKey2(binding.GetHandle(), NativeInterface.exvk(binding.Token()));
					return new PositionedRun(result, key, context, start, length, flags);
				}

				public override Clock.TypeCache GetRenderDescriptor()
				{
					// The descriptor is built on the first call and kept in a static field, so
					// later calls and every factory instance share one object.
					return TextRunFactory.InstanceHolder.CachedDescriptor ?? (TextRunFactory.InstanceHolder.CachedDescriptor = new Clock.TypeCache(TextRunFactory.InstanceHolder.Instance.dmwy));
				}

				[Serializable]
				private sealed partial class InstanceHolder
				{
					/// <summary>
					/// Stays null until GetRenderDescriptor first runs.
					/// </summary>
					public static Clock.TypeCache CachedDescriptor;

					public static readonly TextRunFactory.InstanceHolder Instance = new TextRunFactory.InstanceHolder();

					public InstanceHolder()
					{
					}
				}
			}

internal abstract class ReferenceElement : LayoutNode2 {

		/// <summary>
		/// Built lazily by VisitWith and dropped by CommitWith, so it always reflects the state as
		/// of the last commit.
		/// </summary>
		private LayoutNode2 cachedInner;

		public abstract void ApplyState(ElementBase2 state);

		protected abstract LayoutNode2 BuildInner();

		protected abstract void CommitState(AffineMatrix matrix);

		public abstract ReferenceElement CreateCopy();

		protected ReferenceElement()
		{
		}

		public override void Accept(NodeVisitor2 visitor)
		{
			visitor.abhy(this);
		}

		/// <summary>
		/// Builds the inner node only when no cached one exists, so repeated visits between commits
		/// reuse the same tree.
		/// </summary>
		public void VisitWith(NodeVisitor2 visitor)
		{
			if (this.cachedInner == null)
			{
				this.cachedInner = this.BuildInner();
			}
			this.cachedInner.Accept(visitor);
		}

		/// <summary>
		/// The cache is cleared after CommitState so that the next VisitWith rebuilds the inner
		/// node from the committed state rather than showing a stale one.
		/// </summary>
		public void CommitWith(AffineMatrix matrix)
		{
			this.CommitState(matrix);
			this.cachedInner = null;
		}

		/// <summary>
		/// Ignores the map and returns CreateCopy, so copying never consults or fills the map.
		/// </summary>
		public override LayoutNode2 Accept(Dictionary<object, object> map)
		{
			return this.CreateCopy();
		}
	}

internal sealed class ElementNode3 : PageElement, IStyleSource
{
	private readonly CellState2 state;

	private ShapeLineFormat formatting;

	private OverlayOptions overlay;

	/// <summary>
	/// Only AllowGaps and Absolute are accepted; any other kind throws ArgumentException, so Kind
	/// always returns one of those two.
	/// </summary>
	internal ElementNode3(CellState2 state)
	{
		switch (state)
		{
		case CellState2.AllowGaps:
		case CellState2.Absolute:
			this.state = state;
			return;
		}
		throw new ArgumentException(StringTable.cgza(1247251393));
	}

	/// <summary>
	/// MemberwiseClone is used whatever deep is, so the copy shares its formatting and overlay
	/// objects with the original.
	/// </summary>
	internal override ShapeAdapter ShallowCopy(bool deep, INodeObserver observer)
	{
		return (ShapeAdapter)MemberwiseClone();
	}

	internal override CellState2 Kind()
	{
		return state;
	}

	public ShapeLineFormat Theme()
	{
		return formatting;
	}

	public void Formatting(ShapeLineFormat value)
	{
		formatting = value;
	}

	OverlayOptions IStyleSource.Color()
	{
		return overlay;
	}

	void IStyleSource.agnj(OverlayOptions value)
	{
		overlay = value;
	}
}

internal sealed class PrimaryKeyHalves
{
	/// <summary>
	/// Both arrays are kept by reference as passed; later changes to the caller's arrays show
	/// through.
	/// </summary>
	internal byte[] FirstBytes;

	internal byte[] SecondBytes;

	internal PrimaryKeyHalves(byte[] first, byte[] second)
	{
		FirstBytes = first;
		SecondBytes = second;
	}
}

internal static class XmlFieldResolver
{
	/// <summary>
	/// The document is loaded first, through the context cache when one is given, and only then is
	/// a cached node list for the same key and path checked. An empty result can trigger a retry
	/// with a reformatted path, and a namespaced first hit triggers a re-query with a
	/// prefix-qualified path. Any exception is swallowed, and whatever list was held at that moment
	/// is returned, at worst the empty initial list.
	/// </summary>
	internal static IList<XmlNode> SelectNodes(byte[] data, string xpath, string prefixMappings, string documentKey, CustomXmlMappingContext context)
	{
		IList<XmlNode> nodes = new List<XmlNode>();
		try
		{
			XmlDocument document = LoadDocument(data, documentKey, context);
			if (context != null && context.cvum(documentKey, xpath))
			{
				return context.cvul(documentKey, xpath);
			}
			IDictionary<string, string> namespaces = XmlFieldResolver.ParseNamespaces(prefixMappings);
			nodes = NodeCopier2.SelectNodeList(document.DocumentElement, xpath, namespaces);
			// Retries with the formatted path only when nothing matched and the path lacks the
			// given prefix, so an already prefixed path is never rewritten twice.
			if (nodes.Count == 0 && !xpath.StartsWith(StringTable.cgza(1247108831), StringComparison.Ordinal))
			{
				nodes = NodeCopier2.SelectNodeList(document.DocumentElement, string.Format(StringTable.cgza(1247210197), (object)xpath), namespaces);
			}
			if (XmlFieldResolver.HasNamespacedNodes(nodes))
			{
				// When no mapping points at the compared namespace, the prefix stays empty and the
				// qualified path is formatted with an empty string.
				string prefix = string.Empty;
				foreach (KeyValuePair<string, string> mapping in namespaces)
				{
					if (StringTable.cgza(1246938423) == mapping.Value)
					{
						prefix = mapping.Key;
						break;
					}
				}
				string qualifiedXPath = string.Format(StringTable.cgza(1246938351), (object)xpath, (object)prefix);
				nodes = NodeCopier2.SelectNodeList(document.DocumentElement, qualifiedXPath, namespaces);
			}
			// Stores the final list, after any retries, under the document key and path, so the
			// next call with the same pair returns it without re-querying.
			if (context != null)
			{
				context.cvul(documentKey, xpath, nodes);
			}
			return nodes;
		}
		catch
		{
			return nodes;
		}
	}

	/// <summary>
	/// Without a namespaced first node only the first node's text is returned. With one, every
	/// node's text is joined, with the separator placed between items but not after the last; three
	/// nodes a, b, c give a, separator, b, separator, c.
	/// </summary>
	internal static string JoinText(IList<XmlNode> nodes)
	{
		if (nodes.Count == 0)
		{
			return string.Empty;
		}
		if (!XmlFieldResolver.HasNamespacedNodes(nodes))
		{
			return nodes[0].InnerText;
		}
		StringBuilder builder = new StringBuilder();
		int count = nodes.Count;
		for (int i = 0; i < count; i++)
		{
			builder.Append(nodes[i].InnerText);
			if (i != count - 1)
			{
				builder.Append(StringTable.cgza(1247207946));
			}
		}
		return builder.ToString();
	}

	/// <summary>
	/// Only the first node is examined, so a mixed list is judged by its head; an empty list gives
	/// false.
	/// </summary>
	internal static bool HasNamespacedNodes(IList<XmlNode> nodes)
	{
		if (nodes.Count > 0)
		{
			return nodes[0].NamespaceURI == StringTable.cgza(1246938423);
		}
		return false;
	}

	/// <summary>
	/// Builds a skeleton document that contains exactly the elements named in the path, then runs
	/// the path against it. A path such as /p:a/p:b[1] splits into an empty step, p:a and p:b[1].
	/// The empty step is skipped, so elements a and b are opened and then closed in reverse order.
	/// </summary>
	internal static IList<XmlNode> SelectByPath(string path, string prefixMappings)
	{
		MemoryStream stream = new MemoryStream();
		XmlDocumentWriter writer = new XmlDocumentWriter((Stream)stream, true);
		IDictionary<string, string> dictionary = XmlFieldResolver.ParseNamespaces(prefixMappings);
		string[] array = path.Split(new char[1] { '/' });
		writer.WriteStartDocument();
		string[] array2 = array;
		foreach (string text in array2)
		{
			if (!string.IsNullOrEmpty(text))
			{
				writer.WriteStartElement(XmlFieldResolver.GetLocalPart(text));
				string namespaceUri = XmlFieldResolver.GetNamespaceUri(text, dictionary);
				// A namespace attribute is written only when the step's prefix maps to a non-empty
				// URI.
				if (!string.IsNullOrEmpty(namespaceUri))
				{
					writer.WriteAttribute(StringTable.cgza(1247149411), namespaceUri);
				}
			}
		}
		// The array is reversed in place so that the end tags close the innermost element first
		// and the output stays well formed.
		Array.Reverse((Array)array);
		array2 = array;
		foreach (string text2 in array2)
		{
			if (!string.IsNullOrEmpty(text2))
			{
				writer.WriteEndElement(XmlFieldResolver.GetLocalPart(text2));
			}
		}
		writer.FinishDocument();
		// Rewinds the stream, which the writer left at its end, so the loader reads from the first
		// byte.
		stream.Position = 0L;
		return NodeCopier2.SelectNodeList(NodeCopier2.LoadXmlDocument((Stream)stream, true).DocumentElement, path, dictionary);
	}

	/// <summary>
	/// Returns null for an empty mapping string rather than an empty dictionary. Otherwise the
	/// string is wrapped and parsed, and each attribute of the owner element becomes a
	/// prefix-to-URI entry. A repeated prefix makes Dictionary.Add throw.
	/// </summary>
	private static IDictionary<string, string> ParseNamespaces(string prefixMappings)
	{
		if (!StringHelper.HasContent(prefixMappings))
		{
			return null;
		}
		BoolParser parser = new BoolParser(StringTable.cgza(1246938307) + prefixMappings + StringTable.cgza(1246938240), (IDictionary<string, string>)null);
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		parser.MoveToOwnerElement();
		while (parser.HasNextAttributeSkipping(false))
		{
			dictionary.Add(parser.GetLocalName(), parser.GetValue());
		}
		return dictionary;
	}

	/// <summary>
	/// The parsed document is cached per documentKey, so later calls with the same key ignore data
	/// and reuse the first parse.
	/// </summary>
	private static XmlDocument LoadDocument(byte[] data, string documentKey, CustomXmlMappingContext context)
	{
		if (context != null && context.cvum(documentKey))
		{
			return context.cvul(documentKey);
		}
		XmlDocument xmlDocument = NodeCopier2.LoadXmlDocument((Stream)new MemoryStream(data), true);
		if (context != null)
		{
			context.cvul(documentKey, xmlDocument);
		}
		return xmlDocument;
	}

	/// <summary>
	/// Takes the segment after the first colon, then cuts it at the first bracket, so w:p[2] gives
	/// p.
	/// </summary>
	private static string GetLocalPart(string step)
	{
		string text = step;
		if (step.Contains(StringTable.cgza(1247032332)))
		{
			text = step.Split(new char[1] { ':' })[1];
		}
		if (text.Contains(StringTable.cgza(1247211564)))
		{
			text = text.Split(new char[1] { '[' })[0];
		}
		return text;
	}

	/// <summary>
	/// The prefix is the segment before the colon. A prefix that is not in the dictionary gives an
	/// empty string, which the caller treats as no namespace.
	/// </summary>
	private static string GetNamespaceUri(string step, IDictionary<string, string> namespaces)
	{
		string text = string.Empty;
		if (step.Contains(StringTable.cgza(1247032332)))
		{
			text = step.Split(new char[1] { ':' })[0];
		}
		if (namespaces != null && namespaces.TryGetValue(text, out var value))
		{
			return value;
		}
		return string.Empty;
	}
}

internal sealed class ReferenceTarget
{
	private string fontName;

	private FontFamily fontFamily;

	private bool bold;

	private bool italic;

	private UnderlineKind underline;

	private bool strikeThrough;

	private bool outline;

	private bool shadow;

	private ColorValue color;

	private double fontSize;

	private QyrKind shading;

	private string styleName;

	/// <summary>
	/// Starts at -1 so that targets built from a name and size alone differ from any font-derived
	/// locale.
	/// </summary>
	private int localeId = -1;

	private ReferenceTarget()
	{
	}

	/// <summary>
	/// Sets only the name and size; every other field keeps its default, including locale -1.
	/// </summary>
	internal ReferenceTarget(string name, double size)
	{
		SetFontName(name);
		SetFontSize(size);
	}

	/// <summary>
	/// Bidi or complex-script fonts take their locale, bold, italic and size from the Bi
	/// properties, and all others from the plain ones. Single and double strike-through both set
	/// the one strike flag. A theme color is resolved against the document theme. The font family
	/// is set only when the document has font info for the chosen name.
	/// </summary>
	internal static ReferenceTarget FromFont(Font font, Document document, ScriptClass script)
	{
		string name = ReferenceTarget.GetFontNameForScript(font, script);
		FontInfo fontInfo = document.FontInfos[name];
		ReferenceTarget target = new ReferenceTarget();
		bool flag = font.Bidi || font.ComplexScript;
		target.SetFontName(name);
		target.SetLocaleId(CharEscaper.equg(flag ? font.LocaleIdBi : font.LocaleId));
		target.SetBold(flag ? font.BoldBi : font.Bold);
		target.SetItalic(flag ? font.ItalicBi : font.Italic);
		target.SetUnderline(ReferenceTarget.ToUnderlineKind(font.Underline));
		target.SetStrikeThrough(font.StrikeThrough || font.DoubleStrikeThrough);
		target.SetOutline(font.Outline);
		target.SetShadow(font.Shadow);
		if (font.ThemeColor != ThemeColor.None)
		{
			target.SetColor(ThemeColorResolver.ResolveThemeColor(font.ffwr(500), font.ffwr(520), font.ffwr(510), document.Theme));
		}
		else
		{
			target.SetColor(font.ffwt());
		}
		if (fontInfo != null)
		{
			target.SetFontFamily(fontInfo.Family);
		}
		target.SetFontSize(flag ? font.SizeBi : font.Size);
		target.SetShading(font.ffwz());
		return target;
	}

	/// <summary>
	/// An exact runtime type match is required. Font sizes are compared through MathUtil.adyf with
	/// 0.01 instead of ==, and every other field must be exactly equal, with the style name checked
	/// last.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (object.ReferenceEquals(this, obj))
		{
			return true;
		}
		if (!object.Equals(obj.GetType(), typeof(ReferenceTarget)))
		{
			return false;
		}
		ReferenceTarget other = (ReferenceTarget)obj;
		if (other.GetFontName() == GetFontName() && other.GetLocaleId() == GetLocaleId() && other.GetFontFamily() == GetFontFamily() && other.GetBold() == GetBold() && other.GetItalic() == GetItalic() && other.GetUnderline() == GetUnderline() && other.GetStrikeThrough() == GetStrikeThrough() && other.GetOutline() == GetOutline() && other.GetShadow() == GetShadow() && other.GetColor() == GetColor() && MathUtil.adyf(other.GetFontSize(), GetFontSize(), 0.01) && other.GetShading() == GetShading())
		{
			return other.GetStyleName() == GetStyleName();
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Combines each field in the same order as Equals, except the font size, which Equals
		// compares with a tolerance, multiplying by 397 and XORing in the next hash, so equal
		// targets give equal codes. Null name, color or style name contribute 0.
		return (((((((((((GetFontName() != null ? GetFontName().GetHashCode() : 0) * 397 ^ localeId) * 397 ^ (int)GetFontFamily()) * 397 ^ GetBold().GetHashCode()) * 397 ^ GetItalic().GetHashCode()) * 397 ^ (int)GetUnderline()) * 397 ^ GetStrikeThrough().GetHashCode()) * 397 ^ GetOutline().GetHashCode()) * 397 ^ GetShadow().GetHashCode()) * 397 ^ ((GetColor() == null) ? 0 : GetColor().GetHashCode())) * 397 ^ (int)GetShading()) * 397 ^ (GetStyleName() != null ? GetStyleName().GetHashCode() : 0);
	}

	/// <summary>
	/// Any script value not listed, including the default, falls back to the ASCII font name.
	/// </summary>
	private static string GetFontNameForScript(Font font, ScriptClass script)
	{
		switch (script)
		{
		case ScriptClass.Other:
			return font.NameOther;
		case ScriptClass.FarEast:
			return font.NameFarEast;
		case ScriptClass.ComplexScript:
			return font.NameBi;
		default:
			return font.NameAscii;
		}
	}

	/// <summary>
	/// Collapses underline styles into three kinds: None gives 0, Double and WavyDouble give 2, and
	/// every other style gives 1.
	/// </summary>
	private static UnderlineKind ToUnderlineKind(Underline value)
	{
		switch (value)
		{
		case Underline.None:
			return (UnderlineKind)0;
		case Underline.Double:
		case Underline.WavyDouble:
			return (UnderlineKind)2;
		default:
			return (UnderlineKind)1;
		}
	}

	internal string GetFontName()
	{
		return fontName;
	}

	private void SetFontName(string value)
	{
		fontName = value;
	}

	internal int GetLocaleId()
	{
		return localeId;
	}

	private void SetLocaleId(int value)
	{
		localeId = value;
	}

	internal FontFamily GetFontFamily()
	{
		return fontFamily;
	}

	private void SetFontFamily(FontFamily value)
	{
		fontFamily = value;
	}

	internal bool GetBold()
	{
		return bold;
	}

	private void SetBold(bool value)
	{
		bold = value;
	}

	internal bool GetItalic()
	{
		return italic;
	}

	private void SetItalic(bool value)
	{
		italic = value;
	}

	internal UnderlineKind GetUnderline()
	{
		return underline;
	}

	private void SetUnderline(UnderlineKind value)
	{
		underline = value;
	}

	internal bool GetStrikeThrough()
	{
		return strikeThrough;
	}

	private void SetStrikeThrough(bool value)
	{
		strikeThrough = value;
	}

	internal bool GetOutline()
	{
		return outline;
	}

	private void SetOutline(bool value)
	{
		outline = value;
	}

	internal bool GetShadow()
	{
		return shadow;
	}

	private void SetShadow(bool value)
	{
		shadow = value;
	}

	internal ColorValue GetColor()
	{
		return color;
	}

	private void SetColor(ColorValue value)
	{
		color = value;
	}

	internal double GetFontSize()
	{
		return fontSize;
	}

	internal void SetFontSize(double value)
	{
		fontSize = value;
	}

	internal QyrKind GetShading()
	{
		return shading;
	}

	private void SetShading(QyrKind value)
	{
		shading = value;
	}

	internal string GetStyleName()
	{
		return styleName;
	}

	private void SetStyleName(string value)
	{
		styleName = value;
	}

	/// <summary>
	/// Only bold and italic carry over; underline and strike-through are left out of the returned
	/// style.
	/// </summary>
	internal FontStyle ToDrawingFontStyle()
	{
		FontStyle fontStyle = FontStyle.Regular;
		if (GetBold())
		{
			fontStyle |= FontStyle.Bold;
		}
		if (GetItalic())
		{
			fontStyle |= FontStyle.Italic;
		}
		return fontStyle;
	}
}

internal sealed class HeaderFooterContext
{
	private readonly HeaderFooterOwner owner;

	private readonly HeaderFooterType headerFooterType;

	private readonly Section section;

	private bool prepared;

	internal HeaderFooterContext(HeaderFooterOwner owner, HeaderFooterType headerFooterType, Section section)
	{
		this.owner = owner;
		this.headerFooterType = headerFooterType;
		this.section = section;
	}

	/// <summary>
	/// One-way switch: nothing in this class clears the prepared flag again.
	/// </summary>
	internal void Prepare()
	{
		SetPrepared(true);
	}

	internal HeaderFooterOwner GetOwner()
	{
		return owner;
	}

	internal HeaderFooterType GetHeaderFooterType()
	{
		return headerFooterType;
	}

	internal Section GetSection()
	{
		return section;
	}

	internal bool IsPrepared()
	{
		return prepared;
	}

	private void SetPrepared(bool value)
	{
		prepared = value;
	}
}

internal sealed class BoundsInfo
{
	private readonly List<ColumnTerm> items;

	public BoundsInfo()
	{
		items = new List<ColumnTerm>();
	}

	public void AddItem(ColumnTerm item)
	{
		GetItems().Add(item);
	}

	/// <summary>
	/// Adds cquq of every item for the same key and flag; an empty list gives 0.
	/// </summary>
	public double SumContribution(ushort key, bool flag)
	{
		double num = 0.0;
		foreach (ColumnTerm item in GetItems())
		{
			num += item.cquq(key, flag);
		}
		return num;
	}

	public List<ColumnTerm> GetItems()
	{
		return items;
	}

	public bool IsEmpty()
	{
		return GetItems().Count == 0;
	}
}

internal sealed class BinaryArithmetic
{
	public BinaryArithmetic()
	{
	}

	/// <summary>
	/// Seventeen 32-bit words, little-endian by word: sixteen full words plus 511 in the top word,
	/// so all 521 low bits are set. Every element keeps its top word at 9 bits or fewer.
	/// </summary>
	internal static readonly uint[] Modulus = new uint[17]
	{
		uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue,
		uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, uint.MaxValue, 511u
	};

	/// <summary>
	/// The low 16 words go through the helper, and its carry is added to both top words. When that
	/// top sum is above 511, or exactly 511 with the cefq check against Modulus true, the value is
	/// folded by cefp and masked back to 9 bits.
	/// </summary>
	public static void Add(uint[] x, uint[] y, uint[] z)
	{
		uint num = ArrayOps.cefj(16, x, y, z);
		uint num2 = num + x[16] + y[16];
		if (num2 > 511 || (num2 == 511 && ArrayOps.cefq(16, z, BinaryArithmetic.Modulus)))
		{
			num2 += ArrayOps.cefp(16, z);
			num2 &= 0x1FF;
		}
		z[16] = num2;
	}

	public static void Add(uint[] x, uint[] z)
	{
		// In-place form of the three-argument Add: z is both an operand and the result.
		uint num = ArrayOps.cefl(16, x, z);
		uint num2 = num + x[16];
		if (num2 > 511 || (num2 == 511 && ArrayOps.cefq(16, z, BinaryArithmetic.Modulus)))
		{
			num2 += ArrayOps.cefp(16, z);
			num2 &= 0x1FF;
		}
		z[16] = num2;
	}

	public static uint[] ReadElement(BigNumber2 value)
	{
		// Reads the number into a 521-bit, 17-word array and applies cefn once when the cefq check
		// against Modulus holds.
		uint[] array = ArrayOps.cefj(521, value);
		if (ArrayOps.cefq(17, array, BinaryArithmetic.Modulus))
		{
			ArrayOps.cefn(17, array);
		}
		return array;
	}

	public static void Halve(uint[] x, uint[] z)
	{
		uint num = x[16];
		uint num2 = ArrayOps.cefj(16, x, num, z);
		// The shifted top word is ORed with the helper's returned word shifted right by 23, which
		// keeps the result within 9 bits.
		z[16] = (num >> 1) | (num2 >> 23);
	}

	public static void Negate(uint[] x, uint[] z)
	{
		FieldInverter.doaf(BinaryArithmetic.Modulus, x, z);
	}

	/// <summary>
	/// Returns -1 for zero and 0 otherwise, so callers test against 0. OR-ing all words leaves 0
	/// only for zero, and (num &gt;&gt; 1) | (num &amp; 1) clears the top bit while keeping any set
	/// bit. For zero, num - 1 wraps to all ones, which is -1 as an int, and the arithmetic shift
	/// keeps -1; for num 1, it gives 0.
	/// </summary>
	public static int IsZero(uint[] x)
	{
		uint num = 0u;
		for (int i = 0; i < 17; i++)
		{
			num |= x[i];
		}
		num = (num >> 1) | (num & 1);
		return (int)(num - 1) >> 31;
	}

	/// <summary>
	/// Allocates a fresh 33-word buffer on every call; the WithTemp variant lets hot loops reuse
	/// one.
	/// </summary>
	public static void Multiply(uint[] x, uint[] y, uint[] z)
	{
		uint[] array = ArrayOps.cefj(33);
		BinaryArithmetic.MultiplyWide(x, y, array);
		BinaryArithmetic.Reduce(array, z);
	}

	/// <summary>
	/// temp must hold at least 33 words and is overwritten.
	/// </summary>
	public static void MultiplyWithTemp(uint[] x, uint[] y, uint[] z, uint[] temp)
	{
		BinaryArithmetic.MultiplyWide(x, y, temp);
		BinaryArithmetic.Reduce(temp, z);
	}

	public static void NegateConditional(uint[] x, uint[] z)
	{
		// A zero input is processed with Modulus as both operands instead of x.
		if (BinaryArithmetic.IsZero(x) != 0)
		{
			ArrayOps.cefo(17, BinaryArithmetic.Modulus, BinaryArithmetic.Modulus, z);
		}
		else
		{
			ArrayOps.cefo(17, BinaryArithmetic.Modulus, x, z);
		}
	}

	public static void GenerateRandom(RandomSource random, uint[] z)
	{
		// 68 bytes fill exactly 17 words. The top word is masked to 9 bits, and the draw repeats
		// while the cefs comparison of z with Modulus returns zero.
		byte[] array = new byte[68];
		do
		{
			random.NextBytes(array);
			ByteWordConverter.bxnj(array, 0, z, 0, 17);
			z[16] &= 511u;
		}
		while (ArrayOps.cefs(17, z, BinaryArithmetic.Modulus) == 0);
	}

	public static void GenerateNonZero(RandomSource random, uint[] z)
	{
		// Repeats whole draws until IsZero reports a non-zero element.
		do
		{
			BinaryArithmetic.GenerateRandom(random, z);
		}
		while (BinaryArithmetic.IsZero(z) != 0);
	}

	/// <summary>
	/// xx is a 33-word double-width product. The shifts by 9 and 23 line up the bits above position
	/// 521 with the low words. Because the modulus is 2^521 - 1, those high bits count as 1 each
	/// time they pass 2^521, so they are added into the low part and the usual 9-bit top check
	/// finishes the reduction.
	/// </summary>
	public static void Reduce(uint[] xx, uint[] z)
	{
		uint num = xx[32];
		uint num2 = ArrayOps.cefj(16, xx, 16, 9, num, z, 0) >> 23;
		num2 += num >> 9;
		num2 += ArrayOps.cefj(16, xx, z);
		if (num2 > 511 || (num2 == 511 && ArrayOps.cefq(16, z, BinaryArithmetic.Modulus)))
		{
			num2 += ArrayOps.cefp(16, z);
			num2 &= 0x1FF;
		}
		z[16] = num2;
	}

	public static void ReduceInPlace(uint[] z)
	{
		uint num = z[16];
		// Whatever sits above bit 9 of the top word is added back at the bottom, and the top word
		// keeps its low 9 bits.
		uint num2 = ArrayOps.cefk(16, num >> 9, z) + (num & 0x1FF);
		if (num2 > 511 || (num2 == 511 && ArrayOps.cefq(16, z, BinaryArithmetic.Modulus)))
		{
			num2 += ArrayOps.cefp(16, z);
			num2 &= 0x1FF;
		}
		z[16] = num2;
	}

	public static void Square(uint[] x, uint[] z)
	{
		uint[] array = ArrayOps.cefj(33);
		BinaryArithmetic.SquareWide(x, array);
		BinaryArithmetic.Reduce(array, z);
	}

	public static void SquareWithTemp(uint[] x, uint[] z, uint[] temp)
	{
		BinaryArithmetic.SquareWide(x, temp);
		BinaryArithmetic.Reduce(temp, z);
	}

	/// <summary>
	/// Squares at least once: count 3 gives three squarings, and count 0 or 1 still gives one,
	/// because the loop tests after a pre-decrement.
	/// </summary>
	public static void SquareRepeated(uint[] x, int count, uint[] z)
	{
		uint[] temp = ArrayOps.cefj(33);
		BinaryArithmetic.SquareWide(x, temp);
		BinaryArithmetic.Reduce(temp, z);
		while (--count > 0)
		{
			BinaryArithmetic.SquareWide(z, temp);
			BinaryArithmetic.Reduce(temp, z);
		}
	}

	public static void SquareRepeatedWithTemp(uint[] x, int count, uint[] z, uint[] temp)
	{
		BinaryArithmetic.SquareWide(x, temp);
		BinaryArithmetic.Reduce(temp, z);
		while (--count > 0)
		{
			BinaryArithmetic.SquareWide(z, temp);
			BinaryArithmetic.Reduce(temp, z);
		}
	}

	public static void Subtract(uint[] x, uint[] y, uint[] z)
	{
		// The signed sum of the low-word result and the top-word difference goes negative on
		// borrow. The cefk correction is then added and the value masked back to 9 bits.
		int num = ArrayOps.cefo(16, x, y, z) + (int)(x[16] - y[16]);
		if (num < 0)
		{
			num += ArrayOps.cefk(16, z);
			num &= 0x1FF;
		}
		z[16] = (uint)num;
	}

	public static void Double(uint[] x, uint[] z)
	{
		uint num = x[16];
		// The top word shifted left by 23 passes its bits to the helper, and the doubled top word
		// is masked to 9 bits.
		uint num2 = ArrayOps.cefk(16, x, num << 23, z) | (num << 1);
		z[16] = num2 & 0x1FF;
	}

	protected static void MultiplyWide(uint[] x, uint[] y, uint[] zz)
	{
		WordArrayOps.Multiply(x, y, zz);
		uint num = x[16];
		uint num2 = y[16];
		// The top-word cross terms and num * num2 go into the last word; with both tops at most
		// 511 the product is at most 261121, well within a uint.
		zz[32] = ArrayOps.cefj(16, num, y, num2, x, zz, 16) + num * num2;
	}

	protected static void SquareWide(uint[] x, uint[] zz)
	{
		WordArrayOps.Square(x, zz);
		uint num = x[16];
		// num << 1 stands for the doubled cross term of the top word with the low words; num * num
		// is at most 261121.
		zz[32] = ArrayOps.cefk(16, num << 1, x, 0, zz, 16) + num * num;
	}
}

internal sealed class FormFieldLayout2 : ControlPainter
{
	private readonly ListBoxOleControl listBox;

	public FormFieldLayout2(DocumentBase document, ListBoxOleControl listBox)
		: base(document, listBox)
	{
		this.listBox = listBox;
	}

	/// <summary>
	/// The mark is drawn before the text, after brkq and brks.
	/// </summary>
	protected override void LayoutContent()
	{
		brkq();
		brks();
		DrawMark();
		DrawText();
	}

	private void DrawText()
	{
		float num = ((listBox.BackColor() == CheckStyle.Option) ? 18 : 9);
		RectangleF rectangleF = RectangleF.FromLTRB(brkp().Left + num, brkp().Top, brkp().Right, brkp().Bottom);
		brkm.bwow(ShapeBounds.ahac(listBox, brkl).ahac(rectangleF));
	}

	private void DrawMark()
	{
		// No mark is drawn when BackColor() is 0. Otherwise ForeColor() 0 picks the check-box mark
		// and any other value picks the option mark.
		if (listBox.BackColor() != 0)
		{
			if (listBox.ForeColor() == 0)
			{
				DrawCheckBoxMark();
			}
			else
			{
				DrawOptionMark();
			}
		}
	}

	private void DrawOptionMark()
	{
		// A 9 by 9 box set 3 units in from the top-left of brkp().
		RectangleF rectF = new RectangleF(brkp().Left + 3f, brkp().Top + 3f, 9f, 9f);
		brkm.bwow(CheckPainter.dcil(rectF, false, (FontFlagValue)1));
	}

	private void DrawCheckBoxMark()
	{
		RectangleF rectF = new RectangleF(brkp().Left + 3f, brkp().Top + 3f, 9f, 9f);
		brkm.bwow(CheckPainter.dcik(rectF, false, (FontFlagValue)1));
	}
}

internal sealed class DefaultLabel : ComponentBase3
{
	internal DefaultLabel()
		: base(StringTable.cgza(1247611716), StringTable.cgza(1247618333), StringTable.cgza(1247618364), StringTable.cgza(1247618302))
	{
	}
}

internal sealed partial class SequenceElement : DocumentHandleBase
{
	private readonly GeneralName identifier;

	private readonly NamedCodeEntry parameters;

	private readonly ValueList2 extensions;

	/// <summary>
	/// The extension array is passed as a base-typed array, and the stored list is built from it at
	/// construction time.
	/// </summary>
	public SequenceElement(GeneralName identifier, NamedCodeEntry parameters, ExtensionItem[] extensions)
	{
		this.identifier = identifier;
		this.parameters = parameters;
		DocumentHandleBase[] items = extensions;
		this.extensions = ItemList2.CreateFromItems(items);
	}

	/// <summary>
	/// null gives null, and an existing SequenceElement is returned as the same instance; any other
	/// value goes through ValueList2.brye, which decides what it accepts.
	/// </summary>
	public static SequenceElement FromObject(object value)
	{
		if (value == null)
		{
			return null;
		}
		if (value is SequenceElement result)
		{
			return result;
		}
		return new SequenceElement(ValueList2.brye(value));
	}

	public static SequenceElement Read(ValueSource2 source, bool explicitly)
	{
		return new SequenceElement(ValueList2.brye(source, explicitly));
	}

	public static SequenceElement ReadOptional(ValueSource2 source, bool explicitly)
	{
		return new SequenceElement(ValueList2.bryf(source, explicitly));
	}

	public GeneralName GetIdentifier()
	{
		return identifier;
	}

	public NamedCodeEntry GetParameters()
	{
		return parameters;
	}

	/// <summary>
	/// Adds the identifier with numbers 0 and 1 for the parameters, each with flag true, then
	/// appends the extension list through the one-argument overload. The order is fixed.
	/// </summary>
	public override Asn1Object GetDataHandle()
	{
		ItemList list = new ItemList(3);
		list.acer(true, 0, (DocumentHandleBase)identifier);
		list.acer(true, 1, (DocumentHandleBase)parameters);
		list.acer((DocumentHandleBase)extensions);
		return new ItemList2(list);
	}
}

internal sealed class InstructionEmitter
{
	private readonly BinaryPacketWriter writer;

	internal InstructionEmitter(BinaryPacketWriter writer)
	{
		this.writer = writer;
	}

	/// <summary>
	/// The branch emitter is opened with the image's three values, then the header is written. The
	/// three emitter calls each precede their own element kind, 176, 177 and 178 in that order, so
	/// reordering them changes the emitted stream.
	/// </summary>
	internal void EmitWrapped(ImageNode2 image)
	{
		BranchEmitter emitter = new BranchEmitter(writer);
		emitter.angd(image.zwf(), image.zwh(), image.zwd());
		EmitHeader();
		emitter.angd();
		GetWriter().WriteElementKind((ElementKind3)176);
		emitter.ange();
		GetWriter().WriteElementKind((ElementKind3)177);
		emitter.angf();
		GetWriter().WriteElementKind((ElementKind3)178);
	}

	/// <summary>
	/// Always writes the same three values: tagged byte 2, command code 3 and element kind 106.
	/// </summary>
	private void EmitHeader()
	{
		GetWriter().WriteTaggedByte((byte)2);
		GetWriter().WriteCommandCode((CommandCode2)3);
		GetWriter().WriteElementKind((ElementKind3)106);
	}

	private BinaryPacketWriter GetWriter()
	{
		return writer;
	}
}

internal sealed class CellWidthCalculator
{
	private readonly bool allowAutoFit;

	private readonly bool isInTextBox;

	private readonly bool hasAnchor;

	private readonly LayoutMode3 layoutMode;

	private readonly bool isFixedLayout;

	private int computedWidth;

	private readonly int[] minimumWidths;

	private readonly ColumnWidthLayout layout;

	/// <summary>
	/// Reads every flag from the paragraph once up front, and builds the layout with the preferred
	/// width from GetPreferredWidth plus the paragraph's measures converted through
	/// UnitConverter4.dosb.
	/// </summary>
	private CellWidthCalculator(ParagraphStyle paragraph, ColumnCollection columns, int[] minimumWidths)
	{
		allowAutoFit = paragraph.actd();
		isInTextBox = paragraph.azwk().ydm() == StoryType.Textbox;
		hasAnchor = paragraph.acsk().bwxv().bvbr() != null;
		isFixedLayout = paragraph.bjut().dleg();
		this.minimumWidths = minimumWidths;
		layoutMode = paragraph.bjut().dlea();
		int num = GetPreferredWidth(paragraph);
		bool flag = paragraph.bjut().dleh();
		layout = new ColumnWidthLayout(columns, flag, num, 0, paragraph.acse().cnak(), UnitConverter4.dosb(paragraph.acse().cnac()), UnitConverter4.dosb(paragraph.acse().cnag()));
	}

	/// <summary>
	/// One calculator per call; the result is whether the layout reports overflow after fitting.
	/// </summary>
	internal static bool Calculate(ParagraphStyle paragraph, ColumnCollection columns, int[] minimumWidths)
	{
		CellWidthCalculator calculator = new CellWidthCalculator(paragraph, columns, minimumWidths);
		return calculator.Run();
	}

	/// <summary>
	/// Percent widths are computed first because ComputeWidth adds to their total. When the layout
	/// auto-fits, the computed width is replaced by FixedTotal before fitting against the minimum
	/// total stored in ComputeWidth.
	/// </summary>
	private bool Run()
	{
		int num = GetLayout().ComputePercentWidths();
		int num2 = ComputeWidth(num);
		if (GetLayout().IsAutoFit())
		{
			num2 = GetLayout().FixedTotal();
		}
		GetLayout().FitToWidth(num2, GetComputedWidth());
		return GetLayout().IsOverflowed();
	}

	/// <summary>
	/// Cells use their own width, text boxes their box width, and headers or footers the matching
	/// box width, falling back to the paragraph's cnaj when no box matches. cnal is added in every
	/// case.
	/// </summary>
	internal static int GetPreferredWidth(ParagraphStyle paragraph)
	{
		LayoutItem4 item = paragraph.acsk().bwxv().bvbs();
		int num;
		switch (item.GetSectionKind())
		{
		case DocumentPartKinds.Cell:
			num = UnitConverter4.dosb(item.aqhu());
			break;
		case DocumentPartKinds.HeaderFooter:
		{
			BoxInfo box = CellWidthCalculator.FindMatchingBox((LayoutRow)(object)item);
			num = ((box == null) ? paragraph.acse().cnaj() : UnitConverter4.dosb(box.bycy()));
			break;
		}
		case DocumentPartKinds.TextBox:
			num = UnitConverter4.dosb(item.bycy());
			break;
		default:
			num = paragraph.acse().cnaj();
			break;
		}
		return num + paragraph.acse().cnal();
	}

	/// <summary>
	/// First walks forward from the box's section to the first section whose story holder has the
	/// same story type; null when none has it. It then scans every section from the start through
	/// that one, checking up to three boxes per section along the epqg chain. A match in a later
	/// section overwrites an earlier one.
	/// </summary>
	private static BoxInfo FindMatchingBox(LayoutRow row)
	{
		bool flag = row.IsRowBased();
		BoxInfo box = row.GetLayoutContext();
		if (box == null)
		{
			return null;
		}
		StoryType storyType = TabStopList2.ehcs(box, flag);
		SectionLayout section = box.blbf();
		while (section != null)
		{
			if (section.dxrg() != null && section.dxrg().ehcr(null, storyType, false) != null)
			{
				break;
			}
			section = section.dxqz();
		}
		if (section == null)
		{
			return null;
		}
		BoxInfo result = null;
		SectionLayout end = section.dxqz();
		for (section = box.blbf(); !object.ReferenceEquals(section, end); section = section.dxqz())
		{
			BoxInfo candidate = section.dxqs();
			if (candidate.bydd())
			{
				candidate = candidate.epqg();
			}
			for (int i = 0; i < 3; i++)
			{
				if (object.ReferenceEquals(candidate.blbf(), section))
				{
					StoryType candidateType = TabStopList2.ehcs(candidate, flag);
					if (storyType == candidateType)
					{
						result = candidate;
						break;
					}
				}
				candidate = candidate.epqg();
				if (candidate == null)
				{
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Three cases. If fixed plus auto preferred fits in the table width minus FixedTotal, columns
	/// are scaled up. Otherwise, if the minimum sum is below the table width, extra width is
	/// distributed. Otherwise the minimums win and the table may expand. Example: table 1000,
	/// FixedTotal 200, FixedPreferred 300 and AutoPreferred 400 give 700 below 800, so the target
	/// is 800 - 400 = 400.
	/// </summary>
	private int ComputeWidth(int percentWidth)
	{
		int num = percentWidth;
		int num2 = GetLayout().GetPercentMinimumSum() + GetLayout().AutoMinimum();
		// Stored before any branch, so Run fits against the minimum sum unless the expand path
		// replaces it.
		SetComputedWidth(num2);
		int num3 = GetLayout().FixedPreferred() + GetLayout().AutoPreferred();
		int available = GetLayout().TableWidth() - GetLayout().FixedTotal();
		if (num3 < available)
		{
			bool flag = GetLayout().FixedPreferred() > 0;
			int target;
			int preferred;
			if (flag)
			{
				target = available - GetLayout().AutoPreferred();
				preferred = GetLayout().FixedPreferred();
				num += GetLayout().AutoPreferred();
			}
			else
			{
				target = available;
				preferred = GetLayout().AutoPreferred();
			}
			num += GetLayout().ScaleColumns(target, preferred, flag);
		}
		else if (num2 < GetLayout().TableWidth())
		{
			int used;
			int extra;
			if (GetLayout().PercentPreferred() + GetLayout().AutoPreferred() < available)
			{
				ApplyActiveCounts();
				used = GetLayout().PercentPreferred() + GetLayout().AutoPreferred() + GetLayout().FixedTotal();
				extra = GetLayout().FixedPreferred() - GetLayout().PercentPreferred();
			}
			else
			{
				ApplySecondaryToFree();
				used = GetLayout().PercentPreferred() + GetLayout().FixedMinimum() + GetLayout().FixedTotal();
				extra = GetLayout().AutoPreferred() - GetLayout().FixedMinimum();
			}
			num += GetLayout().DistributeWidth(extra, used, GetLayout().TableWidth(), false);
		}
		else
		{
			// Every active count is reset to the secondary load before the minimum sum is taken as
			// the width.
			ResetActiveCounts();
			num = num2;
			if (CanExpand(num2))
			{
				int startOffset = GetLayout().GetStartOffset();
				// The running offset becomes the sum of the primary loads after each is raised to
				// its minimum width.
				GetLayout().SetRunningOffset(ApplyMinimumWidths());
				int remaining = num2 - GetLayout().RunningOffset();
				num = GetLayout().DistributeWidth(remaining, GetLayout().RunningOffset(), startOffset, true);
				ApplyPrimaryLoads();
				// After distribution, the table width becomes the start offset and the fit target
				// becomes the running offset.
				GetLayout().SetTableWidth(startOffset);
				SetComputedWidth(GetLayout().RunningOffset());
			}
		}
		return num;
	}

	private void ApplyActiveCounts()
	{
		for (int i = 0; i < GetColumns().bqvd(); i++)
		{
			ResourceQuota quota = GetColumns()[i];
			if (!quota.IsBusy() && !quota.IsFree())
			{
				quota.GetCounters().dmjl(quota.ActiveCount());
			}
		}
	}

	/// <summary>
	/// Raises each column's primary load to its entry in minimumWidths and returns the sum of the
	/// loads. minimumWidths must have an entry for every column index or indexing throws.
	/// </summary>
	private int ApplyMinimumWidths()
	{
		int num = 0;
		for (int i = 0; i < GetColumns().bqvd(); i++)
		{
			ResourceQuota quota = GetColumns()[i];
			int num2 = GetMinimumWidths()[i];
			if (quota.PrimaryLoad() < num2)
			{
				quota.GetCounters().dmjk(num2);
			}
			num += quota.PrimaryLoad();
		}
		GetLayout().RunningOffset();
		return num;
	}

	private void ApplySecondaryToFree()
	{
		for (int i = 0; i < GetColumns().bqvd(); i++)
		{
			ResourceQuota quota = GetColumns()[i];
			if (quota.IsFree())
			{
				quota.ActiveCount(quota.SecondaryLoad());
				quota.GetCounters().dmjk(quota.SecondaryLoad());
			}
		}
	}

	private void ResetActiveCounts()
	{
		for (int i = 0; i < GetColumns().bqvd(); i++)
		{
			GetColumns()[i].ActiveCount(GetColumns()[i].SecondaryLoad());
		}
	}

	private void ApplyPrimaryLoads()
	{
		for (int i = 0; i < GetColumns().bqvd(); i++)
		{
			GetColumns()[i].GetCounters().dmjl(GetColumns()[i].PrimaryLoad());
		}
	}

	/// <summary>
	/// Expansion is refused for fixed layouts, for text boxes, for anchored tables whose layout
	/// mode is 11 or lower, when the start offset already reaches the width, or when auto-fit is
	/// off and the table is wider than the start offset.
	/// </summary>
	private bool CanExpand(int width)
	{
		if (IsFixedLayout())
		{
			return false;
		}
		if (IsInTextBox())
		{
			return false;
		}
		if (HasAnchor() && (int)GetLayoutMode() <= 11)
		{
			return false;
		}
		if (GetLayout().GetStartOffset() >= width)
		{
			return false;
		}
		if (!AllowAutoFit() && GetLayout().TableWidth() > GetLayout().GetStartOffset())
		{
			return false;
		}
		return true;
	}

	private ColumnCollection GetColumns()
	{
		return GetLayout().GetColumns();
	}

	private bool AllowAutoFit()
	{
		return allowAutoFit;
	}

	private bool IsInTextBox()
	{
		return isInTextBox;
	}

	private bool HasAnchor()
	{
		return hasAnchor;
	}

	private LayoutMode3 GetLayoutMode()
	{
		return layoutMode;
	}

	private bool IsFixedLayout()
	{
		return isFixedLayout;
	}

	private int GetComputedWidth()
	{
		return computedWidth;
	}

	private void SetComputedWidth(int value)
	{
		computedWidth = value;
	}

	private int[] GetMinimumWidths()
	{
		return minimumWidths;
	}

	private ColumnWidthLayout GetLayout()
	{
		return layout;
	}
}
