/// <summary>
/// Marks each new instance with the EmfPlusFillPath record tag and exposes the record's flags byte
/// through base helpers. Two instances are equal when they have the same runtime type and the same
/// GetKey value, and GetHashCode returns that key, so equal records hash alike. ElementSize reports
/// a fixed four-byte data size.
/// </summary>
internal sealed class FillPathRecord : KeyedEntity2
{
    internal FillPathRecord()
    {
        SetTag(EmfPlusRecordType.EmfPlusFillPath);
    }

    internal byte ReadFlags()
    {
        return GetFlagsByte();
    }

    internal void WriteFlags(byte value)
    {
        SetFlagsByte(value);
    }

    public override string ToString()
    {
        var format = ResourceStrings2.GetString(-923306875);
        return string.Format(format, base.ToString());
    }

    protected bool HasSameHash(FillPathRecord other)
    {
        return this.GetKey() == other.GetKey();
    }

    public override bool Equals(object obj)
    {
        if (obj == null) { return false; }
        if (ReferenceEquals(this, obj)) { return true; }
        if (obj.GetType() != GetType()) { return false; }

        return HasSameHash((FillPathRecord)obj);
    }

    public override int GetHashCode()
    {
        return GetKey();
    }

    /// <summary>
    /// Gets the size of the record data in bytes.
    /// </summary>
    internal override int ElementSize()
    {
        return 4;
    }
}
