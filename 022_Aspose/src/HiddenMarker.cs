/// <summary>
/// Carries only the ConstantsMarker attribute and an empty constructor.
/// </summary>
[ConstantsMarker]
internal sealed class HiddenMarker
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="HiddenMarker"/> class.
    /// </summary>
    public HiddenMarker()
    {
    }

    #endregion
}
