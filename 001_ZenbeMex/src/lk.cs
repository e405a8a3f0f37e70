/*
 * Gathers small internal types for text formatting, font loading, image handling, table layout and
 * saving. TextFormat packs paragraph options into one integer of bit flags, alongside an indent
 * and a shading source. FontHeader reads a font record from a binary stream using base-128
 * variable-length integers, and FontFace picks the closest available style variant through a fixed
 * fallback order. ShapeCache re-renders texture brushes that need conversion into PNG bytes and
 * caches those bytes per brush. PostScriptSaver drives a renderer through start, per-page and
 * finish calls, in that order.
 */
#pragma warning disable

using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Numerics;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Versioning;
using System.Security;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Web;
using System.Xml.Schema;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Saving;
using ZenbeMex.Tables;
/// <summary>
/// Value type that stores several options in one int: keep-with-next (bit 1), keep-together (bit
/// 2), non-default line break (bit 4) and non-space leader (bit 8). A seven-bit alignment field
/// sits in bits 4 through 10 (mask 0x7F0). A default instance has all bits clear.
/// </summary>
internal struct TextFormat
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int indent;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int flags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private StyleSource shading;

	/// <summary>
	/// Chosen once from the length of Environment.NewLine; GetLineBreak returns it whenever bit 4
	/// is set.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly string alternateLineBreak = (Environment.NewLine.Length != 2) ? StringTable.GetString(1247103840) : StringTable.GetString(1247032465);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public StyleSource Shading
	{
		readonly get
		{
			return shading;
		}
		set
		{
			shading = value;
		}
	}

	public bool IsKeepWithNext()
	{
		return (flags & 1) != 0;
	}

	public void SetKeepWithNext(bool d)
	{
		if (d)
		{
			flags |= 1;
		}
		else
		{
			flags &= -2;
		}
	}

	/// <summary>
	/// Only two characters can come back: space when bit 8 is clear, tab when it is set. Any
	/// non-space passed to SetLeaderChar sets the bit, so SetLeaderChar('.') reads back as tab.
	/// </summary>
	public readonly char GetLeaderChar()
	{
		if ((flags & 8) == 0)
		{
			return ' ';
		}
		return '\t';
	}

	public void SetLeaderChar(char d)
	{
		ValueTracker.Track(d);
		if (d != ' ')
		{
			flags |= 8;
		}
		else
		{
			flags &= -9;
		}
	}

	/// <summary>
	/// Reads the seven-bit field and passes it through MapAlignment again. Because the mapping
	/// swaps 0 and 2 and keeps other values, a set-then-get round trip returns the original value,
	/// and an all-zero instance reports 2.
	/// </summary>
	public readonly int GetAlignment()
	{
		return MapAlignment((flags & 0x7F0) >> 4);
	}

	public void SetAlignment(int d)
	{
		ValueTracker.Track(d);
		// The mask is the complement of 0x7F0, so it clears bits 4 through 10 before the mapped
		// value is shifted in. Example: SetAlignment(0) stores 2 << 4 = 0x20, and GetAlignment
		// then maps 2 back to 0.
		flags = (flags & -2033) | (MapAlignment(d) << 4);
	}

	/// <summary>
	/// Swaps 0 and 2 and leaves every other value unchanged, so it is its own inverse and serves
	/// both storing and reading.
	/// </summary>
	private static int MapAlignment(int d)
	{
		int result;
		switch (d)
		{
		case 0:
			result = 2;
			break;
		default:
			result = d;
			break;
		case 2:
			result = 0;
			break;
		}
		return result;
	}

	public readonly int GetIndent()
	{
		return indent;
	}

	public void SetIndent(int d)
	{
		// Negative indents are passed to the error reporter; the assignment follows the check.
		if (d < 0)
		{
			ErrorReporter3.ReportError(StringTable.GetString(1247080929));
		}
		indent = d;
	}

	public bool IsKeepTogether()
	{
		return (flags & 2) != 0;
	}

	public void SetKeepTogether(bool d)
	{
		if (d)
		{
			flags |= 2;
		}
		else
		{
			flags &= -3;
		}
	}

	/// <summary>
	/// The string given to SetLineBreak is not kept. Anything other than Environment.NewLine only
	/// sets bit 4, after which this returns the single alternate string.
	/// </summary>
	public string GetLineBreak()
	{
		if ((flags & 4) == 0)
		{
			return Environment.NewLine;
		}
		return alternateLineBreak;
	}

	public void SetLineBreak(string d)
	{
		ValueTracker.Track(d);
		if (d != Environment.NewLine)
		{
			flags |= 4;
		}
		else
		{
			flags &= -5;
		}
	}

	/// <summary>
	/// False only when keep-together is set and keep-with-next is clear (low two bits equal 2);
	/// every other combination counts as the default mode.
	/// </summary>
	internal bool HasDefaultMode()
	{
		return (flags & 3) != 2;
	}
}
/// <summary>
/// Immutable record of a font entry: its name, a bold flag, and the offset and length of its data.
/// It can only be built through ReadFrom.
/// </summary>
internal sealed class FontHeader
{
	private readonly string fontName;

