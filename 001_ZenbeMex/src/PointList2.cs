/// <summary>
/// Growable list of PointF whose first count slots of a backing array are live; removed slots are
/// cleared. Each index and range is checked before use. Growth starts at 4 and doubles. Add and
/// Insert place one point, AddRange and AddList go through InsertCore, and tails move with
/// Array.Copy. Equality and hashing go by content, so a list used as a key must not change.
/// </summary>
internal sealed class PointList2 {
	System.Drawing.PointF[] items;
	int count;
	/// <summary>
	/// Shared zero-length array, so empty lists allocate nothing until the first add.
	/// </summary>
	static readonly System.Drawing.PointF[] EmptyItems = new System.Drawing.PointF[0];
	/// <summary>
	/// Never assigned, so removed slots are cleared to the default PointF.
	/// </summary>
	static System.Drawing.PointF defaultPoint;

	public PointList2() {
		items = EmptyItems;
	}

	public PointList2(int capacity) {
		ArgumentGuard.RequireNonNegative(capacity, StringTable2.Lookup(-2076872793));
		items = new System.Drawing.PointF[capacity];
	}

	public PointList2(System.Drawing.PointF[] points) : this(points, true) {
	}

	/// <summary>
	/// With copy false the caller's array becomes the backing store, and writes show on both sides
	/// until growth replaces it.
	/// </summary>
	public PointList2(System.Drawing.PointF[] points, bool copy) {
		ArgumentGuard.Require(points, StringTable2.Lookup(-2076872752));
		count = points.Length;
		if (copy) {
			items = new System.Drawing.PointF[count];
			points.CopyTo(items, 0);
		} else {
			items = points;
		}
	}

	public PointList2(PointList2 other) {
		ArgumentGuard.Require(other, StringTable2.Lookup(-2076872756));
		// ToArray trims the copy, so its capacity equals the source count.
		items = other.ToArray();
		count = other.count;
	}

	public static PointList2 WithCapacity() {
		return new PointList2(16);
	}

	public void Add(System.Drawing.PointF point) {
		EnsureCapacity(count + 1);
		items[count++] = point;
	}

	public void AddRange(System.Drawing.PointF[] points) {
		InsertRange(count, points);
	}

	public void AddList(PointList2 other) {
		InsertList(count, other);
	}

	void ValidateIndex(int index) {
		// Element indexes run from 0 to count − 1; insert positions may also equal count.
		ArgumentGuard.Require(index, 0, count - 1, StringTable2.Lookup(-2076872711));
	}

	void ValidateInsertIndex(int index) {
		ArgumentGuard.Require(index, 0, count, StringTable2.Lookup(-2076872711));
	}

	/// <summary>
	/// Index and length must be non-negative and index + length must not pass count; length 0 at
	/// index count is allowed.
	/// </summary>
	void ValidateRange(int index, int length) {
		ArgumentGuard.RequireNonNegative(index, StringTable2.Lookup(-2076872711));
		ArgumentGuard.RequireNonNegative(length, StringTable2.Lookup(-2076872715));
		if (index + length > count) {
			throw new System.ArgumentException(StringTable2.Lookup(-2076872735));
		}
	}

	public void Clear() {
		System.Array.Clear(items, 0, count);
		count = 0;
	}

	public bool Contains(System.Drawing.PointF point) {
		if (count == 0) {
			return false;
		}
		return IndexOf(point) >= 0;
	}

	public void CopyTo(System.Drawing.PointF[] array) {
		CopyTo(array, 0);
	}

	public void CopyTo(System.Drawing.PointF[] array, int arrayIndex) {
		// No range check here; Array.Copy throws if the array has too little room after
		// arrayIndex.
		System.Array.Copy(items, 0, array, arrayIndex, count);
	}

	public void CopyRangeTo(int index, System.Drawing.PointF[] array, int arrayIndex, int length) {
		ValidateRange(index, length);
		System.Array.Copy(items, index, array, arrayIndex, length);
	}

	/// <summary>
	/// Inserting 10 into a list of 3 with capacity 4 needs 13; doubling gives only 8, so 13 is
	/// used.
	/// </summary>
	void EnsureCapacity(int minCapacity) {
		if (items.Length >= minCapacity) {
			return;
		}
		int newCapacity = items.Length == 0 ? 4 : items.Length * 2;
		if (newCapacity < minCapacity) {
			newCapacity = minCapacity;
		}
		SetCapacity(newCapacity);
	}

	public PointList2 GetRange(int index, int length) {
		ValidateRange(index, length);
		PointList2 range = new PointList2(length);
		System.Array.Copy(items, index, range.items, 0, length);
		range.count = length;
		return range;
	}

	public int IndexOf(System.Drawing.PointF point) {
		return IndexOf(point, 0);
	}

	public int IndexOf(System.Drawing.PointF point, int startIndex) {
		return IndexOf(point, startIndex, count - startIndex);
	}

	public int IndexOf(System.Drawing.PointF point, int startIndex, int length) {
		ValidateRange(startIndex, length);
		return System.Array.IndexOf<System.Drawing.PointF>(items, point, startIndex, length);
	}

	public void Insert(int index, System.Drawing.PointF point) {
		ValidateInsertIndex(index);
		EnsureCapacity(count + 1);
		if (index < count) {
			System.Array.Copy(items, index, items, index + 1, count - index);
		}
		items[index] = point;
		count++;
	}

	public void InsertRange(int index, System.Drawing.PointF[] points) {
		ArgumentGuard.Require(points, StringTable2.Lookup(-2076872752));
		InsertCore(index, points, points.Length);
	}

