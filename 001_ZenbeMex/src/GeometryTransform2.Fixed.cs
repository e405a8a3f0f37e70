/*
 * Builds a key object from optional source, target and weight item arrays, a 3x3 matrix, a
 * 3-element vector and a sample table. The constructor checks shapes, converts the arrays to
 * Matrix4x4 and Vector3, and stores everything. It then picks the first matching form among full,
 * matrix, sampled and simple, judged by which parts are non-null, and sets the two dimensions for
 * that form. Equality and hashing cover the key kind, both dimensions, the matrix, the vector, the
 * table and the item arrays element by element.
 */
using System;
using System.Linq;
using System.Numerics;

internal sealed partial class GeometryTransform2 : KeyBase, System.IEquatable<GeometryTransform2>
{
    /// <summary>
    /// This is set once per form: the weight count for the full and sampled forms, 3 for the matrix
    /// form, and the source count for the simple form.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int firstDimension;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int secondDimension;

    /// <summary>
    /// This is null when no matrix was passed; otherwise the 3x3 input sits inside a 4x4 matrix
    /// whose remaining entries follow the identity.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Nullable<System.Numerics.Matrix4x4> matrix;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly System.Nullable<System.Numerics.Vector3> vector;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly SampleTable options;

    /// <summary>
    /// The caller's arrays are stored without copying, and any of the three may be null; which ones
    /// are null decides the form.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly KeyBase[] sourceItems;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly KeyBase[] targetItems;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly KeyBase[] weightItems;

    /// <summary>
    /// Same as the full constructor, with ResourceKind.None.
    /// </summary>
    public GeometryTransform2(KeyBase[] sources, float[,] matrixValues, float[] vectorValues, KeyBase[] targets, SampleTable sampleTable, KeyBase[] weights)
        : this(sources, matrixValues, vectorValues, targets, sampleTable, weights, ResourceKind.None)
    {
    }

    public GeometryTransform2(KeyBase[] sources, float[,] matrixValues, float[] vectorValues, KeyBase[] targets, SampleTable sampleTable, KeyBase[] weights, ResourceKind resourceKind)
        : base(KeyKind.LutAToB, resourceKind)
    {
        // Shape checks run first because ToMatrix and ToVector read fixed indexes and rely on
        // these lengths.
        this.ValidateMatrixAndVector(matrixValues, vectorValues);
        this.ValidateItems(weights, StringTable.GetString(1246197340));
        this.ValidateItems(sources, StringTable.GetString(1246197327));
        this.ValidateItems(targets, StringTable.GetString(1246197306));
        this.matrix = this.ToMatrix(matrixValues);
        this.vector = this.ToVector(vectorValues);
        this.weightItems = weights;
        this.sourceItems = sources;
        this.targetItems = targets;
        this.options = sampleTable;
        // Fields are assigned before this point because the form tests read them through the
        // accessors. The full form is tested first because its condition contains both the matrix
        // form's and the sampled form's.
        if (this.IsFullForm())
        {
            Guard.IsTrue(this.SourceItems().Length == 3, StringTable.GetString(1246197301), StringTable.GetString(1246197280));
            Guard.IsTrue(this.TargetItems().Length == 3, StringTable.GetString(1246197247), StringTable.GetString(1246197226));
            Guard.InRange(this.WeightItems().Length, 1, 15, StringTable.GetString(1246197185));
            this.firstDimension = weights.Length;
            this.secondDimension = 3;
            // Example: four weights give FirstDimension 4, so the table must report a data length
            // of 4 and a sample count of 3.
            Guard.IsTrue(this.FirstDimension() == sampleTable.GetDataLength(), StringTable.GetString(1246197645), StringTable.GetString(1246197628));
            Guard.IsTrue(this.SecondDimension() == sampleTable.GetSampleCount(), StringTable.GetString(1246197645), StringTable.GetString(1246197573));
        }
        else if (this.IsMatrixForm())
        {
            // This form is chosen when the matrix, vector, sources and targets exist but the table
            // or the weights are null; both dimensions are fixed at 3.
            Guard.IsTrue(this.SourceItems().Length == 3, StringTable.GetString(1246197301), StringTable.GetString(1246197280));
            Guard.IsTrue(this.TargetItems().Length == 3, StringTable.GetString(1246197247), StringTable.GetString(1246197226));
            this.secondDimension = 3;
            this.firstDimension = 3;
        }
        else if (this.IsSampledForm())
        {
            // This form is reached when sources, table and weights exist but the matrix, vector or
            // targets are missing. For example, 2 sources and 4 weights need a table with data
            // length 4 and sample count 2.
            Guard.InRange(this.WeightItems().Length, 1, 15, StringTable.GetString(1246197185));
            Guard.InRange(this.SourceItems().Length, 1, 15, StringTable.GetString(1246197301));
            this.firstDimension = weights.Length;
            this.secondDimension = sources.Length;
            Guard.IsTrue(this.FirstDimension() == sampleTable.GetDataLength(), StringTable.GetString(1246197645), StringTable.GetString(1246197628));
            Guard.IsTrue(this.SecondDimension() == sampleTable.GetSampleCount(), StringTable.GetString(1246197645), StringTable.GetString(1246197573));
        }
        else
        {
            // Only a null source array ends up throwing here, because every form requires sources.
            if (!this.IsSimpleForm()) throw new ArgumentException(StringTable.GetString(1246197180));
            // In the simple form both dimensions equal the source count, and no length bound is
            // checked.
            this.secondDimension = this.firstDimension = this.SourceItems().Length;
        }
    }

