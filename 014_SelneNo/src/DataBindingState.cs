/// <summary>
/// Holds a source document state, a shape style spec and a three-state expanded flag, with typed
/// getters and setters plus private object-typed wrappers around them.
/// </summary>
internal sealed class DataBindingState : ElementContainer
{
    private DocumentState2 source;
    private ShapeStyleData spec;
    private bool? expanded;

    public DocumentState2 GetSource()
    {
        return this.source;
    }

    public void SetSource(DocumentState2 value)
    {
        this.source = value;
    }

    public ShapeStyleData GetSpec()
    {
        return this.spec;
    }

    public void SetSpec(ShapeStyleData value)
    {
        this.spec = value;
    }

    public bool? GetExpanded()
    {
        return this.expanded;
    }

    public void SetExpanded(bool? value)
    {
        this.expanded = value;
    }

    private object GetSourceValue()
    {
        return this.GetSource();
    }

    /// <summary>
    /// The object wrappers cast when setting, so a value of the wrong type throws
    /// InvalidCastException. A null value passes through to any of the three fields.
    /// </summary>
    private void SetSourceValue(object value)
    {
        this.SetSource((DocumentState2)value);
    }

    private object GetSpecValue()
    {
        return this.GetSpec();
    }

    private void SetSpecValue(object value)
    {
        this.SetSpec((ShapeStyleData)value);
    }

    private object GetExpandedValue()
    {
        return this.GetExpanded();
    }

    private void SetExpandedValue(object value)
    {
        this.SetExpanded((bool?)value);
    }
}
