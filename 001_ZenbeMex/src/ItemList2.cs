/*
 * Factory methods and cursor hooks for a list of document handles, where empty input gives the
 * shared Empty instance instead of a new list. Null input is handled differently by each factory:
 * CreateFromArray returns Empty, CreateFromItems throws, and CreateOrNull returns null.
 * CreateFromReadOnly and CreateFromSequence read Count directly, so they need a non-null argument.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal class ItemList2 : ValueList2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static new readonly ItemList2 Empty = new ItemList2();

	public ItemList2()
	{
	}

	public ItemList2(DocumentHandleBase item)
		: base(item)
	{
	}

	public ItemList2(DocumentHandleBase first, DocumentHandleBase second)
		: base(first, second)
	{
	}

	public ItemList2(params DocumentHandleBase[] items)
		: base(items)
	{
	}

	public ItemList2(ItemList items)
		: base(items)
	{
	}

	public ItemList2(IReadOnlyCollection<DocumentHandleBase> items)
		: base(items)
	{
	}

	internal ItemList2(DocumentHandleBase[] items, bool copyItems)
		: base(items, copyItems)
	{
	}

	public static ItemList2 CreateFromArray(ValueList2[] lists)
	{
		if (lists == null)
		{
			return Empty;
		}
		switch (lists.Length)
		{
		case 0:
			return Empty;
		// A single list goes through CreateFromList, so an existing ItemList2 is returned as it
		// is. Two or more lists are combined by ValueList2.brye.
		case 1:
			return CreateFromList(lists[0]);
		default:
			return CreateUnchecked(ValueList2.brye(lists));
		}
	}

	public static ItemList2 CreateFromReadOnly(IReadOnlyCollection<DocumentHandleBase> items)
	{
		if (items.Count >= 1)
		{
			return new ItemList2(items);
		}
		return Empty;
	}

	public static ItemList2 CreateFromItem(DocumentHandleBase item)
	{
		return new ItemList2(item);
	}

	public static ItemList2 CreateFromPair(DocumentHandleBase first, DocumentHandleBase second)
	{
		return new ItemList2(first, second);
	}

	public static ItemList2 CreateFromItems(DocumentHandleBase[] items)
	{
		if (items == null)
		{
			throw new ArgumentNullException(StringTable.cgza(1245987600));
		}
		if (items.Length >= 1)
		{
			return new ItemList2(items);
		}
		return Empty;
	}

	public static ItemList2 CreateOrNull(DocumentHandleBase[] items)
	{
		if (items == null)
		{
			return null;
		}
		if (items.Length >= 1)
		{
			return new ItemList2(items);
		}
		return Empty;
	}

	public static ItemList2 CreateFromList(ValueList2 list)
	{
		if (list is ItemList2 result)
		{
			return result;
		}
		// Other kinds of list are wrapped from their bryd handles through CreateUnchecked.
		return CreateUnchecked(list.bryd);
	}

	public static ItemList2 CreateFromSequence(ItemList items)
	{
		if (items.Count >= 1)
		{
			return new ItemList2(items);
		}
		return Empty;
	}

	/// <summary>
	/// Passes false for copyItems to the base constructor. Being internal, only code in this
	/// assembly can build a list this way.
	/// </summary>
	internal static ItemList2 CreateUnchecked(DocumentHandleBase[] items)
	{
		if (items.Length >= 1)
		{
			return new ItemList2(items, false);
		}
		return Empty;
	}

	internal override IWeighted CreateSmallCursor(int kind)
	{
		// The kind argument is ignored. The small and plain cursors start at 0 with length 16,
		// while the range versions take start and length from the caller.
		return new ListToken(0, 16, IWriter.eycs(3, bryd));
	}

	internal override IWeighted CreateRangeCursor(int kind, int start, int length)
	{
		return new ListToken(start, length, IWriter.eycs(3, bryd));
	}

	internal sealed override ByteSequence CreateCursor()
	{
		return new ItemToken(0, 16, IWriter.eycs(bryd));
	}

	internal sealed override ByteSequence CreateSubCursor(int start, int length)
	{
		return new ItemToken(start, length, IWriter.eycs(bryd));
	}

	internal override CategoryFilter CreateReader()
	{
		return new CategoryFilter(xbm.eyfi(bryj()), false);
	}

	internal override Asn1TaggedObject CreateEnumerator()
	{
		return new Asn1TaggedObject((ValueList2)this);
	}

	internal override Asn1Factory CreateBuffer()
	{
		return BinaryValue.FromBytesTrusted(ljp.copy(bryk()));
	}

	internal override AlgorithmParameters CreateWriter()
	{
		return new wks(false, bryd);
	}

	internal static int GetCapacity(int count)
	{
		return IWriter.eycv(16, count);
	}
}
