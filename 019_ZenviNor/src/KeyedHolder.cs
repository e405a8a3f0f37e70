internal sealed class KeyedHolder : Identifiable
{
    private GridBox keyValue;

    /// <summary>
    /// Gets the key value.
    /// </summary>
    internal GridBox GetKeyValue()
    {
        return this.keyValue;
    }

    /// <summary>
    /// Sets the key value.
    /// </summary>
    /// <param name="value"></param>
    internal void SetKeyValue(GridBox value)
    {
        this.keyValue = value;
    }

    protected bool IsEqualTo(KeyedHolder other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }

        return object.Equals(this.keyValue, other.keyValue);
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return IsEqualTo((KeyedHolder)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            int baseHash = base.GetHashCode() * 397;
            int keyHash = this.keyValue != null ? this.keyValue.GetHashCode() : 0;
            return baseHash ^ keyHash;
        }
    }
}
