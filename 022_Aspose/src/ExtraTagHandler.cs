/// <summary>
/// Declares only an empty constructor; behavior comes from PixelConverterBase.
/// </summary>
internal sealed class ExtraTagHandler : PixelConverterBase
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ExtraTagHandler" /> class.
    /// </summary>
    public ExtraTagHandler()
    {
    }

    #endregion
}
