using System.Collections.Generic;
using System.Diagnostics;
using System;

/// <summary>
/// Orders strings by per-character weight, ignoring letter case, so symbols sort in the order of
/// the table built in the static constructor.
/// </summary>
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
			// Each symbol is stored with the value of symbolOrder.evlz() at its turn, so the
			// table's order decides how symbols sort.
			symbolOrder.evlw(ch, symbolOrder.evlz());
		}
	}
	int IComparer<string>.Compare(string val1, string val2) {
		// Two nulls or the same reference compare equal, and a null sorts before any string.
		if (val1 == val2) {
			return 0;
		}

		if (val1 == null) {
			return -1;
		}

		if (val2 == null) {
			return +1;
		}

		int num = val1.Length;
		int num2 = val2.Length;
		int num3 = 0;
		int num4 = 0;
		// Both indexes always advance together. On a common prefix, the shorter string sorts
		// first, so "ab" before "abc" gives 2 - 3 = -1.
		while (num3 < num && num4 < num2) {
			int num5 = GetSortWeight(val1[num3]);
			int num6 = GetSortWeight(val2[num4]);
			if (num5 != num6) {
				return num5 - num6;
			}

			num3++;
			num4++;
		}

		return num - num2;
	}
	private static int GetSortWeight(char ch) {
		if (char.IsLetterOrDigit(ch)) {
			// char.ToLower uses the current culture, so "A" and "a" get the same weight.
			return char.ToLower(ch) - '0' + symbolOrder.evlz();
		}

		int val = symbolOrder[ch];
		// Characters missing from the table get weight 0.
		if (ChangeList.evmc(val)) {
			return 0;
		}

		return val;
	}
}
