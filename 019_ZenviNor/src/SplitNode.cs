using ZenviNor.Sources;

/// <summary> 
/// Represents a split node.
/// </summary>
internal sealed class SplitNode : StyledElement
{
    /// <summary>
    /// The copy constructor shares parent, child and array references with the source; arrays are
    /// not duplicated.
    /// </summary>
    private SplitNode parent;
    private byte flags;
    private int count;
    private float[] weights;
    private SplitNode left;
    private SplitNode right;
    private byte classId;
    private byte sampleSize;
    private float[] values;
    private float[] thresholds;
    private float minValue;
    private float maxValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="SplitNode"/> class.
    /// </summary>
    /// <param name="hatch">The node to copy.</param>
    internal SplitNode(SplitNode hatch)
        : base(hatch)
    {
        // Every field is copied through its setter, so a new field must be added here as well or
        // copies will lose it.
        this.SetClassId(hatch.GetClassId());
        this.SetSampleSize(hatch.GetSampleSize());
        this.SetParent(hatch.GetParent());
        this.SetFlags(hatch.GetFlags());
        this.SetCount(hatch.GetCount());
        this.SetValues(hatch.GetValues());
        this.SetThresholds(hatch.GetThresholds());
        this.SetMinValue(hatch.GetMinValue());
        this.SetMaxValue(hatch.GetMaxValue());
        this.SetWeights(hatch.GetWeights());
        // Children are shared, not cloned, so the copy and the source point to the same subtree.
        this.SetLeft(hatch.GetLeft());
        this.SetRight(hatch.GetRight());
    }

    /// <summary>
    /// Gets the parent node.
    /// </summary>
    internal SplitNode GetParent()
    {
        return this.parent;
    }

    /// <summary>
    /// Sets the parent node.
    /// </summary>
    /// <param name="value">The value.</param>
    internal void SetParent(SplitNode value)
    {
        this.parent = value;
    }

    /// <summary>
    /// Gets the flags.
    /// </summary>
    internal byte GetFlags()
    {
        return this.flags;
    }

    /// <summary>
    /// Sets the flags.
    /// </summary>
    /// <param name="value">The value.</param>
    internal void SetFlags(byte value)
    {
        this.flags = value;
    }

    /// <summary>
    /// Gets the count.
    /// </summary>
    internal int GetCount()
    {
        return this.count;
    }

    /// <summary>
    /// Sets the count.
    /// </summary>
    /// <param name="value">The value.</param>
    internal void SetCount(int value)
    {
        this.count = value;
    }

    /// <summary>
    /// Gets the weights.
    /// </summary>
    internal float[] GetWeights()
    {
        return this.weights;
    }

    /// <summary>
    /// Sets the weights.
    /// </summary>
    /// <param name="value">The value.</param>
    internal void SetWeights(float[] value)
    {
        this.weights = value;
    }

    /// <summary>
    /// Gets the left node.
    /// </summary>
    internal SplitNode GetLeft()
    {
        return this.left;
    }

    /// <summary>
    /// Sets the left node.
    /// </summary>
    /// <param name="hatch">The node.</param>
    internal void SetLeft(SplitNode hatch)
    {
        this.left = hatch;
    }

    /// <summary>
    /// Gets the right node.
    /// </summary>
    internal SplitNode GetRight()
    {
        return this.right;
    }

    /// <summary>
    /// Sets the right node.
    /// </summary>
    /// <param name="hatch">The node.</param>
    internal void SetRight(SplitNode hatch)
    {
        this.right = hatch;
    }

    /// <summary>
    /// Gets the class id.
    /// </summary>
    internal byte GetClassId()
    {
        return this.classId;
    }

    /// <summary>
    /// Sets the class id.
    /// </summary>
    /// <param name="value">The value.</param>
    internal void SetClassId(byte value)
    {
        this.classId = value;
    }

    /// <summary>
    /// Gets the sample size.
    /// </summary>
    internal byte GetSampleSize()
    {
        return this.sampleSize;
    }

    /// <summary>
    /// Sets the sample size.
    /// </summary>
    /// <param name="value">The value.</param>
    internal void SetSampleSize(byte value)
    {
        this.sampleSize = value;
    }

    /// <summary>
    /// Gets the values.
    /// </summary>
    internal float[] GetValues()
    {
        return this.values;
    }

    /// <summary>
    /// Sets the values.
    /// </summary>
    /// <param name="value">The value.</param>
    internal void SetValues(float[] value)
    {
        this.values = value;
    }

    /// <summary>
    /// Gets the thresholds.
    /// </summary>
    internal float[] GetThresholds()
    {
        return this.thresholds;
    }

    /// <summary>
    /// Sets the thresholds.
    /// </summary>
    /// <param name="value">The value.</param>
    internal void SetThresholds(float[] value)
    {
        this.thresholds = value;
    }

    /// <summary>
    /// Gets the minimum value.
    /// </summary>
    internal float GetMinValue()
    {
        return this.minValue;
    }

    /// <summary>
    /// Sets the minimum value.
    /// </summary>
    /// <param name="value">The value.</param>
    internal void SetMinValue(float value)
    {
        this.minValue = value;
    }

    /// <summary>
    /// Gets the maximum value.
    /// </summary>
    internal float GetMaxValue()
    {
        return this.maxValue;
    }

    /// <summary>
    /// Sets the maximum value.
    /// </summary>
    /// <param name="value">The value.</param>
    internal void SetMaxValue(float value)
    {
        this.maxValue = value;
    }

    /// <summary>
    /// Creates the context.
    /// </summary>
    internal override BoundedDrawable2 CreateContext()
    {
        // This node kind produces no drawing context.
        return null;
    }

    /// <summary>
    /// Gets the kind.
    /// </summary>
    internal override byte GetKind()
    {
        // Kind 0 for every split node.
        return 0;
    }
}
