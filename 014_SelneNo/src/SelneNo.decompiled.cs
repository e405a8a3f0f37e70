/*
 * Holds several small internal helpers used by the metafile and document pipeline.
 * ObjectRecordProcessor hands row conversion to a fresh Int32ArrayConverter and packs long arrays
 * at eight bytes per value. StampRecord writes an eight-byte big-endian payload, and SymbolTables
 * builds 256-entry name tables from encoded strings. EmfObjectTable tracks EMF graphics objects by
 * handle: fixed stock objects plus objects stored by the caller, the currently selected pen,
 * brush, font, palette and region, and a stack for saving and restoring those selections.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Pixel loader that reports eight channels and passes row processing to an Int32ArrayConverter
/// built from the inherited RawDataLoader.
/// </summary>
internal sealed class ObjectRecordProcessor : PartialPixelLoader7
{
	/// <summary>
	/// Fixed at 8 for every instance; nothing in this class changes it.
	/// </summary>
	[SpecialName]
	public override int ChannelCount()
	{
		return 8;
	}

	/// <summary>
	/// Builds a new converter on each call, so no converter state carries over from one call to the
	/// next; the arguments go through unchanged.
	/// </summary>
	public override void Process(Rectangle a, int[] b, Point c, Point g)
	{
		new Int32ArrayConverter(RawDataLoader).Process(a, b, c, g);
	}

	/// <summary>
	/// Same per-call delegation as Process; the converter sees the current RawDataLoader each time.
	/// </summary>
	public override void ConvertRowInto(int[] a, int b, byte[] c, int g, int l)
	{
		new Int32ArrayConverter(RawDataLoader).ConvertRowInto(a, b, c, g, l);
	}

	/// <summary>
	/// Gets its result by sizing a pooled buffer at 8 bytes per input long and letting the
	/// inherited CopyRow fill it from index 0.
	/// </summary>
	protected override byte[] ConvertLongsToBytes(long[] a)
	{
		int num = a.Length;
		// Size is length × 4 × 2, so 3 longs give a 24-byte buffer; an empty array asks for 0
		// bytes. The product is int arithmetic and overflows once the length passes about 268
		// million.
		byte[] array = BufferPool.Allocate(num * 4 * 2);
		CopyRow(a, 0, array, 0, num);
		return array;
	}
}
/// <summary>
/// Visitor whose only action on each visited object is to clear the context's dirty flag; the
/// object itself is not read.
/// </summary>
internal sealed class OpenDocumentProcessorBase : OdObjectVisitor
{
	protected override void VisitObject(VectorRasterizationContext a, OdObject b)
	{
		a.SetDirty(false);
	}
}
/// <summary>
/// Block whose serialized payload is a fixed 4-byte tag followed by one stored integer.
/// </summary>
internal sealed class StampRecord : SerializableBlock
{
	/// <summary>
	/// The only mutable state; the setter accepts any int, including negatives.
	/// </summary>
	private int storedValue;

	public int GetStoredValue()
	{
		return storedValue;
	}

	public void SetStoredValue(int a)
	{
		storedValue = a;
	}

	/// <summary>
	/// Builds a new 8-byte array on each call, so callers never share a buffer.
	/// </summary>
	protected override byte[] GetPayload()
	{
		byte[] array = new byte[8];
		byte[] array2 = array;
		// Bytes 0–3 hold the constant tag, written most significant byte first.
		ByteOrderConverter.WriteUInt32BigEndian(1732332865u, array2, 0);
		// Bytes 4–7 hold the stored value. The cast to uint keeps the two's-complement bits, so -1
		// is written as four 0xFF bytes.
		ByteOrderConverter.WriteUInt32BigEndian((uint)storedValue, array2, 4);
		return array;
	}
}
/// <summary>
/// Static lookup of named character tables and character decoders. Tables are rebuilt on every
/// request, while the decoder map is built once and then reused.
/// </summary>
internal sealed class SymbolTables
{
	/// <summary>
	/// Starts as null and is filled on first use by GetDecoders.
	/// </summary>
	private static Dictionary<string, ICharDecoderBase> decoders;

	/// <summary>
	/// Lazy initialisation: the first call creates a map with one decoder, a DefaultResolver. Its
	/// key is decoded from the same argument that CreateNameTable compares against to choose the
	/// default table.
	/// </summary>
	private static Dictionary<string, ICharDecoderBase> GetDecoders()
	{
		if (decoders == null)
		{
			decoders = new Dictionary<string, ICharDecoderBase>
			{
				{
					StringDecoder.DecodeString(312482373),
					new DefaultResolver()
				}
			};
		}
		return decoders;
	}

	/// <summary>
	/// Filler name used for every slot that has no defined entry; it is decoded again on each call.
	/// </summary>
	private static string GetUndefinedName()
	{
		return StringDecoder.DecodeString(312640842);
	}

	/// <summary>
	/// Returns 256 names, so any byte value 0–255 is a valid index. Slots 0–31 and scattered slots
	/// above 126 hold the undefined name.
	/// </summary>
	private static string[] CreateDefaultTable()
	{
		return new string[]
		{
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), StringDecoder.DecodeString(312695711), StringDecoder.DecodeString(312640860), StringDecoder.DecodeString(312640849), StringDecoder.DecodeString(312640864), StringDecoder.DecodeString(312640881), StringDecoder.DecodeString(312640770), StringDecoder.DecodeString(312640788), StringDecoder.DecodeString(312640804),
			StringDecoder.DecodeString(312640821), StringDecoder.DecodeString(312640709), StringDecoder.DecodeString(312640722), StringDecoder.DecodeString(312640741), StringDecoder.DecodeString(312640760), StringDecoder.DecodeString(312640652), StringDecoder.DecodeString(312640641), StringDecoder.DecodeString(312640658), StringDecoder.DecodeString(312640678), StringDecoder.DecodeString(312640701),
			StringDecoder.DecodeString(312640691), StringDecoder.DecodeString(312640585), StringDecoder.DecodeString(312640605), StringDecoder.DecodeString(312640592), StringDecoder.DecodeString(312640615), StringDecoder.DecodeString(312640637), StringDecoder.DecodeString(312640625), StringDecoder.DecodeString(312640517), StringDecoder.DecodeString(312640536), StringDecoder.DecodeString(312640556),
			StringDecoder.DecodeString(312640572), StringDecoder.DecodeString(312640563), StringDecoder.DecodeString(312641479), StringDecoder.DecodeString(312641497), StringDecoder.DecodeString(312641512), StringDecoder.DecodeString(312676896), StringDecoder.DecodeString(312641505), StringDecoder.DecodeString(312713502), StringDecoder.DecodeString(312713392), StringDecoder.DecodeString(312713223),
			StringDecoder.DecodeString(312641529), StringDecoder.DecodeString(312641521), StringDecoder.DecodeString(312641417), StringDecoder.DecodeString(312641409), StringDecoder.DecodeString(312641433), StringDecoder.DecodeString(312641425), StringDecoder.DecodeString(312713815), StringDecoder.DecodeString(312713789), StringDecoder.DecodeString(312714745), StringDecoder.DecodeString(312714521),
			StringDecoder.DecodeString(312714532), StringDecoder.DecodeString(312641449), StringDecoder.DecodeString(312714401), StringDecoder.DecodeString(312714343), StringDecoder.DecodeString(312715140), StringDecoder.DecodeString(312715152), StringDecoder.DecodeString(312641441), StringDecoder.DecodeString(312641465), StringDecoder.DecodeString(312641457), StringDecoder.DecodeString(312715048),
			StringDecoder.DecodeString(312641353), StringDecoder.DecodeString(312641345), StringDecoder.DecodeString(312641391), StringDecoder.DecodeString(312641407), StringDecoder.DecodeString(312641290), StringDecoder.DecodeString(312641304), StringDecoder.DecodeString(312641321), StringDecoder.DecodeString(312641337), StringDecoder.DecodeString(312641329), StringDecoder.DecodeString(312641225),
			StringDecoder.DecodeString(312641217), StringDecoder.DecodeString(312641241), StringDecoder.DecodeString(312641233), StringDecoder.DecodeString(312641257), StringDecoder.DecodeString(312641249), StringDecoder.DecodeString(312641273), StringDecoder.DecodeString(312641265), StringDecoder.DecodeString(312693310), StringDecoder.DecodeString(312641161), StringDecoder.DecodeString(312641153),
			StringDecoder.DecodeString(312641177), StringDecoder.DecodeString(312641169), StringDecoder.DecodeString(312641193), StringDecoder.DecodeString(312641185), StringDecoder.DecodeString(312641209), StringDecoder.DecodeString(312696196), StringDecoder.DecodeString(312641201), StringDecoder.DecodeString(312641097), StringDecoder.DecodeString(312641089), StringDecoder.DecodeString(312641113),
			StringDecoder.DecodeString(312641105), StringDecoder.DecodeString(312641129), StringDecoder.DecodeString(312641121), StringDecoder.DecodeString(312641145), StringDecoder.DecodeString(312641033), StringDecoder.DecodeString(312641055), StringDecoder.DecodeString(312641068), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), StringDecoder.DecodeString(312641085), StringDecoder.DecodeString(312641994), StringDecoder.DecodeString(312641985), StringDecoder.DecodeString(312642000), StringDecoder.DecodeString(312642019), StringDecoder.DecodeString(312642041), StringDecoder.DecodeString(312641930), StringDecoder.DecodeString(312641948), StringDecoder.DecodeString(312641967),
			StringDecoder.DecodeString(312641981), StringDecoder.DecodeString(312641864), StringDecoder.DecodeString(312641876), StringDecoder.DecodeString(312641888), StringDecoder.DecodeString(312641805), StringDecoder.DecodeString(312641794), GetUndefinedName(), StringDecoder.DecodeString(312641819), StringDecoder.DecodeString(312641836), StringDecoder.DecodeString(312641825),
			StringDecoder.DecodeString(312641841), GetUndefinedName(), StringDecoder.DecodeString(312641754), StringDecoder.DecodeString(312641770), StringDecoder.DecodeString(312641791), StringDecoder.DecodeString(312641672), StringDecoder.DecodeString(312641687), StringDecoder.DecodeString(312641699), StringDecoder.DecodeString(312638924), StringDecoder.DecodeString(312641612),
			GetUndefinedName(), StringDecoder.DecodeString(312641626), GetUndefinedName(), StringDecoder.DecodeString(312641641), StringDecoder.DecodeString(312641661), StringDecoder.DecodeString(312641649), StringDecoder.DecodeString(312641566), StringDecoder.DecodeString(312641554), StringDecoder.DecodeString(312641575), StringDecoder.DecodeString(312641595),
			StringDecoder.DecodeString(312642507), GetUndefinedName(), StringDecoder.DecodeString(312642522), StringDecoder.DecodeString(312642513), GetUndefinedName(), StringDecoder.DecodeString(312642531), StringDecoder.DecodeString(312642446), StringDecoder.DecodeString(312642435), StringDecoder.DecodeString(312642455), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), StringDecoder.DecodeString(312669467), GetUndefinedName(), StringDecoder.DecodeString(312642472), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), StringDecoder.DecodeString(312642486), StringDecoder.DecodeString(312642379), StringDecoder.DecodeString(312642396), StringDecoder.DecodeString(312642389), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), StringDecoder.DecodeString(312642400), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), StringDecoder.DecodeString(312642425), GetUndefinedName(), GetUndefinedName(), StringDecoder.DecodeString(312642312), StringDecoder.DecodeString(312642333),
			StringDecoder.DecodeString(312642350), StringDecoder.DecodeString(312642343), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName()
		};
	}

	/// <summary>
	/// Also 256 entries, with slots 0–31 undefined. It repeats most of the default table's entries
	/// in 32–126, differing in a few slots there, and fills far more of the slots above 127.
	/// </summary>
	private static string[] CreateAlternateTable()
	{
		return new string[]
		{
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), StringDecoder.DecodeString(312695711), StringDecoder.DecodeString(312640860), StringDecoder.DecodeString(312640849), StringDecoder.DecodeString(312640864), StringDecoder.DecodeString(312640881), StringDecoder.DecodeString(312640770), StringDecoder.DecodeString(312640788), StringDecoder.DecodeString(312640804),
			StringDecoder.DecodeString(312640821), StringDecoder.DecodeString(312640709), StringDecoder.DecodeString(312640722), StringDecoder.DecodeString(312640741), StringDecoder.DecodeString(312640760), StringDecoder.DecodeString(312642087), StringDecoder.DecodeString(312640641), StringDecoder.DecodeString(312640658), StringDecoder.DecodeString(312640678), StringDecoder.DecodeString(312640701),
			StringDecoder.DecodeString(312640691), StringDecoder.DecodeString(312640585), StringDecoder.DecodeString(312640605), StringDecoder.DecodeString(312640592), StringDecoder.DecodeString(312640615), StringDecoder.DecodeString(312640637), StringDecoder.DecodeString(312640625), StringDecoder.DecodeString(312640517), StringDecoder.DecodeString(312640536), StringDecoder.DecodeString(312640556),
			StringDecoder.DecodeString(312640572), StringDecoder.DecodeString(312640563), StringDecoder.DecodeString(312641479), StringDecoder.DecodeString(312641497), StringDecoder.DecodeString(312641512), StringDecoder.DecodeString(312676896), StringDecoder.DecodeString(312641505), StringDecoder.DecodeString(312713502), StringDecoder.DecodeString(312713392), StringDecoder.DecodeString(312713223),
			StringDecoder.DecodeString(312641529), StringDecoder.DecodeString(312641521), StringDecoder.DecodeString(312641417), StringDecoder.DecodeString(312641409), StringDecoder.DecodeString(312641433), StringDecoder.DecodeString(312641425), StringDecoder.DecodeString(312713815), StringDecoder.DecodeString(312713789), StringDecoder.DecodeString(312714745), StringDecoder.DecodeString(312714521),
			StringDecoder.DecodeString(312714532), StringDecoder.DecodeString(312641449), StringDecoder.DecodeString(312714401), StringDecoder.DecodeString(312714343), StringDecoder.DecodeString(312715140), StringDecoder.DecodeString(312715152), StringDecoder.DecodeString(312641441), StringDecoder.DecodeString(312641465), StringDecoder.DecodeString(312641457), StringDecoder.DecodeString(312715048),
			StringDecoder.DecodeString(312641353), StringDecoder.DecodeString(312641345), StringDecoder.DecodeString(312641391), StringDecoder.DecodeString(312641407), StringDecoder.DecodeString(312641290), StringDecoder.DecodeString(312641304), StringDecoder.DecodeString(312641321), StringDecoder.DecodeString(312641337), StringDecoder.DecodeString(312641329), StringDecoder.DecodeString(312641225),
			StringDecoder.DecodeString(312641217), StringDecoder.DecodeString(312641241), StringDecoder.DecodeString(312641233), StringDecoder.DecodeString(312641257), StringDecoder.DecodeString(312641249), StringDecoder.DecodeString(312641273), StringDecoder.DecodeString(312641265), StringDecoder.DecodeString(312693310), StringDecoder.DecodeString(312641161), StringDecoder.DecodeString(312641153),
			StringDecoder.DecodeString(312641177), StringDecoder.DecodeString(312641169), StringDecoder.DecodeString(312641193), StringDecoder.DecodeString(312641185), StringDecoder.DecodeString(312641209), StringDecoder.DecodeString(312696196), StringDecoder.DecodeString(312641201), StringDecoder.DecodeString(312641097), StringDecoder.DecodeString(312641089), StringDecoder.DecodeString(312641113),
			StringDecoder.DecodeString(312641105), StringDecoder.DecodeString(312641129), StringDecoder.DecodeString(312641121), StringDecoder.DecodeString(312641145), StringDecoder.DecodeString(312641033), StringDecoder.DecodeString(312641055), StringDecoder.DecodeString(312641068), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(),
			GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), GetUndefinedName(), StringDecoder.DecodeString(312642425), StringDecoder.DecodeString(312641641), StringDecoder.DecodeString(312641661), StringDecoder.DecodeString(312641649), StringDecoder.DecodeString(312641566), StringDecoder.DecodeString(312641554),
			StringDecoder.DecodeString(312641575), StringDecoder.DecodeString(312641595), StringDecoder.DecodeString(312642507), GetUndefinedName(), StringDecoder.DecodeString(312642522), StringDecoder.DecodeString(312642513), GetUndefinedName(), StringDecoder.DecodeString(312642531), StringDecoder.DecodeString(312642446), StringDecoder.DecodeString(312642435),
			StringDecoder.DecodeString(312941556), StringDecoder.DecodeString(312641085), StringDecoder.DecodeString(312641994), StringDecoder.DecodeString(312641985), StringDecoder.DecodeString(312641948), StringDecoder.DecodeString(312642019), StringDecoder.DecodeString(312642119), StringDecoder.DecodeString(312641930), StringDecoder.DecodeString(312642507), StringDecoder.DecodeString(312643052),
			StringDecoder.DecodeString(312642472), StringDecoder.DecodeString(312641864), StringDecoder.DecodeString(312642242), StringDecoder.DecodeString(312640652), StringDecoder.DecodeString(312642070), StringDecoder.DecodeString(312641554), StringDecoder.DecodeString(312642135), StringDecoder.DecodeString(312655188), StringDecoder.DecodeString(312642056), StringDecoder.DecodeString(312643008),
			StringDecoder.DecodeString(312641661), StringDecoder.DecodeString(312642259), StringDecoder.DecodeString(312641754), StringDecoder.DecodeString(312641841), StringDecoder.DecodeString(312642513), StringDecoder.DecodeString(312642356), StringDecoder.DecodeString(312642389), StringDecoder.DecodeString(312641699), StringDecoder.DecodeString(312642213), StringDecoder.DecodeString(312642190),
			StringDecoder.DecodeString(312642172), StringDecoder.DecodeString(312641626), StringDecoder.DecodeString(312642991), StringDecoder.DecodeString(312643068), StringDecoder.DecodeString(312643057), StringDecoder.DecodeString(312642996), StringDecoder.DecodeString(312642975), StringDecoder.DecodeString(312642976), StringDecoder.DecodeString(312669467), StringDecoder.DecodeString(312642889),
			StringDecoder.DecodeString(312642827), StringDecoder.DecodeString(312642904), StringDecoder.DecodeString(312642925), StringDecoder.DecodeString(312642939), StringDecoder.DecodeString(312642767), StringDecoder.DecodeString(312642844), StringDecoder.DecodeString(312642833), StringDecoder.DecodeString(312642879), StringDecoder.DecodeString(312544663), StringDecoder.DecodeString(312642752),
			StringDecoder.DecodeString(312642692), StringDecoder.DecodeString(312642773), StringDecoder.DecodeString(312642790), StringDecoder.DecodeString(312642713), StringDecoder.DecodeString(312642804), StringDecoder.DecodeString(312642097), StringDecoder.DecodeString(312642379), StringDecoder.DecodeString(312642670), StringDecoder.DecodeString(312642751), StringDecoder.DecodeString(312642736),
			StringDecoder.DecodeString(312642654), StringDecoder.DecodeString(312642659), StringDecoder.DecodeString(312642193), StringDecoder.DecodeString(312642343), StringDecoder.DecodeString(312643528), StringDecoder.DecodeString(312642585), StringDecoder.DecodeString(312642602), StringDecoder.DecodeString(312643537), StringDecoder.DecodeString(312642616), StringDecoder.DecodeString(312643549),
			StringDecoder.DecodeString(312642400), StringDecoder.DecodeString(312643554), StringDecoder.DecodeString(312643492), StringDecoder.DecodeString(312643573), StringDecoder.DecodeString(312643462), StringDecoder.DecodeString(312643476), StringDecoder.DecodeString(312643432), StringDecoder.DecodeString(312643513), StringDecoder.DecodeString(312643402), StringDecoder.DecodeString(312643416),
			StringDecoder.DecodeString(312544752), StringDecoder.DecodeString(312643453), StringDecoder.DecodeString(312643361), StringDecoder.DecodeString(312643342), StringDecoder.DecodeString(312643331), StringDecoder.DecodeString(312643378), StringDecoder.DecodeString(312643345), StringDecoder.DecodeString(312642226), StringDecoder.DecodeString(312642333), StringDecoder.DecodeString(312643211),
			StringDecoder.DecodeString(312643288), StringDecoder.DecodeString(312643309), StringDecoder.DecodeString(312643323), StringDecoder.DecodeString(312643228), StringDecoder.DecodeString(312642152), StringDecoder.DecodeString(312643217)
		};
	}

	/// <summary>
	/// Gets its result by choosing one of the two string tables by name, then wrapping each string
	/// in a NamedCommand at the same index. Both tables hold 256 entries, so the result always
	/// holds 256 entries.
	/// </summary>
	public static ArrayValue CreateNameTable(string a)
	{
		string[] array;
		// A name that matches neither comparison ends in the throw below. Because the comparison
		// uses string ==, a null name also ends in that throw.
		if (!(a == StringDecoder.DecodeString(312941451)))
		{
			if (!(a == StringDecoder.DecodeString(312482373)))
			{
				// The rejected name is passed as the exception's parameter name.
				throw new ArgumentOutOfRangeException(a);
			}
			array = CreateDefaultTable();
		}
		else
		{
			array = CreateAlternateTable();
		}
		// Sized from the chosen table, so indices in the result line up one-to-one with the string
		// table.
		ArrayValue arrayValue = new ArrayValue(array.Length);
		for (int i = 0; i < arrayValue.Length; i++)
		{
			// Every entry gets the same two false flags; only the name differs between entries.
			arrayValue[i] = new NamedCommand(array[i], false, false);
		}
		return arrayValue;
	}

	/// <summary>
	/// Looks up the decoder by name b, then decodes a. Only one decoder is registered, and any
	/// other name makes the Dictionary indexer throw KeyNotFoundException.
	/// </summary>
	public static char ResolveChar(string a, string b)
	{
		return GetDecoders()[b].DecodeChar(a);
	}
}
/// <summary>
/// Handle table for EMF playback. Stock objects sit at fixed negative keys and the caller's objects
/// sit in a separate map. Selection state holds handles, not objects, so every getter resolves the
/// current handle again at call time.
/// </summary>
internal sealed class EmfObjectTable
{
	/// <summary>
	/// Built once per instance. All keys have the sign bit set, which is the test DeleteObject uses
	/// to refuse removal.
	/// </summary>
	private readonly Dictionary<int, MetaObject> stockObjects;

	/// <summary>
	/// Objects created by records, stored under whatever handle StoreObject receives.
	/// </summary>
	private readonly Dictionary<int, MetaObject> objects;

	/// <summary>
	/// Holds four handles per SaveState call, pushed pen first and palette last.
	/// </summary>
	private readonly Stack<int> stateStack = new Stack<int>();

	private int currentPen;

	private int currentBrush;

	private int currentFont;

	private int currentPalette;

	/// <summary>
	/// Not set by ResetSelection, so it stays 0 until a region object is selected, and SaveState
	/// and RestoreState do not touch it.
	/// </summary>
	private int currentRegion;

	/// <summary>
	/// Stock objects must exist before ResetSelection runs, because the initial handles it sets
	/// point into that map.
	/// </summary>
	public EmfObjectTable()
	{
		stockObjects = CreateStockObjects();
		objects = new Dictionary<int, MetaObject>();
		ResetSelection();
	}

	/// <summary>
	/// Uses a type test, so it returns null when the handle is missing, maps to a null stock entry,
	/// or refers to something that is not a pen.
	/// </summary>
	public EmfBasePen GetCurrentPen()
	{
		MetaObject metaObject = GetObject(currentPen);
		if (metaObject is EmfBasePen result)
		{
			return result;
		}
		return null;
	}

	public MetaObject GetCurrentBrush()
	{
		return GetObject(currentBrush);
	}

	/// <summary>
	/// Unlike GetCurrentPen, this uses a direct cast: a null lookup yields null, but a non-font
	/// object at the handle would throw InvalidCastException. GetCurrentPalette below behaves the
	/// same way.
	/// </summary>
	public EmfLogFont GetCurrentFont()
	{
		return (EmfLogFont)GetObject(currentFont);
	}

	public EmfLogPalette GetCurrentPalette()
	{
		return (EmfLogPalette)GetObject(currentPalette);
	}

	/// <summary>
	/// Checks stock handles first, so an object stored under a stock key is never returned. Unknown
	/// handles give null rather than an exception.
	/// </summary>
	public MetaObject GetObject(int a)
	{
		// A stock key can map to null (see the two null entries), and in that case null is
		// returned without checking the second map.
		if (stockObjects.ContainsKey(a))
		{
			return stockObjects[a];
		}
		if (objects.ContainsKey(a))
		{
			return objects[a];
		}
		return null;
	}

	/// <summary>
	/// Changes one selection slot depending on the handle. Four stock handles are handled
	/// explicitly; any other handle is classified by the type of object it resolves to. An unknown
	/// handle, or one that resolves to an unrecognised type, leaves every selection unchanged.
	/// </summary>
	public void SelectObject(int a)
	{
		switch (a)
		{
		// This stock key maps to null, so the type dispatch below could not classify it; it is
		// forced into the brush slot, and GetCurrentBrush then returns null.
		case -2147483643:
		{
			currentBrush = a;
			return;
		}
		// Same reasoning for the null pen entry: it is forced into the pen slot, and GetCurrentPen
		// then returns null.
		case -2147483640:
		{
			currentPen = a;
			return;
		}
		// This stock pen is a private clone that picks up the colour of the pen selected before
		// it. For example, selecting it while a red user pen is current makes it red. The cast
		// assumes the current pen handle never refers to a non-pen, which holds because only pen
		// handles and the null stock pen are ever assigned to it.
		case -2147483629:
		{
			EmfBasePen emfBasePen = (EmfBasePen)GetObject(currentPen);
			if (emfBasePen != null)
			{
				((EmfLogPen)stockObjects[-2147483629]).Argb32ColorRef = emfBasePen.Argb32ColorRef;
			}
			currentPen = a;
			return;
		}
		// This stock brush is a clone whose colour is copied from the previous brush. When the
		// previous brush is not an EmfLogBrushEx, such as a DIB brush, the colour falls back to
		// white. When the previous brush resolves to null, the colour is left unchanged.
		case -2147483630:
		{
			MetaObject metaObject = GetObject(currentBrush);
			if (metaObject != null)
			{
				int num = ColorConversion4.GetWhiteArgb();
				if (metaObject is EmfLogBrushEx emfLogBrushEx)
				{
					num = emfLogBrushEx.Argb32ColorRef;
				}
				((EmfLogBrushEx)stockObjects[-2147483630]).Argb32ColorRef = num;
			}
			currentBrush = a;
			return;
		}
		}
		// Type-based dispatch; a DIB object counts as a brush, so a pattern brush is selected into
		// the brush slot.
		MetaObject metaObject2 = GetObject(a);
		if (metaObject2 is EmfBasePen)
		{
			currentPen = a;
		}
		else if (metaObject2 is EmfLogBrushEx || metaObject2 is EmfDibObject)
		{
			currentBrush = a;
		}
		else if (metaObject2 is EmfLogFont)
		{
			currentFont = a;
		}
		else if (metaObject2 is EmfLogPalette)
		{
			currentPalette = a;
		}
		else if (metaObject2 is WmfRegion)
		{
			currentRegion = a;
		}
	}

	/// <summary>
	/// Overwrites any object already stored under the same handle without a check.
	/// </summary>
	public void StoreObject(int a, MetaObject b)
	{
		objects[a] = b;
	}

	/// <summary>
	/// Removes only non-stock handles; deleting a handle that is not present is a no-op.
	/// </summary>
	public void DeleteObject(int a)
	{
		// The sign-bit test also stops removal of any object the caller stored under a negative
		// handle, not just stock ones.
		if ((a & int.MinValue) != int.MinValue)
		{
			objects.Remove(a);
		}
	}

	/// <summary>
	/// Must be balanced by RestoreState; the region selection is not saved.
	/// </summary>
	public void SaveState()
	{
		stateStack.Push(currentPen);
		stateStack.Push(currentBrush);
		stateStack.Push(currentFont);
		stateStack.Push(currentPalette);
	}

	/// <summary>
	/// Pops in the reverse of push order, so each value returns to its own slot. With nothing
	/// saved, Stack.Pop throws InvalidOperationException.
	/// </summary>
	public void RestoreState()
	{
		currentPalette = stateStack.Pop();
		currentFont = stateStack.Pop();
		currentBrush = stateStack.Pop();
		currentPen = stateStack.Pop();
	}

	/// <summary>
	/// Keys run upward from int.MinValue. Several font keys share one instance, so a change made
	/// through one alias shows through all of them. The two entries that SelectObject recolours are
	/// deep clones, so recolouring never changes the brush or pen they were copied from.
	/// </summary>
	private static Dictionary<int, MetaObject> CreateStockObjects()
	{
		Dictionary<int, MetaObject> dictionary = new Dictionary<int, MetaObject>();
		// Solid brushes with ARGB -1 (all bits set) at the first key, followed by darker values
		// down to -16777216, which has only the alpha bits set.
		dictionary.Add(int.MinValue, new EmfLogBrushEx
		{
			BrushStyle = WmfBrushStyle.Solid,
			Argb32ColorRef = -1
		});
		dictionary.Add(-2147483647, new EmfLogBrushEx
		{
			BrushStyle = WmfBrushStyle.Solid,
			Argb32ColorRef = -4144960
		});
		dictionary.Add(-2147483646, new EmfLogBrushEx
		{
			BrushStyle = WmfBrushStyle.Solid,
			Argb32ColorRef = -8355712
		});
		dictionary.Add(-2147483645, new EmfLogBrushEx
		{
			BrushStyle = WmfBrushStyle.Solid,
			Argb32ColorRef = -12566464
		});
		dictionary.Add(-2147483644, new EmfLogBrushEx
		{
			BrushStyle = WmfBrushStyle.Solid,
			Argb32ColorRef = -16777216
		});
		// Null stock entries: GetObject returns null for them, and SelectObject special-cases
		// them.
		dictionary.Add(-2147483643, null);
		dictionary.Add(-2147483642, new EmfLogPen
		{
			PenStyle = EmfPenStyle.PS_COSMETIC,
			Width = new Point(1, 0),
			Argb32ColorRef = ColorConversion4.GetWhiteArgb()
		});
		dictionary.Add(-2147483641, new EmfLogPen
		{
			PenStyle = EmfPenStyle.PS_COSMETIC,
			Width = new Point(1, 0),
			Argb32ColorRef = ColorConversion4.GetBlackArgb()
		});
		dictionary.Add(-2147483640, null);
		dictionary.Add(-2147483638, new EmfLogFont
		{
			CharSet = WmfCharacterSet.Oem,
			PitchAndFamily = new WmfPitchAndFamily(WmfPitchFont.FixedPitch, WmfFamilyFont.FfDontcare)
		});
		dictionary.Add(-2147483637, new EmfLogFont
		{
			CharSet = WmfCharacterSet.Ansi,
			PitchAndFamily = new WmfPitchAndFamily(WmfPitchFont.FixedPitch, WmfFamilyFont.FfDontcare)
		});
		dictionary.Add(-2147483636, new EmfLogFont
		{
			CharSet = WmfCharacterSet.Ansi,
			PitchAndFamily = new WmfPitchAndFamily(WmfPitchFont.VariablePitch, WmfFamilyFont.FfDontcare)
		});
		// Aliases rather than copies: these keys return the same object as the variable-pitch font
		// above.
		dictionary.Add(-2147483635, dictionary[-2147483636]);
		dictionary.Add(-2147483634, dictionary[-2147483636]);
		dictionary.Add(-2147483633, new EmfLogPalette());
		dictionary.Add(-2147483632, dictionary[-2147483636]);
		dictionary.Add(-2147483631, dictionary[-2147483636]);
		// Clones are needed here because SelectObject writes colours into these two entries on
		// every selection.
		dictionary.Add(-2147483630, dictionary[int.MinValue].DeepClone());
		dictionary.Add(-2147483629, dictionary[-2147483642].DeepClone());
		return dictionary;
	}

	/// <summary>
	/// Initial selection: the pen whose colour comes from GetBlackArgb, the first solid brush, a
	/// font key that aliases the variable-pitch font, and the stock palette.
	/// </summary>
	private void ResetSelection()
	{
		currentPen = -2147483641;
		currentBrush = int.MinValue;
		currentFont = -2147483635;
		currentPalette = -2147483633;
	}
}
