/// <summary>
/// Abstract holder bound to a frame owner, with one Value overload returning a uint and one taking
/// a ValueSetter.
/// </summary>
internal abstract class ValueHolderBase2
{
    protected readonly FrameOwner owner;

    protected ValueHolderBase2(FrameOwner owner)
    {
        this.owner = owner;
    }

    public abstract uint Value();

    public abstract void Value(ValueSetter setter);
}