    public int FirstDimension() { return firstDimension; }
    public int SecondDimension() { return secondDimension; }

    public System.Nullable<System.Numerics.Matrix4x4> MatrixValue() { return matrix; }
    public System.Nullable<System.Numerics.Vector3> VectorValue() { return vector; }
    public SampleTable Options() { return options; }

    public KeyBase[] SourceItems() { return sourceItems; }
    public KeyBase[] TargetItems() { return targetItems; }
    public KeyBase[] WeightItems() { return weightItems; }

    /// <summary>
    /// Returns false for null or any other KeyBase subtype; otherwise it defers to the typed
    /// overload.
    /// </summary>
    public override bool Equals(KeyBase other)
    {
        GeometryTransform2 transform = other as GeometryTransform2;
        return transform != null && this.Equals(transform);
    }

    public bool Equals(GeometryTransform2 other)
    {
        if (other == null) return false;
        if (ReferenceEquals(this, other)) return true;
        // The nullable matrix and vector count as equal when both are null. The table is compared
        // with object.Equals, and the arrays are compared element by element through ItemsEqual.
        return base.Equals(other)
            && FirstDimension() == other.FirstDimension()
            && SecondDimension() == other.SecondDimension()
            && MatrixValue().Equals(other.MatrixValue())
            && VectorValue().Equals(other.VectorValue())
            && object.Equals(Options(), other.Options())
            && this.ItemsEqual(SourceItems(), other.SourceItems())
            && this.ItemsEqual(TargetItems(), other.TargetItems())
            && this.ItemsEqual(WeightItems(), other.WeightItems());
    }

    public override bool Equals(object other)
    {
        GeometryTransform2 transform = other as GeometryTransform2;
        return transform != null && this.Equals(transform);
    }

    /// <summary>
    /// Mixes in the key kind and then the same parts that Equals compares, with array elements
    /// added in order.
    /// </summary>
    public override int GetHashCode()
    {
        HashHelper2 hash;
        hash = default(HashHelper2);
        hash.Add(GetKeyKind());
        hash.Add(FirstDimension());
        hash.Add(SecondDimension());
        hash.Add(MatrixValue());
        hash.Add(VectorValue());
        hash.Add(Options());
        AddElements(ref hash, SourceItems());
        AddElements(ref hash, TargetItems());
        AddElements(ref hash, WeightItems());
        return hash.ToHashCode();
    }

