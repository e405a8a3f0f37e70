/// <summary>
/// Carries no fields or behaviour; its only constructor does nothing.
/// </summary>
internal sealed class EmptyRecord3
{
    public EmptyRecord3()
    {
    }
}
