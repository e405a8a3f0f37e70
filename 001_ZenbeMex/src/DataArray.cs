/*
 * JSON-style array node that starts either from explicit items or lazily from a PrimitiveReader.
 * The Items property turns the reader's elements into DataValue children on first use. Every
 * insert path makes this array the parent of each non-null item, and every removal path clears the
 * parent. Snapshot and InitializeList pair their memory barriers so that a reader who sees
 * sourceNode cleared also sees itemList set. WriteTo and Clone use the raw source directly when
 * the list has not yet been built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

[DebuggerTypeProxy(typeof(DebugView))]
internal sealed partial class DataArray : DataValue, IList<DataValue>, ICollection<DataValue>, IEnumerable<DataValue>, IEnumerable {
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PrimitiveReader? sourceNode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<DataValue> itemList;

	public DataArray(DebugFlag? options = null) : base(options) {
	}

	public DataArray(DebugFlag options, params DataValue[] items) : base(options) {
		InitializeFrom(items);
	}

	public DataArray(DebugFlag options, [Argument] params ItemList<DataValue> items) : base(options) {
		InitializeFrom(items);
	}

	public DataArray(params DataValue[] items) : base(null) {
		InitializeFrom(items);
	}

	public DataArray([Argument] params ItemList<DataValue> items) : base(null) {
		InitializeFrom(items);
	}

	internal DataArray(PrimitiveReader node, DebugFlag? options = null) : base(options) {
		sourceNode = node;
	}

	internal override PrimitiveReader? GetSourceNode() => sourceNode;

	private protected override JsonTokenType GetValueKind() => JsonTokenType.Array;

	/// <summary>
	/// An unbuilt array is cloned by cloning its reader, or as an empty array when there is no
	/// reader. A built array is cloned item by item, null items stay null, and Add makes the clone
	/// the parent of each copy.
	/// </summary>
	internal override DataValue Clone() {
		Snapshot(out var list, out var node);
		if (list == null) {
			if (!node.HasValue) return new DataArray(GetOptions());

			PrimitiveReader value = node.Value;
			return new DataArray(value.Clone(), GetOptions());
		}

		DataArray clone = new DataArray(GetOptions()) {
			itemList = new List<DataValue>(list.Count)
		};
		for (var i = 0; i < list.Count; i++) clone.Add(list[i]?.Clone());

		return clone;
	}

	/// <summary>
	/// A DataMap is never equal, and a VariantValue decides the comparison itself. Two arrays are
	/// equal when their counts match and each pair at the same index is deep-equal; reading Items
	/// builds both lists.
	/// </summary>
	internal override bool DeepEquals(DataValue other) {
		DataMap map = other as DataMap;
		if (map != null) return false;

		VariantValue variant = other as VariantValue;
		if (variant != null) return variant.IsSameValue(this);

		DataArray array = other as DataArray;
		if (array != null) {
			var items = this.Items;
			List<DataValue> otherItems = array.Items;
			if (items.Count != otherItems.Count) return false;

			for (var i = 0; i < items.Count; i++)
				if (!DataValue.AreDeepEqual(items[i], otherItems[i]))
					return false;

			return true;
		}

		return false;
	}

	internal int IndexOfNode(DataValue node) => Items.IndexOf(node);

	/// <summary>
	/// The enumerator is created in state -2 so that its first GetEnumerator call on the same
	/// thread can return the instance itself.
	/// </summary>
	public IEnumerable<T> EnumerateAs<T>() => new ItemEnumerator<T>(-2) {
		owner = this
	};

	/// <summary>
	/// Copies the array into a new list, so later changes to the caller's array do not reach this
	/// node.
	/// </summary>
	private void InitializeFrom(DataValue[] items) {
		var list = new List<DataValue>(items);
		for (var i = 0; i < list.Count; i++) list[i]?.AssignParent(this);

		itemList = list;
	}

	private void InitializeFrom(ItemList<DataValue> items) {
		var list = new List<DataValue>(items.GetLength());
		for (var i = 0; i < items.GetLength(); i++)
			list.Add(items[i]);

		for (var j = 0; j < list.Count; j++) list[j]?.AssignParent(this);

		itemList = list;
	}

	/// <summary>
	/// A Null token yields null rather than an empty array. Any token other than Array or Null
	/// throws InvalidOperationException.
	/// </summary>
	public static DataArray? FromSource(PrimitiveReader node, DebugFlag? options) {
		return node.GetTokenType() switch {
			JsonTokenType.Array => new DataArray(node, options),
			JsonTokenType.Null => null,
			_ => throw new InvalidOperationException(Messages.Format(Messages.GetNodeTypeMismatch(), StringTable2.Lookup(-2076733890)))
		};
	}

	[RequiresDynamicCode("Creating JsonValue instances with non-primitive types is not compatible with trimming. It can result in non-primitive types being serialized, which may have their members trimmed.")]
	[RequiresRuntimeCode("Creating JsonValue instances with non-primitive types requires generating code at runtime.")]
	public void AddValue<T>(T item) {
		// The value is created with this array's options, and Add then makes this array its
		// parent.
		var value = DataValue.Create(item, GetOptions());
		Add(value);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private List<DataValue> Items => itemList ?? InitializeList();

	private protected override DataValue GetItemAt(int index) => Items[index];

	/// <summary>
	/// The new value is given its parent before the old item is detached and replaced.
	/// </summary>
	private protected override void SetItemAt(int index, DataValue value) {
		value?.AssignParent(this);
		DetachParent(Items[index]);
		Items[index] = value;
	}

	/// <summary>
	/// The parent writes its own path first, then this array appends the child's index; a child at
	/// index 2 adds "[2]".
	/// </summary>
	internal override void AppendPath(ref PathBuilder path, DataValue child) {
		Parent?.AppendPath(ref path, this);
		if (child != null) {
			var index = Items.IndexOf(child);
			path.Append('[');
			path.Append(index.ToString());
			path.Append(']');
		}
	}

	public override void WriteTo(ValueWriter writer, SerializationContext context = null) {
		if (writer == null) Diagnostics2.ThrowArgumentNull(StringTable2.Lookup(-2077858270));

		List<DataValue> list;
		PrimitiveReader? node;
		Snapshot(out list, out node);
		// An unbuilt array with a source writes the raw source and does not build the list. With
		// neither list nor source, Items creates an empty list and the output is an empty array.
		if (list == null && node.HasValue) {
			PrimitiveReader value = node.Value;
			value.WriteTo(writer);
			return;
		}

		writer.WriteStartArray();
		foreach (DataValue item in Items)
			if (item == null)
				writer.WriteNullValue();
			else
				item.WriteTo(writer, context);

		writer.WriteEndArray();
	}

	/// <summary>
	/// Converts each source element through JsonValueConverter and sets this array as its parent.
	/// The list is published before sourceNode is cleared, with a barrier between them, so Snapshot
	/// never sees both missing once a source existed.
	/// </summary>
	private List<DataValue> InitializeList() {
		Snapshot(out var list, out var node);
		if (list == null) {
			if (node.HasValue) {
				PrimitiveReader reader = node.Value;
				list = new List<DataValue>(reader.GetArrayLength());
				var enumerator = reader.EnumerateArray().GetEnumerator();
				try {
					while (enumerator.MoveNext()) {
						DataValue value = JsonValueConverter.CreateValue(enumerator.Current, GetOptions());
						value?.AssignParent(this);
						list.Add(value);
					}
				}
				finally {
					enumerator.Dispose();
				}
			}
			else {
				list = new List<DataValue>();
			}

			itemList = list;
			Interlocked.MemoryBarrier();
			sourceNode = null;
		}

		return list;
	}

	/// <summary>
	/// Reads sourceNode before itemList with a barrier between them. This matches the write order
	/// in InitializeList.
	/// </summary>
	private void Snapshot(out List<DataValue>? list, out PrimitiveReader? node) {
		node = sourceNode;
		Interlocked.MemoryBarrier();
		list = itemList;
	}

	public int Count => Items.Count;

	public void Add(DataValue item) {
		item?.AssignParent(this);
		Items.Add(item);
	}

	public void Clear() {
		// Reads the field directly so that clearing an unbuilt array only drops the source and
		// builds nothing.
		var list = itemList;
		if (list == null) {
			sourceNode = null;
			return;
		}

		for (var i = 0; i < list.Count; i++) DetachParent(list[i]);

		list.Clear();
	}

	public bool Contains(DataValue item) => Items.Contains(item);

	public int IndexOf(DataValue item) => Items.IndexOf(item);

	public void Insert(int index, DataValue item) {
		item?.AssignParent(this);
		Items.Insert(index, item);
	}

	public bool Remove(DataValue item) {
		if (Items.Remove(item)) {
			DetachParent(item);
			return true;
		}

		return false;
	}

	public void RemoveAt(int index) {
		// The item is read before removal so that it can still be detached afterwards.
		var item = Items[index];
		Items.RemoveAt(index);
		DetachParent(item);
	}

	void ICollection<DataValue>.CopyTo(DataValue[] array, int arrayIndex) => Items.CopyTo(array, arrayIndex);

	public IEnumerator<DataValue> GetEnumerator() => Items.GetEnumerator();

	IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();

	bool ICollection<DataValue>.IsReadOnly => false;

	private static void DetachParent(DataValue item) {
		if (item != null) item.Parent = null;
	}

	private sealed partial class ItemEnumerator<T0> : IEnumerable<T0>, IEnumerable, IEnumerator<T0>, IDisposable, IEnumerator {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int state;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private T0 current;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int initialThreadId;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public DataArray owner;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<DataValue>.Enumerator listEnumerator;

		/// <summary>
		/// Records the creating thread. GetEnumerator reuses this instance only on that thread and
		/// only while the state is still -2.
		/// </summary>
		[DebuggerHidden]
		public ItemEnumerator(int state) {
			this.state = state;
			initialThreadId = Environment.CurrentManagedThreadId;
		}

		[DebuggerHidden]
		void IDisposable.Dispose() {
			// Only states -3 and 1 own a live list enumerator to dispose. Disposing sets the state
			// to -1.
			var currentState = state;
			if (currentState is -3 or 1)
				try {
				}
				finally {
					DisposeEnumerator();
				}
		}

		private void DisposeEnumerator() {
			state = -1;
			listEnumerator.Dispose();
		}

		T0 IEnumerator<T0>.Current {
			[DebuggerHidden]
			get => current;
		}

		[DebuggerHidden]
		void IEnumerator.Reset() {
			throw new NotSupportedException();
		}

		object IEnumerator.Current {
			[DebuggerHidden]
			get => current;
		}

		[DebuggerHidden]
		IEnumerator<T0> IEnumerable<T0>.GetEnumerator() {
			ItemEnumerator<T0> enumerator;
			// A second call, or a call from another thread, gets a fresh enumerator in state 0
			// that shares the same owner.
			if (state == -2 && initialThreadId == Environment.CurrentManagedThreadId) {
				state = 0;
				enumerator = this;
			}
			else {
				enumerator = new ItemEnumerator<T0>(0) {
					owner = owner
				};
			}

			return enumerator;
		}

		[DebuggerHidden]
		IEnumerator IEnumerable.GetEnumerator() =>
			((IEnumerable<T0>)this).GetEnumerator();
	}

	[ExcludeFromCodeCoverage]
	private sealed class DebugView {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly DataArray node;

		public DebugView(DataArray node) {
			this.node = node;
		}

		internal struct NodeView {
			[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
			public DataValue Value;
		}
	}
}
