/// <summary>
/// Exposes Reset2 to return an implementer to its reset state.
/// </summary>
internal interface IResettable
{
    void Reset2();
}
