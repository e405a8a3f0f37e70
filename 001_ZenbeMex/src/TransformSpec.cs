/*
 * Immutable key for a transform built from up to three item arrays, an optional 3x3 matrix with a
 * 3-element offset, and an optional sample table. The constructor checks shapes and null items,
 * converts the matrix and offset to System.Numerics types, and then picks one of four forms in
 * priority order. Each form fixes primaryCount and secondaryCount. Equality and hashing use the
 * kind, both counts, the matrix, the offset, the extent and the three item arrays.
 */
using System;
using System.Diagnostics;
using System.Numerics;
using System.Linq;

internal sealed class TransformSpec : KeyBase, IEquatable<TransformSpec> {
	/// <summary>
	/// Both counts are set once by the constructor, from the form that matched.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int primaryCount;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int secondaryCount;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Matrix4x4? matrix;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Vector3? offset;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly SampleTable2 extent;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly KeyBase[] primaryItems;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly KeyBase[] secondaryItems;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly KeyBase[] tertiaryItems;
	public TransformSpec(KeyBase[] primaryItems, float[, ] matrix, float[] offset, KeyBase[] secondaryItems, SampleTable2 extent, KeyBase[] tertiaryItems) : this(primaryItems, matrix, offset, secondaryItems, extent, tertiaryItems, default(ChunkTag)) {
	}
	/// <summary>
	/// The shape checks run before the fields are assigned because the form tests read those
	/// fields. Any form requires primaryItems, so a null primaryItems always ends in the
	/// ArgumentException.
	/// </summary>
	public TransformSpec(KeyBase[] primaryItems, float[, ] matrix, float[] offset, KeyBase[] secondaryItems, SampleTable2 extent, KeyBase[] tertiaryItems, ChunkTag tag) : base(KeyKind.Transform, tag) {
		CheckDimensions(matrix, offset);
		CheckNoNullItems(tertiaryItems, StringTable2.Lookup(-2077860825));
		CheckNoNullItems(primaryItems, StringTable2.Lookup(-2077860782));
		CheckNoNullItems(secondaryItems, StringTable2.Lookup(-2077860787));
		this.matrix = ToMatrix(matrix);
		this.offset = ToVector(offset);
		this.tertiaryItems = tertiaryItems;
		this.primaryItems = primaryItems;
		this.secondaryItems = secondaryItems;
		this.extent = extent;
		// The full form is tested first because any input that satisfies it also satisfies the
		// matrix and extent tests. It needs 3 primary items, 3 secondary items and 1 to 15
		// tertiary items. For example, 4 tertiary items give counts 4 and 3, so the extent must
		// report a count of 4 and a width of 3.
		if (IsFullForm()) {
			ArgumentChecks2.Require(GetPrimaryItems().Length == 3, StringTable2.Lookup(-2077860744), StringTable2.Lookup(-2077860757));
			ArgumentChecks2.Require(GetSecondaryItems().Length == 3, StringTable2.Lookup(-2077860734), StringTable2.Lookup(-2077860675));
			ArgumentChecks2.RequireInRange(GetTertiaryItems().Length, 1, 15, StringTable2.Lookup(-2077860652));
			primaryCount = tertiaryItems.Length;
			secondaryCount = 3;
			ArgumentChecks2.Require(PrimaryCount() == extent.GetCount(), StringTable2.Lookup(-2077860592), StringTable2.Lookup(-2077860601));
			ArgumentChecks2.Require(SecondaryCount() == extent.GetWidth(), StringTable2.Lookup(-2077860592), StringTable2.Lookup(-2077860536));
		} else if (IsMatrixForm()) {
			ArgumentChecks2.Require(GetPrimaryItems().Length == 3, StringTable2.Lookup(-2077860744), StringTable2.Lookup(-2077860757));
			ArgumentChecks2.Require(GetSecondaryItems().Length == 3, StringTable2.Lookup(-2077860734), StringTable2.Lookup(-2077860675));
			primaryCount = secondaryCount = 3;
		} else if (IsExtentForm()) {
			ArgumentChecks2.RequireInRange(GetTertiaryItems().Length, 1, 15, StringTable2.Lookup(-2077860652));
			ArgumentChecks2.RequireInRange(GetPrimaryItems().Length, 1, 15, StringTable2.Lookup(-2077860744));
			primaryCount = tertiaryItems.Length;
			secondaryCount = primaryItems.Length;
			ArgumentChecks2.Require(PrimaryCount() == extent.GetCount(), StringTable2.Lookup(-2077860592), StringTable2.Lookup(-2077860601));
			ArgumentChecks2.Require(SecondaryCount() == extent.GetWidth(), StringTable2.Lookup(-2077860592), StringTable2.Lookup(-2077860536));
		} else if (IsPrimaryOnlyForm()) {
			primaryCount = secondaryCount = GetPrimaryItems().Length;
		} else {
			throw new ArgumentException(StringTable2.Lookup(-2077860665));
		}
	}
	public int PrimaryCount() {
		return primaryCount;
	}
	public int SecondaryCount() {
		return secondaryCount;
	}
	public Matrix4x4? GetMatrix() {
		return matrix;
	}
	public Vector3? GetOffset() {
		return offset;
	}
	public SampleTable2 GetExtent() {
		return extent;
	}
	public KeyBase[] GetPrimaryItems() {
		return primaryItems;
	}
	public KeyBase[] GetSecondaryItems() {
		return secondaryItems;
	}
	public KeyBase[] GetTertiaryItems() {
		return tertiaryItems;
	}
	/// <summary>
	/// Anything that is not a TransformSpec compares unequal through the typed overload.
	/// </summary>
	public override bool Equals(KeyBase other) {
		return Equals(other as TransformSpec);
	}
	public bool Equals(TransformSpec other) {
		if (other == null) {
			return false;
		}
		if (object.ReferenceEquals(this, other)) {
			return true;
		}
		// Two nullable matrices or offsets that are both empty compare equal. The extent is
		// compared with object.Equals, so two null extents also match.
		if (base.Equals(other) && PrimaryCount() == other.PrimaryCount() && SecondaryCount() == other.SecondaryCount() && GetMatrix().Equals(other.GetMatrix()) && GetOffset().Equals(other.GetOffset()) && object.Equals(GetExtent(), other.GetExtent()) && ItemsEqual(GetPrimaryItems(), other.GetPrimaryItems()) && ItemsEqual(GetSecondaryItems(), other.GetSecondaryItems()) && ItemsEqual(GetTertiaryItems(), other.GetTertiaryItems())) {
			return true;
		}
		return false;
	}
	public override bool Equals(object other) {
		return Equals(other as TransformSpec);
	}
	/// <summary>
	/// Combines the same values that Equals compares, starting with the key kind.
	/// </summary>
	public override int GetHashCode() {
		HashCombiner3 combiner = new HashCombiner3();
		combiner.Add(GetKind());
		combiner.Add(PrimaryCount());
		combiner.Add(SecondaryCount());
		combiner.Add(GetMatrix());
		combiner.Add(GetOffset());
		combiner.Add(GetExtent());
		combiner.Add(GetPrimaryItems());
		combiner.Add(GetSecondaryItems());
		combiner.Add(GetTertiaryItems());
		return combiner.ToHashCode();
	}
	/// <summary>
	/// Two null arrays are equal and a single null array is not. Otherwise the elements are
	/// compared pairwise in order with their default equality.
	/// </summary>
	private bool ItemsEqual(KeyBase[] left, KeyBase[] right) {
		bool leftNull = left == null;
		bool rightNull = right == null;
		if (leftNull && rightNull) {
			return true;
		}
		if (rightNull || leftNull) {
			return false;
		}
		return left.SequenceEqual(right);
	}
	private bool IsFullForm() {
		if (GetPrimaryItems() != null && GetMatrix().HasValue && GetOffset().HasValue && GetSecondaryItems() != null && GetExtent() != null && GetTertiaryItems() != null) {
			return true;
		}
		return false;
	}
	private bool IsMatrixForm() {
		if (GetPrimaryItems() != null && GetMatrix().HasValue && GetOffset().HasValue && GetSecondaryItems() != null) {
			return true;
		}
		return false;
	}
	private bool IsExtentForm() {
		if (GetPrimaryItems() != null && GetExtent() != null && GetTertiaryItems() != null) {
			return true;
		}
		return false;
	}
	private bool IsPrimaryOnlyForm() {
		return GetPrimaryItems() != null;
	}
	/// <summary>
	/// A null array passes; only a null element inside a present array is rejected.
	/// </summary>
	private void CheckNoNullItems(KeyBase[] items, string name) {
		if (items != null) {
			ArgumentChecks2.RejectIf(items.Any(v => v == null), StringTable2.Lookup(-2076914704), StringTable2.Lookup(-2077860067));
		}
	}
	/// <summary>
	/// A null matrix or offset is allowed; when present, the offset needs exactly 3 entries and the
	/// matrix exactly 3 by 3.
	/// </summary>
	private void CheckDimensions(float[, ] matrix, float[] offset) {
		if (offset != null) {
			ArgumentChecks2.Require(offset.Length == 3, StringTable2.Lookup(-2077860029), StringTable2.Lookup(-2077859981));
		}
		if (matrix != null) {
			ArgumentChecks2.Require(matrix.GetLength(0) == 3 && matrix.GetLength(1) == 3, StringTable2.Lookup(-2077859948), StringTable2.Lookup(-2077861215));
		}
	}
	private Vector3? ToVector(float[] values) {
		if (values == null) {
			return null;
		}
		return new Vector3(values[0], values[1], values[2]);
	}
	/// <summary>
	/// Puts the 3x3 values in the upper-left block of a 4x4 matrix, with zeros in the fourth row
	/// and column and M44 = 1. For example, an identity input gives Matrix4x4.Identity.
	/// </summary>
	private Matrix4x4? ToMatrix(float[, ] values) {
		if (values == null) {
			return null;
		}
		return new Matrix4x4(values[0, 0], values[0, 1], values[0, 2], 0, values[1, 0], values[1, 1], values[1, 2], 0, values[2, 0], values[2, 1], values[2, 2], 0, 0, 0, 0, 1);
	}
}
