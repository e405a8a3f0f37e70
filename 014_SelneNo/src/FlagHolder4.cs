/// <summary>
/// Mutable holder for a single public boolean that starts false.
/// </summary>
sealed class FlagHolder4
{
    public bool IsActive;
}