	private readonly bool bold;

	private readonly long dataOffset;

	private readonly long dataLength;

	private FontHeader(string d, bool e, long x, long y)
	{
		fontName = d;
		bold = e;
		dataOffset = x;
		dataLength = y;
	}

	/// <summary>
	/// Reads four fields in a fixed order: a length-prefixed UTF-8 name, a bold flag, a data offset
	/// and a data length, each number encoded as a variable-length integer. The stream must be
	/// positioned at the start of a record. A name length above int.MaxValue aborts with
	/// InvalidOperationException.
	/// </summary>
	internal static FontHeader ReadFrom(BinaryReader d)
	{
		long num = ReadVarLong(d);
		byte[] bytes;
		if (num > int.MaxValue)
		{
			throw new InvalidOperationException(StringTable.GetString(1247605098));
		}
		bytes = d.ReadBytes((int)num);
		// The name is lowercased with the invariant culture; when it begins with the marker
		// string, exactly one leading character is removed.
		string text = Encoding.UTF8.GetString(bytes).ToLowerInvariant();
		if (text.StartsWith(StringTable.GetString(1247108831), StringComparison.Ordinal))
		{
			text = text.Substring(1);
		}
		// Only the value 1 means bold; 0 or any other number reads as not bold.
		bool isBold = ReadVarLong(d) == 1;
		long offset = ReadVarLong(d);
		long length = ReadVarLong(d);
		return new FontHeader(text, isBold, offset, length);
	}

	internal string GetFontName()
	{
		return fontName;
	}

	internal bool IsBold()
	{
		return bold;
	}

	internal long GetDataOffset()
	{
		return dataOffset;
	}

	internal long GetDataLength()
	{
		return dataLength;
	}

	/// <summary>
	/// Decodes a big-endian base-128 integer. Each byte with its high bit set (a negative sbyte)
	/// contributes its low seven bits and continues; the first non-negative byte ends the value.
	/// Example: bytes 0x81 0x00 give (1 &lt;&lt; 7) + 0 = 128, and a single 0x05 gives 5. A ninth
	/// byte that still has the high bit set throws, so a value takes at most nine bytes.
	/// </summary>
	private static long ReadVarLong(BinaryReader d)
	{
		long num = 0L;
		sbyte b = d.ReadSByte();
		int num2 = 1;
		while (b < 0)
		{
			if (num2 == 9)
			{
				throw new InvalidOperationException(StringTable.GetString(1247605098));
			}
			num <<= 7;
			num += b & 0x7F;
			b = d.ReadSByte();
			num2++;
		}
		// The final byte is non-negative, so adding it directly contributes its seven bits without
		// masking.
		num = (num << 7) + b;
		return num;
	}
}
internal class DecodeException : Exception
{
	public DecodeException()
	{
	}

