using System;
using System.Reflection;

/// <summary>
/// Represents a snapshot of a changed field's information.
/// </summary>
internal sealed partial class FieldAccessor : ValueSlotBase
{
    private object target;
    private FieldInfo fieldInfo;
    private ValueSlotBase inner;

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldAccessor"/> class.
    /// </summary>
    public FieldAccessor(FieldInfo fieldInfo, object value) : this()
    {
        // FieldInfo and target are stored as given, without null checks.
        this.SetFieldInfo(fieldInfo);
        this.SetTarget(value);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldAccessor"/> class.
    /// </summary>
    public FieldAccessor(FieldInfo fieldInfo, object value, ValueSlotBase obj) : this(fieldInfo, value)
    {
        this.SetInner(obj);
    }

    /// <summary>
    /// Gets the value to be restored.
    /// </summary>
    public object GetTarget()
    {
        return this.target;
    }

    private void SetTarget(object value)
    {
        this.target = value;
    }

    /// <summary>
    /// Gets the field information associated with this instance.
    /// </summary>
    public FieldInfo GetFieldInfo()
    {
        return this.fieldInfo;
    }

    private void SetFieldInfo(FieldInfo value)
    {
        this.fieldInfo = value;
    }

    /// <summary>
    /// Gets the object associated with this instance.
    /// </summary>
    public ValueSlotBase GetInner()
    {
        return this.inner;
    }

    private void SetInner(ValueSlotBase value)
    {
        this.inner = value;
    }

    /// <summary>
    /// Copies the state of the specified accessor into this instance.
    /// </summary>
    public override ValueWrapper Merge(ValueWrapper other)
    {
        // The target type is copied before the kind check, so even when the check throws, this
        // instance has already taken the other's target type.
        this.SetTargetType(other.GetTargetType());
        // Any kind other than 18 throws ArgumentOutOfRangeException; the cast below relies on this
        // check.
        if (other.GetKind() != 18)
        {
            throw new ArgumentOutOfRangeException();
        }

        FieldAccessor accessor = (FieldAccessor)other;
        this.SetTarget(accessor.GetTarget());
        // The inner value is not copied here, unlike in Clone, so this instance keeps its own
        // inner value.
        this.SetFieldInfo(accessor.GetFieldInfo());
        return this;
    }

    /// <summary>
    /// Create a copy of this object.
    /// </summary>
    public override ValueWrapper Clone()
    {
        // A shallow copy: the target, FieldInfo and inner references are shared with the original.
        FieldAccessor copy = new FieldAccessor();
        copy.SetTarget(this.GetTarget());
        copy.SetFieldInfo(this.GetFieldInfo());
        copy.SetInner(this.GetInner());
        copy.SetTargetType(this.GetTargetType());
        return copy;
    }
}
