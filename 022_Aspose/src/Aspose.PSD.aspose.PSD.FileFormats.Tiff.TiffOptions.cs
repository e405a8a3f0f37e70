/// <summary>
/// Holds a string label, a nullable int and an int. The constructor registers each one as a binding
/// made of getter and setter delegates, the value type and two names. The delegates cast to and
/// from object. The label goes through ByteOrderMark.NormalizeBom when it is set, and again on
/// every read.
/// </summary>
internal sealed class PropertyBindingSet : SettingsBase
{
    string label;
    System.Nullable<int> optionalCount;
    int count;
    public PropertyBindingSet()
    {
        Bindings.Add(new BindingDescriptor(
            GetLabelValue,
            SetLabelValue,
            typeof(string),
            new[]
            {
                StringTable.DecodeString(2109505418),
                StringTable.DecodeString(2109500516)
            }
        ));
        Bindings.Add(new BindingDescriptor(
            GetOptionalCountValue,
            SetOptionalCountValue,
            typeof(System.Nullable<int>),
            new[]
            {
                StringTable.DecodeString(2109649661),
                StringTable.DecodeString(2109497394)
            }
        ));
        Bindings.Add(new BindingDescriptor(
            GetCountValue,
            SetCountValue,
            typeof(int),
            new[]
            {
                StringTable.DecodeString(2109501882),
                StringTable.DecodeString(2109652216)
            }
        ));
    }

    public string Label()
    {
        // Each read normalizes the stored label again and stores the result back, so a read also
        // changes the field.
        label = ByteOrderMark.NormalizeBom(label);
        return label;
    }

    public void Label(string value)
    {
        label = ByteOrderMark.NormalizeBom(value);
    }

    public System.Nullable<int> GetOptionalCount()
    {
        return optionalCount;
    }

    public void OptionalCount(System.Nullable<int> value)
    {
        optionalCount = value;
    }

    public int GetCount()
    {
        return count;
    }

    public void Count(int value)
    {
        count = value;
    }

    object GetLabelValue()
    {
        return Label();
    }

    void SetLabelValue(object value)
    {
        // A value that is not a string fails the cast, while null passes through to the setter.
        Label((string)value);
    }

    object GetOptionalCountValue()
    {
        return GetOptionalCount();
    }

    void SetOptionalCountValue(object value)
    {
        // Null unboxes to an empty Nullable<int>, so clearing the value through the binding works.
        OptionalCount((System.Nullable<int>)value);
    }

    object GetCountValue()
    {
        return GetCount();
    }

    void SetCountValue(object value)
    {
        // Unboxing requires a boxed int, so null or another numeric type throws instead of being
        // converted.
        Count((int)value);
    }
}
