internal sealed partial class ShapeDescriptor : KeyBase, System.IEquatable<ShapeDescriptor> {
	/// <summary>
	/// Set by the constructor from the configuration that matched: 3 in the full and matrix cases,
	/// and the primary length in the table and primary-only cases.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int rowCount;

	/// <summary>
	/// Set alongside rowCount: the tertiary length in the full and table cases, 3 in the matrix
	/// case, and the primary length when only primary applies.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int columnCount;

	/// <summary>
	/// Holds the 3×3 input placed in the upper-left of a Matrix4x4, or null when no matrix was
	/// given.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Nullable<System.Numerics.Matrix4x4> matrixTransform;

	/// <summary>
	/// Holds the three offset values, or null when none were given.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Nullable<System.Numerics.Vector3> vectorOffset;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly SampleTable2 extraData;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly KeyBase[] primaryArray;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly KeyBase[] secondaryArray;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly KeyBase[] tertiaryArray;

	/// <summary>
	/// Passes a default ChunkTag.
	/// </summary>
	public ShapeDescriptor(KeyBase[] primary, float[,] matrix, float[] offset, KeyBase[] secondary, SampleTable2 table, KeyBase[] tertiary) : this(primary, matrix, offset, secondary, table, tertiary, default(ChunkTag)) {
	}

	public ShapeDescriptor(KeyBase[] primary, float[,] matrix, float[] offset, KeyBase[] secondary, SampleTable2 table, KeyBase[] tertiary, ChunkTag tag) : base(KeyKind.LutBToA, tag) {
		// These shape checks hold for every configuration. A non-null offset must have 3 values
		// and a non-null matrix must be 3 by 3. No non-null array may contain an item for which
		// IsInvalid returns true.
		ValidateMatrix(matrix, offset);
		ValidateArray(tertiary, StringTable2.Lookup(-2077860825));
		ValidateArray(primary, StringTable2.Lookup(-2077860782));
		ValidateArray(secondary, StringTable2.Lookup(-2077860787));
		matrixTransform = ToMatrix(matrix);
		vectorOffset = ToVector(offset);
		tertiaryArray = tertiary;
		primaryArray = primary;
		secondaryArray = secondary;
		extraData = table;
		// Configurations are tried from the most complete down, because each later test is implied
		// by the earlier ones; the first match sets the counts and returns. In the full case,
		// primary and secondary need 3 items and tertiary needs between 1 and 15. The table's
		// count must be 3 and its width must equal the tertiary length.
		if (HasAllElements()) {
			ArgumentChecks2.CheckTrue(GetPrimaryArray().Length == 3, StringTable2.Lookup(-2077860744), StringTable2.Lookup(-2077860757));
			ArgumentChecks2.CheckTrue(GetSecondaryArray().Length == 3, StringTable2.Lookup(-2077860734), StringTable2.Lookup(-2077860675));
			ArgumentChecks2.CheckRange<int>(GetTertiaryArray().Length, 1, 15, StringTable2.Lookup(-2077860652));
			rowCount = 3;
			columnCount = tertiary.Length;
			ArgumentChecks2.CheckTrue(GetRowCount() == table.GetCount(), StringTable2.Lookup(-2077860592), StringTable2.Lookup(-2077860601));
			ArgumentChecks2.CheckTrue(GetColumnCount() == table.GetWidth(), StringTable2.Lookup(-2077860592), StringTable2.Lookup(-2077860536));
			return;
		}
		// When primary, matrix, offset and secondary are present but not all six fields are, both
		// arrays need 3 items and the shape is 3 by 3.
		if (HasMatrixElements()) {
			ArgumentChecks2.CheckTrue(GetPrimaryArray().Length == 3, StringTable2.Lookup(-2077860744), StringTable2.Lookup(-2077860757));
			ArgumentChecks2.CheckTrue(GetSecondaryArray().Length == 3, StringTable2.Lookup(-2077860734), StringTable2.Lookup(-2077860675));
			rowCount = columnCount = 3;
			return;
		}
		// With primary, table and tertiary present, both arrays must have between 1 and 15 items,
		// and the table's count and width must equal the primary and tertiary lengths. For a
		// primary of 3 items and a tertiary of 4, the table needs count 3 and width 4.
		if (HasTableElements()) {
			ArgumentChecks2.CheckRange<int>(GetTertiaryArray().Length, 1, 15, StringTable2.Lookup(-2077860652));
			ArgumentChecks2.CheckRange<int>(GetPrimaryArray().Length, 1, 15, StringTable2.Lookup(-2077860744));
			rowCount = primary.Length;
			columnCount = tertiary.Length;
			ArgumentChecks2.CheckTrue(GetRowCount() == table.GetCount(), StringTable2.Lookup(-2077860592), StringTable2.Lookup(-2077860601));
			ArgumentChecks2.CheckTrue(GetColumnCount() == table.GetWidth(), StringTable2.Lookup(-2077860592), StringTable2.Lookup(-2077860536));
			return;
		}
		// Any other combination with a primary array lands here, and fields such as a lone matrix
		// or table are kept without further checks. The constructor therefore throws exactly when
		// primary is null.
		if (HasPrimaryOnly()) {
			rowCount = columnCount = GetPrimaryArray().Length;
			return;
		}
		throw new System.ArgumentException(StringTable2.Lookup(-2077860665));
	}

	public int GetRowCount() {
		return rowCount;
	}

	public int GetColumnCount() {
		return columnCount;
	}

	public System.Nullable<System.Numerics.Matrix4x4> GetMatrixTransform() {
		return matrixTransform;
	}

	public System.Nullable<System.Numerics.Vector3> GetVectorOffset() {
		return vectorOffset;
	}

