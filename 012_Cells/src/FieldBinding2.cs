/*
 * Holds a reflection FieldInfo, a bound value and an optional parent. All three have public
 * getters and private setters. CopyFrom accepts only a cell whose kind code is 18 and copies its
 * state, value and field. It leaves the parent unchanged, and any other kind throws
 * ArgumentOutOfRangeException. Clone copies all four pieces, including the parent.
 */
using System;
using System.Reflection;

internal sealed partial class FieldBinding2 : NotSupportedBase
{
    private object boundValue;
    private FieldInfo field;
    private NotSupportedBase parent;

    public FieldBinding2(FieldInfo field, object value)
        : this()
    {
        this.SetField(field);
        this.SetBoundValue(value);
    }

    /// <summary>
    /// Goes through the two-argument constructor, so the field and value are set before the parent.
    /// </summary>
    public FieldBinding2(FieldInfo field, object value, NotSupportedBase parent)
        : this(field, value)
    {
        this.SetParent(parent);
    }

    public object Value()
    {
        return this.boundValue;
    }

    private void SetBoundValue(object value)
    {
        this.boundValue = value;
    }

    public FieldInfo Field()
    {
        return this.field;
    }

    private void SetField(FieldInfo value)
    {
        this.field = value;
    }

    public NotSupportedBase Parent()
    {
        return this.parent;
    }

    private void SetParent(NotSupportedBase value)
    {
        this.parent = value;
    }

    public override CellBase CopyFrom(CellBase other)
    {
        this.SetState(other.GetState());
        // Kind code 18 gates the cast to FieldBinding2 below. Other kinds throw only after the
        // state has already been copied.
        if (other.GetKindCode() == 18)
        {
            SetBoundValue(((FieldBinding2)other).Value());
            SetField(((FieldBinding2)other).Field());
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }

        return this;
    }

    public override CellBase Clone()
    {
        FieldBinding2 b = new FieldBinding2();

        b.SetBoundValue(Value());
        b.SetField(Field());
        b.SetParent(Parent());
        b.SetState(GetState());

        return b;
    }

}
