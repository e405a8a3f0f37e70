/*
 * Holds a KeyedSequence array taken from an ArrayNode and hands it back either converted to
 * RenderJob through ConverterCache or inside a new ArrayNode.
 */
using System;

namespace ZenbeMex;

internal sealed partial class ObjectArrayWrapper
{
	[Serializable]
	private sealed partial class ConverterCache
	{
		public static Converter<KeyedSequence, RenderJob> converter;

		public static readonly ConverterCache instance = new ConverterCache();

		public ConverterCache()
		{
		}
	}

	private readonly KeyedSequence[] items;

	public ObjectArrayWrapper(ArrayNode source)
	{
		items = source.arxe();
	}

	public static ObjectArrayWrapper Create(qlm source)
	{
		// Only kinds 0, 2, 7, 9 and 13 pass; any other kind throws ArgumentException with the kind
		// appended to the message.
		if (!IsValidKind(source.dpxp()))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077971199) + source.dpxp());
		}
		return new ObjectArrayWrapper(ArrayNode.Wrap(source.dpxo()));
	}

	public static bool IsValidKind(int kind)
	{
		switch (kind)
		{
		case 0:
		case 2:
		case 7:
		case 9:
		case 13:
			return true;
		default:
			return false;
		}
	}

	public RenderJob[] ToKvcArray()
	{
		// The converter delegate is built on the first call and kept in a static field for later
		// calls.
		return Array.ConvertAll(items, ConverterCache.converter ?? (ConverterCache.converter = new Converter<KeyedSequence, RenderJob>(ConverterCache.instance.ddjt)));
	}

	public ArrayNode ToCollection()
	{
		return new ArrayNode(items);
	}
}
