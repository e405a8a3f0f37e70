/// <summary>
/// FilterBase2 subclass that adds only a parameterless constructor.
/// </summary>
internal sealed class HandlerTypeThree : FilterBase2
{
    public HandlerTypeThree()
    {
    }
}
