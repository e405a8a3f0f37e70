using System;
using System.Diagnostics;

/// <summary>
/// An item that is sorted by two order values and then by its own comparison.
/// </summary>
internal abstract class OrderedItem : IFrameSink, IComparable<OrderedItem>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected internal readonly int PrimaryOrder;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected internal readonly int SecondaryOrder;

	/// <summary>
	/// Compares items whose order values are equal.
	/// </summary>
	protected internal abstract int CompareTiebreak(OrderedItem other);

	public abstract void ApplyStyle(BinaryWriter2 writer);

	public abstract int GetStyleIndex();

	/// <summary>
	/// Protected constructor.
	/// </summary>
	protected internal OrderedItem(int primaryOrder, int secondaryOrder)
	{
		PrimaryOrder = primaryOrder;
		SecondaryOrder = secondaryOrder;
	}

	/// <summary>
	/// Compares this item to the specified item.
	/// </summary>
	public int CompareTo(OrderedItem other)
	{
		// A null item sorts before every item.
		if (other == null)
			return 1;

		// Primary order decides first. Secondary order is used only when the primaries are equal,
		// and the tiebreak only when both are equal.
		if (PrimaryOrder != other.PrimaryOrder)
			return PrimaryOrder - other.PrimaryOrder;

		if (SecondaryOrder != other.SecondaryOrder)
			return SecondaryOrder - other.SecondaryOrder;

		return CompareTiebreak(other);
	}
}