	public void InsertList(int index, PointList2 other) {
		ArgumentGuard.Require(other, StringTable2.Lookup(-2076872756));
		InsertCore(index, other.items, other.count);
	}

	void InsertCore(int index, System.Drawing.PointF[] points, int length) {
		ValidateInsertIndex(index);
		if (length == 0) {
			return;
		}
		EnsureCapacity(count + length);
		// Opens a gap of length at index by moving the tail right; Array.Copy handles the overlap.
		if (index < count) {
			System.Array.Copy(items, index, items, index + length, count - index);
		}
		// Self-insert: after the shift the source is split around the gap, so the head and the
		// moved tail are copied separately. [A,B,C] at 1 becomes [A,B,C,_,B,C], then
		// [A,A,C,_,B,C], then [A,A,B,C,B,C].
		if (items == points) {
			System.Array.Copy(items, 0, items, index, index);
			System.Array.Copy(items, index + length, items, index * 2, count - index);
		} else {
			System.Array.Copy(points, 0, items, index, length);
		}
		count += length;
	}

	public int LastIndexOf(System.Drawing.PointF point) {
		return count == 0 ? -1 : LastIndexOf(point, count - 1);
	}

	public int LastIndexOf(System.Drawing.PointF point, int startIndex) {
		return LastIndexOf(point, startIndex, startIndex + 1);
	}

	/// <summary>
	/// Searches backward, so length may be at most startIndex + 1; checking the range at count − 1
	/// − startIndex enforces this, e.g. count 5 and startIndex 3 allow length 4.
	/// </summary>
	public int LastIndexOf(System.Drawing.PointF point, int startIndex, int length) {
		ValidateIndex(startIndex);
		int offset = count - 1 - startIndex;
		ValidateRange(offset, length);
		return System.Array.LastIndexOf<System.Drawing.PointF>(items, point, startIndex, length);
	}

	public bool Remove(System.Drawing.PointF point) {
		int index = IndexOf(point);
		if (index >= 0) {
			RemoveAt(index);
			return true;
		}
		return false;
	}

	public void RemoveAt(int index) {
		ValidateIndex(index);
		// Decrementing first makes count the old last slot, which is cleared after the tail shifts
		// left.
		count--;
		if (index < count) {
			System.Array.Copy(items, index + 1, items, index, count - index);
		}
		items[count] = defaultPoint;
	}

	public void RemoveRange(int index, int length) {
		ValidateRange(index, length);
		if (length == 0) {
			return;
		}
		count -= length;
		if (index < count) {
			System.Array.Copy(items, index + length, items, index, count - index);
		}
		System.Array.Clear(items, count, length);
	}

	public void Reverse() {
		Reverse(0, count);
	}

	public void Reverse(int index, int length) {
		ValidateRange(index, length);
		System.Array.Reverse(items, index, length);
	}

	public System.Drawing.PointF[] ToArray() {
		System.Drawing.PointF[] result = new System.Drawing.PointF[count];
		System.Array.Copy(items, 0, result, 0, count);
		return result;
	}

	public override string ToString() {
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		for (int i = 0; i < count; i++) {
			if (i != 0) {
				builder.Append(' ');
			}
			builder.Append(items[i]);
		}
		return builder.ToString();
	}

	public void TrimExcess() {
		// Shrinks only when under 90% full: capacity 10 gives threshold 9, so count 8 shrinks to 8
		// and count 9 stays.
		int threshold = (int)(items.Length * 0.9);
		if (count < threshold) {
			SetCapacity(count);
		}
	}

	public int Capacity() {
		return items.Length;
	}

	public void SetCapacity(int capacity) {
		if (capacity == items.Length) {
			return;
		}
		ArgumentGuard.RequireNonNegative(capacity, StringTable2.Lookup(-2076847359));
		// A capacity below count would drop items; capacity 0 switches to the shared empty array.
		if (capacity < count) {
			throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2076875845), StringTable2.Lookup(-2076873135));
		}
		if (capacity > 0) {
			System.Drawing.PointF[] newItems = new System.Drawing.PointF[capacity];
			if (count > 0) {
				System.Array.Copy(items, 0, newItems, 0, count);
			}
			items = newItems;
		} else {
			items = EmptyItems;
		}
	}

	public int Count() {
		return count;
	}

	public System.Drawing.PointF this[int index] {
		get {
			ValidateIndex(index);
			return items[index];
		}
		set {
			ValidateIndex(index);
			items[index] = value;
		}
	}

	/// <summary>
	/// Equal when counts match and every pair compares equal; null is unequal.
	/// </summary>
	internal bool ContentEquals(PointList2 other) {
		if (other == null) {
			return false;
		}
		if ((object)this == (object)other) {
			return true;
		}
		if (Count() != other.Count()) {
			return false;
		}
		for (int i = 0; i < Count(); i++) {
			if (this[i] != other[i]) {
				return false;
			}
		}
		return true;
	}

	public override bool Equals(object obj) {
		if (obj == null) {
			return false;
		}
		if ((object)this == obj) {
			return true;
		}
		// Exact type match, so instances of other types are never equal.
		if (obj.GetType() != typeof(PointList2)) {
			return false;
		}
		return ContentEquals((PointList2)obj);
	}

	public override int GetHashCode() {
		// Folds item hashes in order as hash·397 XOR item, so order matters and an empty list
		// hashes to 0.
		int hash = 0;
		for (int i = 0; i < count; i++) {
			hash = hash * 397 ^ items[i].GetHashCode();
		}
		return hash;
	}
}
