/// <summary>
/// Wraps an existing InstanceState by passing it to the base constructor and adds nothing else.
/// </summary>
internal sealed class BymWrapper : InstanceState
{
    public BymWrapper(InstanceState state)
        : base(state)
    {
    }
}
