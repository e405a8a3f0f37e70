/// <summary>
/// Base of objects that carry a header record handle.
/// </summary>
internal abstract class HandleHolder3 : KindedBase
{
    private EmfPlusHeaderRecord _handle;

    protected HandleHolder3()
    {
        // Each instance starts with its own new header record, so the handle is non-null unless
        // SetHandle(null) is called.
        SetHandle(new EmfPlusHeaderRecord());
    }

    internal EmfPlusHeaderRecord GetHandle()
    {
        return _handle;
    }

    internal void SetHandle(EmfPlusHeaderRecord value)
    {
        _handle = value;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923730480), _handle);
    }

    /// <summary>
    /// object.Equals treats two null handles as equal and otherwise defers to the handle's own
    /// Equals.
    /// </summary>
    protected bool HandleEquals(HandleHolder3 other)
    {
        return object.Equals(_handle, other._handle);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // The runtime types must match exactly, so an instance never equals one of a different
        // subclass, even with an equal handle.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return HandleEquals((HandleHolder3)obj);
    }

    public override int GetHashCode()
    {
        // A null handle hashes to 0, in line with two null handles comparing equal in
        // HandleEquals.
        if (_handle == null)
        {
            return 0;
        }

        return _handle.GetHashCode();
    }
}
