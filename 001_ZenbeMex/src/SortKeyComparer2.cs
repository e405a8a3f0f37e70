/*
 * Orders strings one character at a time. Letters and digits are compared without case and rank
 * above a fixed table of punctuation symbols. A null string sorts before any other, and a string
 * sorts before any longer string it is a prefix of.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System;

internal sealed class SortKeyComparer2 : IComparer<string> {
	/// <summary>
	/// The shared comparer instance.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly IComparer<string> Instance;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly ChangeList symbolOrder;
	private SortKeyComparer2() {
	}
	static SortKeyComparer2() {
		Instance = new SortKeyComparer2();
		int[] specialSymbols = { '!', '"', '#', '$', '%', '&', '(', ')', '*', ',', '.', '/', ':', ';', '?', '@', '[', '\\', '\'', '-', ']', '^', '_', '`', '{', '|', '}', '~', '+', '<', '=', '>' };
		symbolOrder = new ChangeList();
		foreach (int ch in specialSymbols) {
			// Each symbol is stored with the value of symbolOrder.GetCount() at its turn, so the
			// table's order decides how symbols sort.
			symbolOrder.Set(ch, symbolOrder.GetCount());
		}
	}
	int IComparer<string>.Compare(string val1, string val2) {
		// The string == operator compares values, so equal strings and two nulls both return 0
		// here.
		if (val1 == val2) {
			return 0;
		}

		if (val1 == null) {
			return -1;
		}

		if (val2 == null) {
			return +1;
		}

		int length1 = val1.Length;
		int length2 = val2.Length;
		int index1 = 0;
		int index2 = 0;
		while (index1 < length1 && index2 < length2) {
			int weight1 = GetSortWeight(val1[index1]);
			int weight2 = GetSortWeight(val2[index2]);
			if (weight1 != weight2) {
				// The raw difference of the weights is returned, so only its sign is meaningful.
				return weight1 - weight2;
			}

			index1++;
			index2++;
		}

		// Reached only when one string is a prefix of the other; "ab" against "abc" gives -1.
		return length1 - length2;
	}
	private static int GetSortWeight(char ch) {
		if (char.IsLetterOrDigit(ch)) {
			// Letters and digits are offset by the symbol table's count. 'A' and 'a' both give 'a'
			// - '0', which is 49, plus that count, so case is ignored.
			return char.ToLower(ch) - '0' + symbolOrder.GetCount();
		}

		int val = symbolOrder[ch];
		if (ChangeList.IsMissing(val)) {
			// Characters that are neither letters, digits nor listed symbols all weigh 0.
			return 0;
		}

		return val;
	}
}
