/*
 * A fixed-capacity block of operand values that links to a following block. Count records how many
 * slots are in use, separately from the block's capacity.
 */
using System;
using SelneNo.FileFormats.Emf;

internal sealed class ChainedBuffer {
	private ChainedBuffer next;

	private System.Collections.Generic.IList<OperandValue> items;

	private Int32 count;

	public ChainedBuffer(Int32 a, MemoryTracker b) {
		// When the memory tracker is limited, storage is a ReadOnlyEntryList sized a; otherwise a
		// plain array of a slots is allocated.
		if (b.IsLimited())
			SetItems(new ReadOnlyEntryList(a, b));
		else
			SetItems(new OperandValue[a]);
	}

	public ChainedBuffer GetNext() {
		return next;
	}

	public void SetNext(ChainedBuffer a) {
		next = a;
	}

	public System.Collections.Generic.IList<OperandValue> GetItems() {
		return items;
	}

	private void SetItems(System.Collections.Generic.IList<OperandValue> a) {
		items = a;
	}

	public Int32 GetCount() {
		return count;
	}

	public void SetCount(Int32 a) {
		count = a;
	}

	public static void CopyItems(System.Collections.Generic.IList<OperandValue> a, Int32 b, System.Collections.Generic.IList<OperandValue> c, Int32 g, Int32 l) {
		// Uses Array.Copy when both lists are arrays and CopyRange when both are
		// ReadOnlyEntryList. Mixed pairs fall back to copying l items one by one from a[b] to
		// c[g].
		if (a is OperandValue[] & c is OperandValue[])
			Array.Copy(a as OperandValue[], b, c as OperandValue[], g, l);
		else if (a is ReadOnlyEntryList & c is ReadOnlyEntryList)
			ReadOnlyEntryList.CopyRange(a as ReadOnlyEntryList, b, c as ReadOnlyEntryList, g, l);
		else
			while (l-- > 0)
				c[g++] = a[b++];
	}
}
