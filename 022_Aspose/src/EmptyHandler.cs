/// <summary>
/// Adds nothing to BlockTransformBase beyond an explicit parameterless constructor.
/// </summary>
internal sealed class EmptyHandler : BlockTransformBase
{
    public EmptyHandler()
    {
    }
}
