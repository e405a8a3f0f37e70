/*
 * An OrderedItem that wraps another, ordering by a style index read from the wrapped item and
 * writing that index ahead of the wrapped item's output.
 */
using System;
using System.Diagnostics;

internal sealed class RankedKey : OrderedItem
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly OrderedItem inner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int styleIndex;

	internal RankedKey(int gridNameKey, int baseTextLang, OrderedItem mapping)
		: base(gridNameKey, baseTextLang)
	{
		inner = mapping;
		styleIndex = mapping.GetStyleIndex();
	}

	/// <summary>
	/// Orders by styleIndex, then by the wrapped items' own comparison. Any other OrderedItem type
	/// throws.
	/// </summary>
	protected internal override int CompareTiebreak(OrderedItem that)
	{
		if (!(that is RankedKey other))
		{
			throw new InvalidOperationException();
		}
		if (styleIndex != other.styleIndex)
		{
			return styleIndex - other.styleIndex;
		}
		return inner.CompareTo(other.inner);
	}

	public override void ApplyStyle(BinaryWriter2 aWriter)
	{
		aWriter.bbcz(32 | PrimaryOrder, dota);
		aWriter.bbcz(styleIndex);
		inner.ApplyStyle(aWriter);
	}

	public override int GetStyleIndex()
	{
		return BinaryWriter2.SizeOf2(dota, styleIndex);
	}
}