	public DecodeException(string d)
		: base(d)
	{
	}
}
internal sealed class LowerLetterParenList : DelimitedNumberFormat
{
	internal LowerLetterParenList()
		: base(ListFormatDefaults.Standard, ')', NumberStyle.LowercaseLetter)
	{
	}
}
/// <summary>
/// Holds a family's variants in a list indexed by the integer value of their FontStyle; when two
/// inputs share a style, the later one overwrites the earlier.
/// </summary>
internal sealed class FontFace
{
	private readonly string familyName;

	private readonly NodeList2<TextRunProperties> variants;

	internal FontFace(string d, IEnumerable<TextRunProperties> e)
	{
		familyName = d;
		variants = new NodeList2<TextRunProperties>();
		foreach (TextRunProperties item in e)
		{
			variants[(int)item.GetStyle()] = item;
		}
	}

	internal string GetFamilyName()
	{
		return familyName;
	}

	internal int GetVariantCount()
	{
		return variants.GetCount();
	}

	/// <summary>
	/// Returns the exact style match, or null when e demands an exact match. Otherwise it tries,
	/// each time starting from the original request, the style without underline, without
	/// strikeout, without italic and without bold. Then it tries Regular, Italic, the request plus
	/// Bold, and finally the first stored variant, or null for an empty face. Example: asking for
	/// Bold|Italic when only Regular exists misses Bold and Italic, then hits Regular.
	/// </summary>
	internal TextRunProperties FindVariant(FontStyle d, bool e)
	{
		TextRunProperties variant = variants[(int)d];
		if (variant != null)
		{
			return variant;
		}
		if (e)
		{
			return null;
		}
		FontStyle fontStyle = d & ~FontStyle.Underline;
		variant = variants[(int)fontStyle];
		if (variant != null)
		{
			return variant;
		}
		fontStyle = d & ~FontStyle.Strikeout;
		variant = variants[(int)fontStyle];
		if (variant != null)
		{
			return variant;
		}
		fontStyle = d & ~FontStyle.Italic;
		variant = variants[(int)fontStyle];
		if (variant != null)
		{
			return variant;
		}
		fontStyle = d & ~FontStyle.Bold;
		variant = variants[(int)fontStyle];
		if (variant != null)
		{
			return variant;
		}
		fontStyle = FontStyle.Regular;
		variant = variants[(int)fontStyle];
		if (variant != null)
		{
			return variant;
		}
		fontStyle = FontStyle.Italic;
		variant = variants[(int)fontStyle];
		if (variant != null)
		{
			return variant;
		}
		fontStyle = d | FontStyle.Bold;
		variant = variants[(int)fontStyle];
		if (variant != null)
		{
			return variant;
		}
		// The loop returns on its first element, yielding whichever variant GetValues lists first.
		foreach (TextRunProperties value in variants.GetValues())
		{
			return value;
		}
		return null;
	}
}
/// <summary>
/// Three one-way flags: each setter only turns its flag on, and nothing here turns one off again.
/// </summary>
internal sealed class StateFlags : CountedBase
{
	private bool marked;

	private bool locked;

	private bool hidden;

	public StateFlags()
	{
	}

	internal static readonly string StateLabel = StringTable.GetString(1246135570);

	internal bool IsMarked()
	{
		return marked;
	}

	internal void SetMarked()
	{
		marked = true;
	}

	internal bool IsLocked()
	{
		return locked;
	}

	internal void SetLocked()
	{
		locked = true;
	}

	internal bool IsHidden()
	{
		return hidden;
	}

	internal void SetHidden()
	{
		hidden = true;
	}
}
internal sealed class DefaultStyleDescriptor : NamedFormat
{
	internal DefaultStyleDescriptor()
		: base(StringTable.GetString(1247612304), true, new RealNumberToken(2.0), ArrayBuilder.Empty)
	{
	}
}
internal abstract class DefaultStyles
{
	public static readonly ItemKey2 StyleDefault = StyleKeys.StyleKey064;

	public static readonly ItemKey2 StyleAlternate = StyleKeys.StyleKey112;

