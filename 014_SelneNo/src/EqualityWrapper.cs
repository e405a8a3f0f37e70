/// <summary>
/// Wraps another ValueCodeBase so that Serialize returns the inner value's text, while Deserialize
/// always throws StatusException with code 9, so a wrapper cannot be set from text. Two wrappers
/// are equal when they are the same object or their inner values are equal by Equals. Any other
/// kind of code never matches. The base constructor receives 3.
/// </summary>
internal sealed class EqualityWrapper : ValueCodeBase
{
    // Fields
    private ValueCodeBase inner;

    // Constructors
    public EqualityWrapper(ValueCodeBase inner) : base(3)
    {
        this.inner = inner;
    }

    // Properties
    [System.Runtime.CompilerServices.SpecialName]
    public override string Serialize()
    {
        return inner.Serialize();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void Deserialize(string value)
    {
        throw new StatusException((ushort)9);
    }

    // Methods
    protected override bool EqualsCode(ValueCodeBase other)
    {
        EqualityWrapper wrapper = other as EqualityWrapper;
        if (wrapper == null) return false;
        if (ReferenceEquals(this, wrapper)) return true;
        return inner.Equals(wrapper.inner);
    }
}
