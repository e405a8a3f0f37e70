/// <summary>
/// Key compared by value: two instances are equal when they have exactly the same runtime type and
/// equal key and context, and the hash is built from both parts.
/// </summary>
internal class ResourceKey4
{
    #region Fields
    private IntHolder2 key;
    private RenderBridge context;
    #endregion

    #region Constructors
    public ResourceKey4(RenderBridge context)
    {
        this.context = context;
    }

    public ResourceKey4(IntHolder2 key)
    {
        this.key = key;
    }

    protected ResourceKey4()
    {
        key = null;
    }
    #endregion

    #region Methods
    internal RenderBridge GetContext()
    {
        return context;
    }

    /// <summary>
    /// The context takes part in equality and hashing, so it must not change while the instance is
    /// a key in a hash-based collection.
    /// </summary>
    internal void SetContext(RenderBridge value)
    {
        context = value;
    }

    public IntHolder2 GetKey()
    {
        return key;
    }

    protected bool EqualsCore(ResourceKey4 other)
    {
        return object.Equals(key, other.key) && object.Equals(context, other.context);
    }
    #endregion

    #region Overrides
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

        // An exact type match is required, so a derived instance never equals a base instance with
        // the same values.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsCore((ResourceKey4)obj);
    }

    public override int GetHashCode()
    {
        int keyHash = key != null ? key.GetHashCode() : 0;
        int contextHash = context != null ? context.GetHashCode() : 0;
        // Null parts hash as 0. For example, hashes 2 and 5 give (2 * 397) ^ 5 = 794 ^ 5 = 799,
        // and overflow wraps in the default unchecked context.
        return (keyHash * 397) ^ contextHash;
    }
    #endregion
}
