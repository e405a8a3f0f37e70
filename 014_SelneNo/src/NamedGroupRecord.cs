/*
 * Holds a named record with a required primary value and an optional array of child records, and
 * writes them in a fixed order. That order is a big-endian constant, the name as a Unicode string,
 * the primary value, then a child count followed by each child. GetMinPayloadSize adds up the
 * sizes of those same parts, including each child's own minimum size.
 */
using SelneNo;

/// <summary>
/// Named record with a primary value and child records.
/// </summary>
[Configuration(FormatKind.Explicit)]
[Label]
internal sealed class NamedGroupRecord : WmfObjectBase
{
    [Serialized]
    private PrefixedValue _primaryData;

    [Serialized]
    private string _name;

    [Serialized]
    private WmfObjectBase[] _children;

    [DefaultConstructor]
    private protected NamedGroupRecord()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NamedGroupRecord"/> class.
    /// </summary>
    /// <param name="prefix">Record prefix.</param>
    /// <param name="primaryData">Primary data.</param>
    /// <param name="name">Record name.</param>
    /// <param name="children">Child records.</param>
    public NamedGroupRecord(PrefixedValue prefix, PrefixedValue primaryData, string name, WmfObjectBase[] children)
        : base(prefix)
    {
        // Only the primary value is checked. The name and children may be null, and SetPrimaryData
        // enforces the same rule.
        if (primaryData == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522729346));
        }

        this._primaryData = primaryData;
        this._name = name;
        this._children = children;
    }

    public override int GetPayloadSize()
    {
        // Returns a fixed number, the same one ReadPayload writes as its first field, whatever the
        // record holds.
        return 1331849827;
    }

    /// <summary>
    /// Gets the size of the written record.
    /// </summary>
    /// <returns>Size in bytes.</returns>
    public override int GetMinPayloadSize()
    {
        int length = 0;
        // Example with no children: the handler size, plus 4, plus the name's Unicode string size,
        // plus the primary value's size, plus 4 for the count field that is written even when it
        // is zero.
        length += GetHandler().GetSize();
        length += 4 + PsdStrings.GetUnicodeStringSize(Name());
        length += PrimaryData().GetSize();
        length += 4;
        if (_children != null)
        {
            foreach (WmfObjectBase child in _children)
            {
                length += child.GetMinPayloadSize();
            }
        }

        return length;
    }

    public string Name()
    {
        return _name;
    }

    public void SetName(string name)
    {
        _name = name;
    }

    public PrefixedValue PrimaryData()
    {
        return _primaryData;
    }

    public void SetPrimaryData(PrefixedValue primaryData)
    {
        if (primaryData == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522729079));
        }

        _primaryData = primaryData;
    }

    public WmfObjectBase[] GetChildren()
    {
        return _children;
    }

    public void SetChildren(WmfObjectBase[] children)
    {
        _children = children;
    }

    public override int GetSize()
    {
        // Returns the character count of the name, not a byte size. A null name makes this throw
        // NullReferenceException.
        return _name.Length;
    }

    /// <summary>
    /// Writes the record to the output.
    /// </summary>
    /// <param name="container">The output container.</param>
    protected override void ReadPayload(StreamContainer container)
    {
        container.Write(BigEndianConverter.GetBytesBigEndianInt32(1331849827));
        PsdStrings.WriteUnicodeString(container, Name());
        _primaryData.WriteTo(container);

        // Null children are written as count 0, the same bytes as an empty array, so the two cases
        // cannot be told apart once written.
        if (_children != null)
        {
            container.Write(BigEndianConverter.GetBytesBigEndianInt32(_children.Length));
            foreach (WmfObjectBase child in _children)
            {
                child.WriteRecord(container);
            }

            return;
        }

        container.Write(BigEndianConverter.GetBytesBigEndianInt32(0));
    }
}
