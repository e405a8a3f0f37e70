/// <summary>
/// A class with no state or members beyond an empty constructor.
/// </summary>
internal sealed class NullPlaceholder2
{
    #region "Constructors"
    public NullPlaceholder2()
    {
    }
    #endregion
}
