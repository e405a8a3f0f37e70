/// <summary>
/// Binds a value object to an IndexedEntry descriptor, optionally with a name, and keeps all three
/// behind private setters marked for serialization. The main constructor rejects a null descriptor
/// or a null value. Unless allowAnyType is set, it also rejects any value whose runtime type is not
/// exactly the descriptor's Kind.dqin. TryConvertValue can later coerce a loosely typed value to
/// that type.
/// </summary>
[Configuration((FormatKind) 1)]
internal sealed class ParameterBinding
{
    private IndexedEntry descriptor;
    private object value;
    private string name;

    public ParameterBinding(IndexedEntry descriptor, object value)
      : this(descriptor, value, false)
    {
    }

    public ParameterBinding(IndexedEntry descriptor, object value, bool allowAnyType)
      : this(descriptor, value, (string) null, allowAnyType)
    {
    }

    public ParameterBinding(IndexedEntry descriptor, object value, string name)
      : this(descriptor, value, name, false)
    {
    }

    public ParameterBinding(IndexedEntry descriptor, object value, string name, bool allowAnyType)
    {
        if (descriptor == null)
            throw new System.ArgumentNullException(StringTable.GetString(1523033230));
        if (value == null)
            throw new System.ArgumentNullException(StringTable.GetString(1523033971));
        // This compares exact types, so a value of a derived type, or a boxed int for a long
        // descriptor, is rejected.
        if (!allowAnyType && descriptor.Kind.dqin != value.GetType())
            throw new System.ArgumentException(string.Format(StringTable.GetString(1523009192), (object) descriptor.Kind.dqin.FullName), StringTable.GetString(1523033956));
        this.Descriptor = descriptor;
        this.Value = value;
        this.Name = name;
    }

    [DefaultConstructor]
    private ParameterBinding()
    {
    }

    [Serialized]
    public IndexedEntry Descriptor
    {
        get
        {
            return this.descriptor;
        }
        private set
        {
            this.descriptor = value;
        }
    }

    [Serialized]
    public object Value
    {
        get
        {
            return this.value;
        }
        private set
        {
            this.value = value;
        }
    }

    [Serialized]
    public string Name
    {
        get
        {
            return this.name;
        }
        private set
        {
            this.name = value;
        }
    }

    public override string ToString()
    {
        // Builds the label, then Major and Minor each formatted with the same format string,
        // joined by fixed separators.
        return this.Descriptor.Label + StringTable.GetString(1523033961) + this.Descriptor.Major.ToString(StringTable.GetString(1523033936)) + StringTable.GetString(1522932884) + this.Descriptor.Minor.ToString(StringTable.GetString(1523033936)) + StringTable.GetString(1522931795);
    }

    public bool TryConvertValue()
    {
        if (this.Value == null || this.Descriptor?.Kind == null)
            return false;
        try
        {
            // For example, an int 5 bound with allowAnyType to a descriptor whose dqin is double
            // becomes 5.0. Any exception from Convert leaves Value as it was and returns false.
            this.Value = System.Convert.ChangeType(this.Value, this.Descriptor.Kind.dqin);
            return true;
        }
        catch
        {
            return false;
        }
    }
}
