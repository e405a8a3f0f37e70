/*
 * Keeps a set of row/column pairs, each folded into one uint by CellKey.auwk. Add ignores
 * duplicates, Remove of an absent pair does nothing, and every lookup scans the list linearly.
 */
using System;
using System.Collections;

internal sealed class PairRegistry {
	private ArrayList keys = new ArrayList();

	internal void Add(int row, int column) {
		{
			uint key = CellKey.auwk(row, column);
			if (!this.keys.Contains(key)) {
				{
					this.keys.Add(key);
				}
			}
		}
	}

	internal void Remove(int row, int column) {
		{
			uint key = CellKey.auwk(row, column);
			this.keys.Remove(key);
		}
	}

	internal bool IsEmpty() {
		{
			return this.keys.Count == 0;
		}
	}

	internal int Count() {
		{
			return this.keys.Count;
		}
	}

	internal bool Contains(int row, int column) {
		{
			uint key = CellKey.auwk(row, column);
			return this.keys.Contains(key);
		}
	}
}
