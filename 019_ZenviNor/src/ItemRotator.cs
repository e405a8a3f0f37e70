/*
 * Pops a shift and then a count from the reader's stack and cycles the top count items by shift
 * places. A positive shift moves items toward the top and a negative one moves them away from it.
 */
using System;
using System.Collections.Generic;

internal sealed class ItemRotator : NamedReference {
	internal override void Accept(DocumentReader3 reader) {
		if (reader == null) {
			return;
		}
		if (reader.GetItemCount() < 2) {
			return;
		}
		// Both operands are popped before validation, so every early return below leaves them
		// consumed.
		TypedValue shiftValue = reader.PopItem();
		TypedValue countValue = reader.PopItem();
		if (shiftValue is NumericValue2) {
			if (countValue is NumericValue2) {
				int count = ((NumericValue2)(countValue)).GetValue();
				if (count < 1) {
					return;
				}
				if (count > reader.GetItemCount()) {
					return;
				}
				int shift = ((NumericValue2)(shiftValue)).GetValue();
				if (shift == 0) {
					return;
				}
				// Example: with a b c and c on top, count 3 and shift 1 give c a b; shift -1 gives
				// b c a. A shift above count keeps cycling, so it acts modulo count.
				if (shift > 0) {
					var queue = new Queue<TypedValue>();
					while (count > 0) {
						count -= 1;
						queue.Enqueue(reader.PopItem());
					}
					while (shift > 0) {
						shift -= 1;
						queue.Enqueue(queue.Dequeue());
					}
					var stack = new Stack<TypedValue>();
					while (queue.Count > 0) {
						stack.Push(queue.Dequeue());
					}
					while (stack.Count > 0) {
						reader.PushItem(stack.Pop());
					}
					return;
				}
				var reversed = new Stack<TypedValue>();
				while (count > 0) {
					count -= 1;
					reversed.Push(reader.PopItem());
				}
				var ordered = new Queue<TypedValue>();
				while (reversed.Count > 0) {
					ordered.Enqueue(reversed.Pop());
				}
				while (shift < 0) {
					shift += 1;
					ordered.Enqueue(ordered.Dequeue());
				}
				while (ordered.Count > 0) {
					reader.PushItem(ordered.Dequeue());
				}
				return;
			}
		}
		// Reached when either operand is not a NumericValue2, after both were already popped.
		throw new Exception(ResourceStrings2.GetString(-923437554));
	}
}