	protected DefaultStyles()
	{
	}
}
internal sealed partial class ShapeCache
{
	/// <summary>
	/// Maps each source brush to the PNG bytes rendered for it, so normalizing the same key again
	/// skips re-rendering.
	/// </summary>
	private readonly Dictionary<TextureBrush, byte[]> cache = new Dictionary<TextureBrush, byte[]>();

	public ShapeCache()
	{
	}

	/// <summary>
	/// Brushes that need no normalization are returned unchanged. Otherwise the cached bytes are
	/// looked up, or rendered and stored on a miss, and a new brush is built from them. Even on a
	/// cache hit the caller receives a fresh brush instance.
	/// </summary>
	public TextureBrush Normalize(TextureBrush d)
	{
		if (!NeedsNormalization(d))
		{
			return d;
		}
		byte[] array = FindCached(d);
		if (array == null)
		{
			array = RenderToBytes(d);
			cache[d] = array;
		}
		return CreateFromBytes(d, array);
	}

	/// <summary>
	/// Returns true in three cases: the image format needs conversion, opacity or recoloring
	/// applies, or a crop rectangle differs from the full image in position or size.
	/// </summary>
	private static bool NeedsNormalization(TextureBrush d)
	{
		BlockKind3 kind = ByteTransform.DetectKind(d.GetImageBytes());
		ImageData3 imageData = ByteTransform.ReadImageData(d.GetImageBytes(), kind);
		if (ByteTransform.RequiresConversion(kind))
		{
			return true;
		}
		if (HasColorAdjustments(d))
		{
			return true;
		}
		return IsCropped(d.GetCropRectangle(), imageData);
	}

	private static bool HasColorAdjustments(TextureBrush d)
	{
		// float.MinValue marks an unset opacity. Example: opacity 0.5 returns true, while opacity
		// 1 with no recolor table returns false.
		return (d.GetOpacity() != float.MinValue && d.GetOpacity() < 1f) || d.GetRecolorTable() != null;
	}

	/// <summary>
	/// An empty rectangle means no crop. Example: for a 100 by 50 image, (0, 0, 100, 50) is not a
	/// crop, while (10, 0, 90, 50) is.
	/// </summary>
	private static bool IsCropped(RectangleF d, ImageData3 e)
	{
		if (d.IsEmpty)
		{
			return false;
		}
		return d.Left != 0f || d.Top != 0f || d.Width != e.GetWidth() || d.Height != e.GetHeight();
	}

