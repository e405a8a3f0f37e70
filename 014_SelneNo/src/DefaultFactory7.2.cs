/// <summary>
/// Supplies pages to IPageProvider callers, returning a new CadPage on each GetPage call.
/// </summary>
[Label]
internal sealed class DefaultFactory7 :
      IPageProvider
{
    public DefaultFactory7()
    {
    }

    #region Public Methods and Operators

    public CadEntity5 GetPage()
    {
        return new CadPage();
    }

    #endregion
}
