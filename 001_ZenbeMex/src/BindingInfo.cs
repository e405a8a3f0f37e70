/*
 * Mutable description of one binding: a name, a value type, an index, and required, enabled and
 * sealed flags, each read and written through a plain getter and setter with no checks. The sealed
 * flag is only stored here; no setter consults it, so any freezing rule lives with the callers.
 */
using System;
using System.ComponentModel;

[EditorBrowsable(EditorBrowsableState.Never)]
internal sealed class BindingInfo
{
    private string mName;

    private Type mValueType;

    private int mIndex;

    private bool mRequired;

    private readonly object mValue;

    private bool mEnabled;

    private bool mSealed;

    public BindingInfo()
    {
    }

    public string GetName()
    {
        return mName;
    }

    public void SetName(string name)
    {
        mName = name;
    }

    public Type GetValueType()
    {
        return mValueType;
    }

    public void SetValueType(Type valueType)
    {
        mValueType = valueType;
    }

    public int GetIndex()
    {
        return mIndex;
    }

    public void SetIndex(int index)
    {
        mIndex = index;
    }

    public bool IsRequired()
    {
        return mRequired;
    }

    public void SetRequired(bool required)
    {
        mRequired = required;
    }

    public object Value
    {
        get { return mValue; }
        // Init-only accessor over a readonly field: Value can be given only in an object
        // initializer and stays fixed afterwards, unlike the other settings.
        init { mValue = value; }
    }

    public bool IsEnabled()
    {
        return mEnabled;
    }

    public void SetEnabled(bool enabled)
    {
        mEnabled = enabled;
    }

    public bool IsSealed()
    {
        return mSealed;
    }

    public void SetSealed(bool isSealed)
    {
        mSealed = isSealed;
    }
}