	/// <summary>
	/// Brushes match when they share the same image byte array reference (contents are not
	/// compared), equal opacity, element-wise equal recolor tables and equal crop rectangles.
	/// </summary>
	private static bool AreEquivalent(TextureBrush d, TextureBrush e)
	{
		if (ReferenceEquals(d, e))
		{
			return true;
		}
		if (d.GetImageBytes() != e.GetImageBytes())
		{
			return false;
		}
		if (d.GetOpacity() != e.GetOpacity())
		{
			return false;
		}
		if (!ColorsEqual(d.GetRecolorTable(), e.GetRecolorTable()))
		{
			return false;
		}
		if (!RectanglesEqual(d.GetCropRectangle(), e.GetCropRectangle()))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Two empty rectangles count as equal before the == comparison is tried.
	/// </summary>
	private static bool RectanglesEqual(RectangleF d, RectangleF e)
	{
		if (d.IsEmpty && e.IsEmpty)
		{
			return true;
		}
		return d == e;
	}

	/// <summary>
	/// Both null is equal and exactly one null is not; otherwise lengths must match and each pair
	/// must pass ColorValue.AreEqual.
	/// </summary>
	private static bool ColorsEqual(ColorValue[] d, ColorValue[] e)
	{
		if (d == null && e == null)
		{
			return true;
		}
		if (d == null || e == null)
		{
			return false;
		}
		if (d.Length != e.Length)
		{
			return false;
		}
		for (int i = 0; i < d.Length; i++)
		{
			if (!ColorValue.AreEqual(d[i], e[i]))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Keeps the source wrap mode and transform, so the rebuilt brush tiles and positions like the
	/// original.
	/// </summary>
	private static TextureBrush CreateFromBytes(TextureBrush d, byte[] e)
	{
		TextureBrush result = new TextureBrush(e, d.GetWrapMode());
		result.SetTransform(d.GetTransform());
		return result;
	}

	/// <summary>
	/// Rasterizes the brush through Bitmap2 and saves it as PNG into memory; the bitmap and stream
	/// are disposed after the bytes are read.
	/// </summary>
	private static byte[] RenderToBytes(TextureBrush d)
	{
		using (Bitmap2 bitmap = new Bitmap2(d))
		{
			using MemoryStream memoryStream = new MemoryStream();
			bitmap.Save(memoryStream, BlockKind3.Png);
			return StreamHelper2.ReadAllBytes(memoryStream);
		}
	}
}
/// <summary>
/// Layout data for one vertical cell edge; instances sort by GridColumn, then by the order value,
/// then by CellIndex.
/// </summary>
internal sealed class CellEdgeInfo : IComparable<CellEdgeInfo>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal readonly int CellIndex;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal readonly int GridColumn;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int order;

	/// <summary>
	/// True when the cell has a previous sibling.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal readonly bool hasTextEdge;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal PreferredWidth widthPreference = PreferredWidth.Auto;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int LeftEdge;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int RightEdge;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int SpanWidth;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal readonly int LeftBorderHalf;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal readonly int RightBorderHalf;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal readonly int LeftPadding;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal readonly int RightPadding;

	/// <summary>
	/// The sign of y selects the edge kind. Zero describes the cell itself: GridColumn comes from
	/// the cell's row index, and it records the preferred width, paddings and half of each side
	/// border, all in twips. Negative describes the edge before the row's first column, carrying
	/// only half the cell's left border on its right side. Positive describes the edge after the
	/// last column, carrying half the right border on its left side. Halving uses integer division,
	/// so a 15-twip border yields 7.
	/// </summary>
	internal CellEdgeInfo(TableCell d, int e, int x, int y)
	{
		CellIndex = e;
		order = x;
		hasTextEdge = d.GetPreviousSibling() != null;
		BorderSet format = d.GetCellFormat();
		if (y == 0)
		{
			GridColumn = d.GetRowIndex();
			widthPreference = format.GetPreferredWidth();
			LeftPadding = UnitConverter4.ToTwips(format.GetLeftPadding());
			RightPadding = UnitConverter4.ToTwips(format.GetRightPadding());
			LeftBorderHalf = UnitConverter4.ToTwips(format.GetBorders()[BorderType.Left].GetLineWidth()) / 2;
			RightBorderHalf = UnitConverter4.ToTwips(format.GetBorders()[BorderType.Right].GetLineWidth()) / 2;
		}
		else if (0 > y)
		{
			GridColumn = d.GetParentRow().GetFirstColumn();
			widthPreference = PreferredWidth.Auto;
			LeftPadding = 0;
			RightPadding = 0;
			LeftBorderHalf = 0;
			RightBorderHalf = UnitConverter4.ToTwips(format.GetBorders()[BorderType.Left].GetLineWidth()) / 2;
		}
		else
		{
			GridColumn = d.GetParentRow().GetLastColumn();
			widthPreference = PreferredWidth.Auto;
			LeftPadding = 0;
			RightPadding = 0;
			LeftBorderHalf = UnitConverter4.ToTwips(format.GetBorders()[BorderType.Right].GetLineWidth()) / 2;
			RightBorderHalf = 0;
		}
	}

	/// <summary>
	/// Any argument that is not a CellEdgeInfo, null included, returns -1, so this instance sorts
	/// first. Otherwise the ordering matches CompareTo.
	/// </summary>
	public int CompareUntyped(object d)
	{
		if (!(d is CellEdgeInfo other))
		{
			return -1;
		}
		if (GridColumn != other.GridColumn)
		{
			return GridColumn.CompareTo(other.GridColumn);
		}
		if (order != other.order)
		{
			return order.CompareTo(other.order);
		}
		return CellIndex.CompareTo(other.CellIndex);
	}

	/// <summary>
	/// d must not be null. Example: two edges in column 3 with order 1 and 2 compare by order, so
	/// the order-1 edge sorts first.
	/// </summary>
	public int CompareTo(CellEdgeInfo d)
	{
		if (GridColumn != d.GridColumn)
		{
			return GridColumn.CompareTo(d.GridColumn);
		}
		if (order != d.order)
		{
			return order.CompareTo(d.order);
		}
		return CellIndex.CompareTo(d.CellIndex);
	}
}
/// <summary>
/// Marks a parameter as optional or required through the constructor flag.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterOptionAttribute : Attribute
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool isOptional;

	public ParameterOptionAttribute(bool d)
	{
		isOptional = d;
	}

	public bool IsOptional()
	{
		return isOptional;
	}
}
internal sealed class ItemCollectionWrapper : ItemBag<TableItem>
{
	public ItemCollectionWrapper(Collection2 d, DocumentContext5 e)
		: base(d, e)
	{
	}
}
internal sealed class PostScriptSaver : SaveHandlerBase
{
	private PostScriptRenderer renderer;

