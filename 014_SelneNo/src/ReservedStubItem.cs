/// <summary>
/// Concrete ReservedStub with no members of its own beyond a parameterless constructor.
/// </summary>
internal sealed class ReservedStubItem : ReservedStub
{
    public ReservedStubItem()
    {
    }
}
