/// <summary>
/// Serves as a key over an array of ioi items. Equality needs both the base EquatableBase check and
/// in-order element equality of the arrays, and the hash combines bofu() with the array through
/// HashHelper.zti.
/// </summary>
internal sealed class ItemArrayKey : EquatableBase, System.IEquatable<ItemArrayKey>
{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly ioi[] values;

		public ItemArrayKey(ioi[] items) : this(items, ValueFlags.None) {}

		public ItemArrayKey(ioi[] items, ValueFlags flags) : base(ValueKind2.MultiLocalizedUnicode, flags)
		{
			if (items == null)
				throw new System.ArgumentNullException(StringTable.cgza(1246196977));
			// The array is kept, not copied, so changing it later changes this key's equality and
			// hash.
			values = items;
		}

		public ioi[] Values()
		{
			return values;
		}

		public override bool Equals(EquatableBase other)
		{
			ItemArrayKey key = other as ItemArrayKey;
			return key != null && Equals(key);
		}

		public bool Equals(ItemArrayKey other)
		{
			if (other == null)
				return false;
			if (ReferenceEquals(this, other))
				return true;
			// SequenceEqual compares in order, so the same items in another order are unequal.
			return base.Equals((EquatableBase)other) && System.Linq.Enumerable.SequenceEqual((System.Collections.Generic.IEnumerable<ioi>)Values(), other.Values());
		}

		public override bool Equals(object obj)
		{
			ItemArrayKey key = obj as ItemArrayKey;
			return key != null && Equals(key);
		}

		public override int GetHashCode()
		{
			return HashHelper.zti(bofu(), Values());
		}
}