	public PostScriptSaver()
	{
	}

	/// <summary>
	/// Must run before SaveNode and FinishSaving, because it creates the renderer they use. Render
	/// settings come from the PostScript save options, and renderer warnings are forwarded to the
	/// document's warning callback.
	/// </summary>
	protected override void StartSaving(SaveContext2 d, LayoutContext3 e)
	{
		PsRenderSettings settings = ((PsSaveOptions)d.SaveOptions).CreateRenderSettings(d.Document);
		settings.SetWarningSink(new WarningForwarder(d.Document.WarningCallback));
		renderer = new PostScriptRenderer(d.OutputStream, e, settings);
		renderer.BeginDocument();
	}

	/// <summary>
	/// Called for each layout node between start and finish; each node is cast to LayoutNode2 and
	/// rendered as one page.
	/// </summary>
	protected override void SaveNode(LayoutItem2 d)
	{
		renderer.RenderPage((LayoutNode2)d);
	}

	/// <summary>
	/// Ends the PostScript document before reporting the output parameters.
	/// </summary>
	protected override SaveOutputParameters FinishSaving()
	{
		renderer.EndDocument();
		return new SaveOutputParameters(StringTable.GetString(1247036720));
	}
}
internal static class StackGuard2
{
	/// <summary>
	/// RuntimeHelpers.EnsureSufficientExecutionStack throws when too little stack is left. The
	/// catch turns that, or any other exception, into false, so callers can stop recursing instead
	/// of overflowing.
	/// </summary>
	public static bool HasSufficientStack()
	{
		try
		{
			RuntimeHelpers.EnsureSufficientExecutionStack();
			return true;
		}
		catch
		{
			return false;
		}
	}
}
internal sealed class SourceNameCommand : ChainedNode
{
	private readonly IBindingDetails binding;

	internal SourceNameCommand(DualValueHolder d, IBindingDetails e, string x)
		: base(d, x)
	{
		binding = e;
	}

	/// <summary>
	/// The bound value is converted with ToString, and a null value or empty text throws
	/// InvalidOperationException before anything is changed. The source name is set on the request
	/// before the chain runs, so chained nodes see it. The command reports Completed whenever it
	/// returns.
	/// </summary>
	protected override Execution.ExecutionStatus ExecuteCommand(CommandRequest d, DualValueHolder e, IDictionary x, ExecutionState y)
	{
		object value = binding.GetValue();
		string text = ((value != null) ? value.ToString() : null);
		if (string.IsNullOrEmpty(text))
		{
			throw new InvalidOperationException(StringTable.GetString(1247187366));
		}
		d.SetSourceName(e, text);
		ApplyToChain(d, x, y);
		return Execution.ExecutionStatus.Completed;
	}
}
internal sealed partial class NodeFactory5 : ModuleHost
{
	[Serializable]
	private sealed partial class FactoryHolder
	{
		/// <summary>
		/// Filled lazily by GetSharedFactory and then reused for every later call.
		/// </summary>
		public static Clock.TypeCache SharedFactory;

