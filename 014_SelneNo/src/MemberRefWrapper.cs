internal sealed partial class MemberRefWrapper : ValueNodeBase
{
    private readonly SizedStyleKey target;

    private readonly EnumMode reference;

    /// <summary>
    /// Builds a wrapper by passing the value directly to the constructor.
    /// </summary>
    internal static MemberRefWrapper Create(ValueBase value)
    {
        return new MemberRefWrapper(value);
    }

    public SizedStyleKey GetTarget()
    {
        return this.target;
    }

    public EnumMode GetReference()
    {
        return this.reference;
    }

    /// <summary>
    /// True exactly when target is null, in which case GetTarget also returns null.
    /// </summary>
    public bool IsUnresolved()
    {
        return this.target == null;
    }
}
