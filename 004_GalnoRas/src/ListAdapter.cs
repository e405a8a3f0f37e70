/*
 * A list wrapper whose operations each delegate directly to a private List<T>. Enumeration returns
 * the list's own enumerator, so changing the list while enumerating throws. Add is virtual, so a
 * subclass can intercept additions. Assigning through the indexer does not pass through Add.
 */
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
internal class ListAdapter<T> : IEnumerable<T>,IEnumerable {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public T this[int index] {
		get {
			return items[index];
		}
		set {
			this.items[index] = value;
		}
	}
	public ListAdapter() {
		this.items = new List<T>();
	}
	public ListAdapter(int capacity) {
		this.items = new List<T>(capacity);
	}
	public virtual void Add(T item) {
		items.Add(item);
	}
	public void ReverseItems() {
		this.items.Reverse();
	}
	public int GetCount() {
		return this.items.Count;
	}
	public void RemoveAt(int index) {
		items.RemoveAt(index);
	}
	public int GetCapacity() {
		return this.items.Capacity;
	}
	/// <summary>
	/// A capacity smaller than the current count throws ArgumentOutOfRangeException.
	/// </summary>
	public void SetCapacity(int capacity) {
		this.items.Capacity = capacity;
	}
	public void ClearItems() {
		this.items.Clear();
	}
	public void SortItems(IComparer<T> comparer) {
		items.Sort(comparer);
	}
	public IEnumerator<T> GetEnumerator() {
		return this.items.GetEnumerator();
	}
	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<T> items=null;
}