		public static readonly FactoryHolder Instance = new FactoryHolder();

		public FactoryHolder()
		{
		}
	}

	public NodeFactory5()
	{
	}

	/// <summary>
	/// e must be a ProcessHandle, or the cast throws. Its native handle is resolved to a context,
	/// and the new owner wraps the handle together with that context.
	/// </summary>
	public override IRenderContext CreateNode(CellStyle d, IHandleHolder2 e, IRenderContext x, bool y, int first, int second, LoadFlags2 flags)
	{
		ProcessHandle handle = (ProcessHandle)e;
		IntPtr resolved = ResolveHandle(handle.GetNativeHandle());
		NativeContext context = new NativeContext(handle.GetHandle(), resolved);
		return new NativeHandleOwner(d, context, x, first, second, flags);
	}

	/// <summary>
	/// Same steps as the CellStyle overload, for an ApiResult source.
	/// </summary>
	public override IRenderContext CreateNode(ApiResult d, IHandleHolder2 e, IRenderContext x, bool y, int first, int second, LoadFlags2 flags)
	{
		ProcessHandle handle = (ProcessHandle)e;
		IntPtr resolved = ResolveHandle(handle.GetNativeHandle());
		NativeContext context = new NativeContext(handle.GetHandle(), resolved);
		return new NativeHandleOwner(d, context, x, first, second, flags);
	}

	public override Clock.TypeCache GetSharedFactory()
	{
		return FactoryHolder.SharedFactory ?? (FactoryHolder.SharedFactory = FactoryHolder.Instance.BuildCache);
	}

	/// <summary>
	/// When the lookup for the handle returns zero, falls back to the context returned for
	/// IntPtr.Zero.
	/// </summary>
	private IntPtr ResolveHandle(IntPtr d)
	{
		IntPtr intPtr = NativeInterface.GetContext(d);
		if (intPtr == IntPtr.Zero)
		{
			intPtr = NativeInterface.GetContext(IntPtr.Zero);
		}
		return intPtr;
	}
}
/// <summary>
/// Mutable set of position, wrapping and type settings for a shape, plus static type classifiers
/// that work without an instance.
/// </summary>
internal sealed class ShapeFormat4
{
	private Shape shape;

	private bool anchored;

	private double left;

	private double top;

	private bool allowOverlap;

	private float distanceLeft;

	private WrapType wrapType;

	private float distanceRight;

	private bool behindText;

	private bool layoutInCell;

	private ShapeType shapeType;

	public ShapeFormat4()
	{
	}

