using System.Collections.Generic;

/// <summary>
/// Base class for shapes read from a property dictionary.
/// </summary>
internal abstract partial class ShapeBase2 : ValueHolder8<ShapeBase2>
{
    #region Fields

    private string name;

    private string alternateName;

    private ArrayValue arrayValue;

    protected float[] bounds;

    protected float[] matrix;

    private PostScriptContext resource;

    private float[] coords;

    private int count;

    private int index;

    private float[] values;

    private bool isClosed;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeBase2" /> class.
    /// </summary>
    /// <param name="info">The property dictionary.</param>
    protected ShapeBase2(PropertyDictionary info) : base(null)
    {
        // A constructor initializer cannot pass "this", so the base is given null and the value is
        // set to this instance right after.
        this.SetValue(this);
        // Properties are read while ShapeBase2 is still being built. No derived constructor body
        // has run yet, so fields set there are not yet assigned.
        this.ReadProperties(info);
    }

    public abstract void ApplyVisitor(GraphicsState5 p0);

    protected abstract BrushDescriptor CreateSegment(GraphicsState5 p0, CompositeShape p1);

    #region Methods

    /// <summary>
    /// Gets the resource.
    /// </summary>
    /// <returns>The resource.</returns>
    public PostScriptContext GetResource()
    {
        return this.resource;
    }

    /// <summary>
    /// Sets the resource.
    /// </summary>
    /// <param name="value">The resource.</param>
    public void SetResource(PostScriptContext value)
    {
        this.resource = value;
    }

    /// <summary>
    /// Returns the name if it is a supported format, otherwise the alternate name.
    /// </summary>
    /// <returns>The display name.</returns>
    protected string GetDisplayName()
    {
        // Falls back to alternateName whenever name is not a supported format, so either field can
        // be what is shown.
        return FormatCodes.IsSupportedFormat(this.name) ? this.name : this.alternateName;
    }

    /// <summary>
    /// Gets the coordinates.
    /// </summary>
    /// <returns>The coordinates.</returns>
    protected float[] GetCoords()
    {
        return this.coords;
    }

    /// <summary>
    /// Sets the coordinates.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetCoords(float[] value)
    {
        this.coords = value;
    }

    /// <summary>
    /// Gets the count.
    /// </summary>
    /// <returns>The count.</returns>
    protected int GetCount()
    {
        return this.count;
    }

    /// <summary>
    /// Sets the count.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetCount(int value)
    {
        this.count = value;
    }

    /// <summary>
    /// Gets the index.
    /// </summary>
    /// <returns>The index.</returns>
    protected int GetIndex()
    {
        return this.index;
    }

    /// <summary>
    /// Sets the index.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetIndex(int value)
    {
        this.index = value;
    }

    /// <summary>
    /// Gets the values.
    /// </summary>
    /// <returns>The values.</returns>
    protected float[] GetValues()
    {
        return this.values;
    }

    /// <summary>
    /// Sets the values.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetValues(float[] value)
    {
        this.values = value;
    }

    /// <summary>
    /// Gets a value indicating whether the shape is closed.
    /// </summary>
    /// <returns><c>true</c> if the shape is closed; otherwise, <c>false</c>.</returns>
    protected bool GetIsClosed()
    {
        return this.isClosed;
    }

    /// <summary>
    /// Sets a value indicating whether the shape is closed.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetIsClosed(bool value)
    {
        this.isClosed = value;
    }

    /// <summary>
    /// Gets the floating collection.
    /// </summary>
    /// <param name="list">The list.</param>
    /// <returns>System.Collections.Generic.List&lt;System.Single&gt;.</returns>
    protected List<float> ToFloatList(System.Collections.Generic.IList<float> list)
    {
        // A List<float> input is returned as is, not copied, so changes by the caller reach the
        // original list. Any other IList is copied. A null list with a supported name makes the
        // List constructor throw ArgumentNullException. Callers must handle null whenever name is
        // not a supported format.
        if (FormatCodes.IsSupportedFormat(this.name)) return (list as List<float>) ?? new List<float>(list);
        return null;
    }

    #endregion
}