    /// <summary>
    /// A null array adds nothing, so a null array and an empty array hash alike, even though
    /// ItemsEqual treats them as different.
    /// </summary>
    private static void AddElements(ref HashHelper2 hash, KeyBase[] items)
    {
        if (items == null) return;
        foreach (KeyBase item in items)
        {
            hash.Add(item);
        }
    }

    /// <summary>
    /// Two nulls are equal and a single null is not; otherwise SequenceEqual requires the same
    /// length and equal elements in order.
    /// </summary>
    private bool ItemsEqual(KeyBase[] left, KeyBase[] right)
    {
        bool leftIsNull = left == null;
        bool rightIsNull = right == null;
        if (leftIsNull && rightIsNull) return true;
        if (leftIsNull || rightIsNull) return false;
        return left.SequenceEqual(right);
    }

    private bool IsFullForm()
    {
        return SourceItems() != null && MatrixValue() != null && VectorValue() != null
            && TargetItems() != null && Options() != null && WeightItems() != null;
    }

    private bool IsMatrixForm()
    {
        return SourceItems() != null && MatrixValue() != null
            && VectorValue() != null && TargetItems() != null;
    }

    private bool IsSampledForm()
    {
        return SourceItems() != null && Options() != null && WeightItems() != null;
    }

    private bool IsSimpleForm()
    {
        return SourceItems() != null;
    }

    /// <summary>
    /// A null array is allowed and skipped; otherwise the guard fails if any element satisfies the
    /// cached predicate.
    /// </summary>
    private void ValidateItems(KeyBase[] items, string name)
    {
        if (items == null) return;
        // The predicate delegate is created on first use and stored in DelegateCache, so later
        // calls reuse it.
        Guard.IsFalse(items.Any(DelegateCache.cachedPredicate ?? (DelegateCache.cachedPredicate = new Func<KeyBase, bool>(DelegateCache.Instance.Matches))), StringTable.GetString(1247144043), StringTable.GetString(1246197130));
    }

    /// <summary>
    /// Either argument may be null; when present, the vector must have 3 elements and the matrix 3
    /// rows by 3 columns.
    /// </summary>
    private void ValidateMatrixAndVector(float[,] matrixValues, float[] vectorValues)
    {
        if (vectorValues != null) Guard.IsTrue(vectorValues.Length == 3, StringTable.GetString(1246197048), StringTable.GetString(1246197032));
        if (matrixValues != null) Guard.IsTrue(matrixValues.GetLength(0) == 3 && matrixValues.GetLength(1) == 3, StringTable.GetString(1246196993), StringTable.GetString(1246197726));
    }

    private System.Nullable<System.Numerics.Vector3> ToVector(float[] values)
    {
        if (values == null) return null;
        return new System.Numerics.Vector3(values[0], values[1], values[2]);
    }

    /// <summary>
    /// values[r, c] maps to row r, column c of the upper-left 3x3 block; the fourth row and column
    /// are zero except for a 1 on the diagonal.
    /// </summary>
    private System.Nullable<System.Numerics.Matrix4x4> ToMatrix(float[,] values)
    {
        if (values == null) return null;
        return new System.Numerics.Matrix4x4(
            values[0, 0], values[0, 1], values[0, 2], 0f,
            values[1, 0], values[1, 1], values[1, 2], 0f,
            values[2, 0], values[2, 1], values[2, 2], 0f,
            0f, 0f, 0f, 1f);
    }

    [Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// ValidateItems fills this lazily, and every instance shares it.
        /// </summary>
        public static Func<KeyBase, bool> cachedPredicate;
        public static readonly GeometryTransform2.DelegateCache Instance = new GeometryTransform2.DelegateCache();
        public DelegateCache() { }
    }
}