	/// <summary>
	/// LeftBrace and RightBrace are also accepted by IsArcLike, so a shape type can satisfy both
	/// tests.
	/// </summary>
	internal static bool IsComplexShape(ShapeType d)
	{
		switch (d)
		{
		case ShapeType.Diamond:
		case ShapeType.Triangle:
		case ShapeType.RightTriangle:
		case ShapeType.Parallelogram:
		case ShapeType.Trapezoid:
		case ShapeType.Hexagon:
		case ShapeType.Star:
		case ShapeType.Seal:
		case ShapeType.Callout1:
		case ShapeType.Callout2:
		case ShapeType.Callout3:
		case ShapeType.AccentCallout1:
		case ShapeType.AccentCallout2:
		case ShapeType.AccentCallout3:
		case ShapeType.BorderCallout1:
		case ShapeType.BorderCallout2:
		case ShapeType.BorderCallout3:
		case ShapeType.AccentBorderCallout1:
		case ShapeType.AccentBorderCallout2:
		case ShapeType.AccentBorderCallout3:
		case ShapeType.Pentagon:
		case ShapeType.Seal8:
		case ShapeType.Seal16:
		case ShapeType.Seal32:
		case ShapeType.IrregularSeal1:
		case ShapeType.IrregularSeal2:
		case ShapeType.LightningBolt:
		case ShapeType.LeftBrace:
		case ShapeType.RightBrace:
		case ShapeType.Seal24:
		case ShapeType.FlowChartDecision:
		case ShapeType.FlowChartInputOutput:
		case ShapeType.FlowChartDocument:
		case ShapeType.FlowChartPreparation:
		case ShapeType.FlowChartManualInput:
		case ShapeType.FlowChartManualOperation:
		case ShapeType.FlowChartPunchedCard:
		case ShapeType.FlowChartPunchedTape:
		case ShapeType.FlowChartExtract:
		case ShapeType.FlowChartMerge:
		case ShapeType.FlowChartOnlineStorage:
		case ShapeType.FlowChartDisplay:
		case ShapeType.FlowChartOffpageConnector:
		case ShapeType.Callout90:
		case ShapeType.AccentCallout90:
		case ShapeType.BorderCallout90:
		case ShapeType.AccentBorderCallout90:
		case ShapeType.Seal4:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Matches exactly the eight listed types and returns false for every other value.
	/// </summary>
	internal static bool IsCircular(ShapeType d)
	{
		switch (d)
		{
		case ShapeType.Ellipse:
		case ShapeType.Donut:
		case ShapeType.NoSmoking:
		case ShapeType.WedgeEllipseCallout:
		case ShapeType.SmileyFace:
		case ShapeType.FlowChartConnector:
		case ShapeType.FlowChartSummingJunction:
		case ShapeType.FlowChartOr:
			return true;
		default:
			return false;
		}
	}

	internal static bool IsLine(ShapeType d)
	{
		if (d == ShapeType.Line || d == ShapeType.StraightConnector1 || d == ShapeType.InverseLine)
		{
			return true;
		}
		return false;
	}

	internal static bool IsArcLike(ShapeType d)
	{
		if (d == ShapeType.Arc || d == ShapeType.LeftBracket || d == ShapeType.RightBracket || d == ShapeType.LeftBrace || d == ShapeType.RightBrace || d == ShapeType.BracketPair || d == ShapeType.BracePair)
		{
			return true;
		}
		return false;
	}

	internal Shape GetShape()
	{
		return shape;
	}

	internal void SetShape(Shape d)
	{
		shape = d;
	}

	internal bool IsAnchored()
	{
		return anchored;
	}

	internal void SetAnchored(bool d)
	{
		anchored = d;
	}

	internal double GetLeft()
	{
		return left;
	}

	internal void SetLeft(double d)
	{
		left = d;
	}

	internal double GetTop()
	{
		return top;
	}

	internal void SetTop(double d)
	{
		top = d;
	}

	internal bool IsAllowOverlap()
	{
		return allowOverlap;
	}

	internal void SetAllowOverlap(bool d)
	{
		allowOverlap = d;
	}

	internal float GetDistanceLeft()
	{
		return distanceLeft;
	}

	internal void SetDistanceLeft(float d)
	{
		distanceLeft = d;
	}

	internal float GetDistanceRight()
	{
		return distanceRight;
	}

	internal void SetDistanceRight(float d)
	{
		distanceRight = d;
	}

	internal WrapType GetWrapType()
	{
		return wrapType;
	}

	internal void SetWrapType(WrapType d)
	{
		wrapType = d;
	}

	internal bool IsBehindText()
	{
		return behindText;
	}

	internal void SetBehindText(bool d)
	{
		behindText = d;
	}

	internal ShapeType GetShapeType()
	{
		return shapeType;
	}

	internal void SetShapeType(ShapeType d)
	{
		shapeType = d;
	}

	internal bool IsLayoutInCell()
	{
		return layoutInCell;
	}

	internal void SetLayoutInCell(bool d)
	{
		layoutInCell = d;
	}

	/// <summary>
	/// Applies IsArcLike to whatever type SetShapeType last stored.
	/// </summary>
	internal bool IsArcShape()
	{
		return IsArcLike(GetShapeType());
	}
}
