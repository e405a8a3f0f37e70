using System.Collections.Generic;

internal sealed class UsageContainer
{
    #region Public properties

    /// <summary>
    /// Gets list of usages of resource.
    /// </summary>
    public List<bkx> Usages
    {
        get { return usages; }
        set { usages = value; }
    }

    #endregion

    #region Private fields

    /// <summary>
    /// Null until assigned through Usages; nothing here creates the list.
    /// </summary>
    private List<bkx> usages;

    #endregion
}
