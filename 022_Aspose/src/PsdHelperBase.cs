/// <summary>
/// Holds no state and has no members beyond a public parameterless constructor.
/// </summary>
internal sealed class PsdHelperBase {
    #region Constructors

    public PsdHelperBase() {
    }

    #endregion
}
