/*
 * Turns stored integers back into enum members through reverse lookup tables that the static
 * constructor builds once, before any lookup runs. Most tables key on the member's own numeric
 * value. Others key on a code computed by a helper class, and three of those keep only the first
 * member that yields a given code. Each lookup method checks one table and returns a fixed member
 * instead of throwing when the integer is absent. One table runs the other way, mapping
 * compression members to integer flags.
 */
using System;
using System.Collections.Generic;


internal sealed class EnumLookupTables
{
	private static Dictionary<int, EdgeKind> edgeKinds;
	private static Dictionary<int, CellData> cellDataByKey;
	private static Dictionary<int, Variant> variants;
	private static Dictionary<int, SelectionMode> selectionModesByKey;
	private static Dictionary<int, LayoutInfo2> layouts;
	private static Dictionary<int, SequenceKind> sequenceKindsByKey;
	private static Dictionary<int, ImageCompression2> compressionsByIndex;
	private static Dictionary<ImageCompression2, int> compressionFlags;
	private static Dictionary<int, GradientMode> gradientModes;
	private static Dictionary<int, BlendMode3> blendModes;
	private static Dictionary<int, IconData> icons;
	private static Dictionary<int, ColorCode> colorCodesByKey;
	private static Dictionary<int, RecordVariant> recordVariantsByKey;
	private static Dictionary<int, StepKind> stepKindsByKey;
	private static Dictionary<int, GammaKind> gammaKindsByWidth;
	static EnumLookupTables()
	{
		edgeKinds = new Dictionary<int, EdgeKind>();
		cellDataByKey = new Dictionary<int, CellData>();
		variants = new Dictionary<int, Variant>();
		selectionModesByKey = new Dictionary<int, SelectionMode>();
		layouts = new Dictionary<int, LayoutInfo2>();
		sequenceKindsByKey = new Dictionary<int, SequenceKind>();
		compressionsByIndex = new Dictionary<int, ImageCompression2>();
		compressionFlags = new Dictionary<ImageCompression2, int>();
		gradientModes = new Dictionary<int, GradientMode>();
		blendModes = new Dictionary<int, BlendMode3>();
		icons = new Dictionary<int, IconData>();
		colorCodesByKey = new Dictionary<int, ColorCode>();
		recordVariantsByKey = new Dictionary<int, RecordVariant>();
		stepKindsByKey = new Dictionary<int, StepKind>();
		gammaKindsByWidth = new Dictionary<int, GammaKind>();
		// Keyed by the member's own value, so the table only filters out integers that are not
		// defined members.
		foreach (int value in Enum.GetValues(typeof(EdgeKind)))
		{
			edgeKinds.Add(value, (EdgeKind)value);
		}
		foreach (int value2 in Enum.GetValues(typeof(CellData)))
		{
			// The key comes from LookupTables7.LookupIndex, not the member value; when several
			// members share a key, the ContainsKey guard keeps the first one enumerated instead of
			// letting Add throw.
			int key = (int)LookupTables7.LookupIndex((CellData)Enum.ToObject(typeof(CellData), value2));
			if (!cellDataByKey.ContainsKey(key))
			{
				cellDataByKey.Add(key, (CellData)value2);
			}
		}
		foreach (int value3 in Enum.GetValues(typeof(Variant)))
		{
			variants.Add(value3, (Variant)value3);
		}
		foreach (int value4 in Enum.GetValues(typeof(SelectionMode)))
		{
			// Unguarded Add: GetSign must give each SelectionMode member a distinct key, since a
			// duplicate throws inside the static constructor and the whole type then fails to
			// initialize; the same holds for the sequence, compression, color and step tables
			// below.
			selectionModesByKey.Add(DirectionTables.GetSign((SelectionMode)Enum.ToObject(typeof(SelectionMode), value4)), (SelectionMode)value4);
		}
		foreach (int value5 in Enum.GetValues(typeof(LayoutInfo2)))
		{
			layouts.Add(value5, (LayoutInfo2)value5);
		}
		foreach (int value6 in Enum.GetValues(typeof(SequenceKind)))
		{
			sequenceKindsByKey.Add(LookupTables5.GetIntValue((SequenceKind)Enum.ToObject(typeof(SequenceKind), value6)), (SequenceKind)value6);
		}
		foreach (int value7 in Enum.GetValues(typeof(ImageCompression2)))
		{
			compressionsByIndex.Add(EnumNameLookup.ToIndex((ImageCompression2)Enum.ToObject(typeof(ImageCompression2), value7)), (ImageCompression2)value7);
		}
		// Only Level1 to Level6 get flags, and indexer assignment cannot throw on repeats; every
		// other member, None included, falls back to Level1's 4096 in FlagOfQeq.
		compressionFlags[ImageCompression2.Level1] = 4096;
		compressionFlags[ImageCompression2.Level2] = 8192;
		compressionFlags[ImageCompression2.Level3] = 12288;
		compressionFlags[ImageCompression2.Level4] = 16384;
		compressionFlags[ImageCompression2.Level5] = 20480;
		compressionFlags[ImageCompression2.Level6] = 28672;
		foreach (int value8 in Enum.GetValues(typeof(GradientMode)))
		{
			gradientModes.Add(value8, (GradientMode)value8);
		}
		foreach (int value9 in Enum.GetValues(typeof(BlendMode3)))
		{
			blendModes.Add(value9, (BlendMode3)value9);
		}
		foreach (int value10 in Enum.GetValues(typeof(IconData)))
		{
			icons.Add(value10, (IconData)value10);
		}
		foreach (int value11 in Enum.GetValues(typeof(ColorCode)))
		{
			colorCodesByKey.Add(EnumLookupTables2.GetCode((ColorCode)Enum.ToObject(typeof(ColorCode), value11)), (ColorCode)value11);
		}
		foreach (int value12 in Enum.GetValues(typeof(RecordVariant)))
		{
			// Same first-wins rule as the cell table, keyed by TagLookup codes.
			int num = (int)TagLookup.GetCode((RecordVariant)Enum.ToObject(typeof(RecordVariant), value12));
			if (!recordVariantsByKey.ContainsKey(num))
			{
				recordVariantsByKey.Add(num, (RecordVariant)value12);
			}
		}
		foreach (int value13 in Enum.GetValues(typeof(StepKind)))
		{
			stepKindsByKey.Add(OwcLookup.LookupValue((StepKind)Enum.ToObject(typeof(StepKind), value13)), (StepKind)value13);
		}
		foreach (int value14 in Enum.GetValues(typeof(GammaKind)))
		{
			// Keyed by the width FieldLookupTables.GetWidth reports, so members of equal width
			// collapse onto the first one enumerated.
			int key2 = (int)FieldLookupTables.GetWidth((GammaKind)Enum.ToObject(typeof(GammaKind), value14));
			if (!gammaKindsByWidth.ContainsKey(key2))
			{
				gammaKindsByWidth.Add(key2, (GammaKind)value14);
			}
		}
	}
	/// <summary>
	/// For example, an integer that no EdgeKind member has returns EdgeKind.None, the same result a
	/// stored None gives.
	/// </summary>
	public static EdgeKind VmxFromValue(int value)
	{
		if (!edgeKinds.ContainsKey(value))
		{
			return EdgeKind.None;
		}
		return edgeKinds[value];
	}
	public static CellData FfdFromKey(int value)
	{
		if (!cellDataByKey.ContainsKey(value))
		{
			return CellData.None;
		}
		return cellDataByKey[value];
	}
	public static Variant HoyFromValue(int value)
	{
		if (!variants.ContainsKey(value))
		{
			return Variant.None;
		}
		return variants[value];
	}
	/// <summary>
	/// The argument is a sign from DirectionTables.GetSign rather than a member value; unmatched
	/// keys fall back to Single.
	/// </summary>
	public static SelectionMode HjvFromKey(int value)
	{
		if (!selectionModesByKey.ContainsKey(value))
		{
			return SelectionMode.Single;
		}
		return selectionModesByKey[value];
	}
	public static LayoutInfo2 EkuFromValue(int value)
	{
		if (!layouts.ContainsKey(value))
		{
			return LayoutInfo2.None;
		}
		return layouts[value];
	}
	public static SequenceKind CmoFromKey(int value)
	{
		if (!sequenceKindsByKey.ContainsKey(value))
		{
			return SequenceKind.None;
		}
		return sequenceKindsByKey[value];
	}
	/// <summary>
	/// Keyed by EnumNameLookup.ToIndex; the flags table below plays no part in this direction.
	/// </summary>
	public static ImageCompression2 QeqFromValue(int value)
	{
		if (!compressionsByIndex.ContainsKey(value))
		{
			return ImageCompression2.None;
		}
		return compressionsByIndex[value];
	}
	/// <summary>
	/// Example: Level3 gives 12288, while None or any member outside Level1 to Level6 gives 4096,
	/// the same as Level1.
	/// </summary>
	public static int FlagOfQeq(ImageCompression2 value)
	{
		if (!compressionFlags.ContainsKey(value))
		{
			return compressionFlags[ImageCompression2.Level1];
		}
		return compressionFlags[value];
	}
	public static GradientMode CviFromValue(int value)
	{
		if (!gradientModes.ContainsKey(value))
		{
			return GradientMode.None;
		}
		return gradientModes[value];
	}
	/// <summary>
	/// Unknown values fall back to Normal, and JotFromValue below falls back to White, rather than
	/// to a None member.
	/// </summary>
	public static BlendMode3 VwxFromValue(int value)
	{
		if (!blendModes.ContainsKey(value))
		{
			return BlendMode3.Normal;
		}
		return blendModes[value];
	}
	public static IconData UvxFromValue(int value)
	{
		if (!icons.ContainsKey(value))
		{
			return IconData.None;
		}
		return icons[value];
	}
	public static ColorCode JotFromValue(int value)
	{
		if (!colorCodesByKey.ContainsKey(value))
		{
			return ColorCode.White;
		}
		return colorCodesByKey[value];
	}
	/// <summary>
	/// Keys are TagLookup codes; on a shared code only the first member stored can ever come back.
	/// </summary>
	public static RecordVariant GicFromKey(int value)
	{
		if (!recordVariantsByKey.ContainsKey(value))
		{
			return RecordVariant.None;
		}
		return recordVariantsByKey[value];
	}
	public static StepKind OwcFromKey(int value)
	{
		if (!stepKindsByKey.ContainsKey(value))
		{
			return StepKind.Undefined;
		}
		return stepKindsByKey[value];
	}
	public static GammaKind IfsFromValue(int value)
	{
		if (!gammaKindsByWidth.ContainsKey(value))
		{
			return GammaKind.Unknown;
		}
		return gammaKindsByWidth[value];
	}
}
