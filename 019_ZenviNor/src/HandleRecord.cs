/// <summary>
/// Adds a RecordState handle to ValueBase3 and extends equality with it. Equals needs the exact
/// same runtime type, the base IsSameAs check and object.Equals on the handles, so two null handles
/// match. GetHashCode mixes the base hash with the handle's hash, using 0 for null.
/// </summary>
internal sealed class HandleRecord : ValueBase3
{
    private RecordState handle;

    internal RecordState GetHandle()
    {
        return handle;
    }

    internal void SetHandle(RecordState value)
    {
        handle = value;
    }

    protected bool IsEqualTo(HandleRecord other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }

        return object.Equals(handle, other.handle);
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((HandleRecord)obj);
    }

    public override int GetHashCode()
    {
        return (base.GetHashCode() * 397 ^ (handle != null ? handle.GetHashCode() : 0));
    }
}
