/*
 * Sequence of plain objects built from no value, one value or a list. GetWrappedValue returns
 * NextValue from the sequence, and Convert returns a clone made through source.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class ObjectOperand : ValueSequence<object>
{
    public ObjectOperand(IDynamicObject owner, string name) : base(owner, name)
    {
    }

    public ObjectOperand(IDynamicObject owner, string name, object value) : base(owner, name, value)
    {
    }

    public ObjectOperand(IDynamicObject owner, string name, IList<object> values) : base(owner, name, values)
    {
    }

    [Obsolete("This constructor is for internal use only and might be phased out soon. Use instead the one with IList<T>.")]
    public ObjectOperand(IDynamicObject owner, string name, IList values) : base(owner, name, values)
    {
    }

    public object GetWrappedValue()
    {
        return NextValue();
    }

    protected override object Convert(object value)
    {
        // Returns source.Clone(value) in place of the argument itself.
        return source.Clone(value);
    }
}