	public SampleTable2 GetExtraData() {
		return extraData;
	}

	public KeyBase[] GetPrimaryArray() {
		return primaryArray;
	}

	public KeyBase[] GetSecondaryArray() {
		return secondaryArray;
	}

	public KeyBase[] GetTertiaryArray() {
		return tertiaryArray;
	}

	public override bool Equals(KeyBase other) {
		ShapeDescriptor descriptor = other as ShapeDescriptor;
		return descriptor != null && Equals(descriptor);
	}

	public bool Equals(ShapeDescriptor other) {
		if (other == null) {
			return false;
		}
		if (ReferenceEquals(this, other)) {
			return true;
		}
		// Equality covers the base comparison, both counts, the nullable matrix and offset (equal
		// when both are null), the table through object.Equals, and the three arrays item by item
		// in order.
		return base.Equals(other) && GetRowCount() == other.GetRowCount() && GetColumnCount() == other.GetColumnCount()
			&& GetMatrixTransform().Equals(other.GetMatrixTransform())
			&& GetVectorOffset().Equals(other.GetVectorOffset())
			&& object.Equals(GetExtraData(), other.GetExtraData())
			&& ArraysEqual(GetPrimaryArray(), other.GetPrimaryArray())
			&& ArraysEqual(GetSecondaryArray(), other.GetSecondaryArray())
			&& ArraysEqual(GetTertiaryArray(), other.GetTertiaryArray());
	}

	public override bool Equals(object other) {
		ShapeDescriptor descriptor = other as ShapeDescriptor;
		return descriptor != null && Equals(descriptor);
	}

	/// <summary>
	/// Hashes GetKey and the fields that Equals compares. A null array adds nothing, so it hashes
	/// like an empty array even though the two compare unequal.
	/// </summary>
	public override int GetHashCode() {
		HashCombiner3 hash = default(HashCombiner3);
		hash.Add(GetKey());
		hash.Add(GetRowCount());
		hash.Add(GetColumnCount());
		hash.Add(GetMatrixTransform());
		hash.Add(GetVectorOffset());
		hash.Add(GetExtraData());
		AddElements(ref hash, GetPrimaryArray());
		AddElements(ref hash, GetSecondaryArray());
		AddElements(ref hash, GetTertiaryArray());
		return hash.ToHashCode();
	}

	private static void AddElements(ref HashCombiner3 hash, KeyBase[] items) {
		if (items == null) {
			return;
		}
		foreach (KeyBase item in items) {
			hash.Add(item);
		}
	}

	/// <summary>
	/// Two null arrays are equal and a single null one is not; otherwise SequenceEqual compares the
	/// items in order with the default comparer.
	/// </summary>
	private bool ArraysEqual(KeyBase[] first, KeyBase[] second) {
		bool firstIsNull = first == null;
		bool secondIsNull = second == null;
		if (firstIsNull & secondIsNull) {
			return true;
		}
		if (firstIsNull || secondIsNull) {
			return false;
		}
		return System.Linq.Enumerable.SequenceEqual(first, second);
	}

	private bool HasAllElements() {
		return GetPrimaryArray() != null && GetMatrixTransform().HasValue && GetVectorOffset().HasValue && GetSecondaryArray() != null && GetExtraData() != null && GetTertiaryArray() != null;
	}

	private bool HasMatrixElements() {
		return GetPrimaryArray() != null && GetMatrixTransform().HasValue && GetVectorOffset().HasValue && GetSecondaryArray() != null;
	}

	private bool HasTableElements() {
		return GetPrimaryArray() != null && GetExtraData() != null && GetTertiaryArray() != null;
	}

	private bool HasPrimaryOnly() {
		return GetPrimaryArray() != null;
	}

	private void ValidateArray(KeyBase[] items, string name) {
		if (items != null) {
			// The predicate delegate is created on first use and cached in PredicateCache.
			ArgumentChecks2.CheckFalse(System.Linq.Enumerable.Any(items, PredicateCache.cachedPredicate ?? (PredicateCache.cachedPredicate = new System.Func<KeyBase, bool>(PredicateCache.Instance.IsInvalid))), StringTable2.Lookup(-2076914704), StringTable2.Lookup(-2077860067));
		}
	}

	private void ValidateMatrix(float[,] matrix, float[] offset) {
		if (offset != null) {
			ArgumentChecks2.CheckTrue(offset.Length == 3, StringTable2.Lookup(-2077860029), StringTable2.Lookup(-2077859981));
		}
		if (matrix != null) {
			ArgumentChecks2.CheckTrue(matrix.GetLength(0) == 3 && matrix.GetLength(1) == 3, StringTable2.Lookup(-2077859948), StringTable2.Lookup(-2077861215));
		}
	}

	private System.Nullable<System.Numerics.Vector3> ToVector(float[] values) {
		if (values == null) {
			return null;
		}
		return new System.Numerics.Vector3(values[0], values[1], values[2]);
	}

	private System.Nullable<System.Numerics.Matrix4x4> ToMatrix(float[,] values) {
		if (values == null) {
			return null;
		}
		// The mapping is row-major: values[r, c] becomes element M(r+1)(c+1), so values[1, 2] is
		// M23. The fourth row and column are zero except M44 = 1.
		return new System.Numerics.Matrix4x4(values[0, 0], values[0, 1], values[0, 2], 0f, values[1, 0], values[1, 1], values[1, 2], 0f, values[2, 0], values[2, 1], values[2, 2], 0f, 0f, 0f, 0f, 1f);
	}

	[System.Serializable]
	private sealed partial class PredicateCache {
		public static System.Func<KeyBase, bool> cachedPredicate;

		public static readonly PredicateCache Instance = new PredicateCache();

		public PredicateCache() {
		}
	}
}
