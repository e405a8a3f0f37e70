/*
 * Abstract description of a product (author, version, name and license) with one process-wide
 * current instance held in a static field, which is null until SetCurrent is called. GetFullTitle
 * formats the name and version, and GetCopyrightNotice formats the name with the current local
 * year taken from DateTime.Now.
 */
using System;

internal abstract class ProductInfo
{
    #region Abstract Methods

    public abstract string GetAuthor();

    public abstract string GetVersion();

    public abstract string GetProductName();

    public abstract string GetLicense();

    #endregion

    #region Static Fields

    private static ProductInfo _instance;

    #endregion

    #region Methods

    protected ProductInfo()
    {
    }

    public static void SetCurrent(ProductInfo instance)
    {
        _instance = instance;
    }
    public static ProductInfo GetCurrent()
    {
        return _instance;
    }

    public string GetFullTitle()
    {
        return String.Format(StringTable.Lookup(678473035), GetProductName(), GetVersion());
    }

    public string GetCopyrightNotice()
    {
        return String.Format(StringTable.Lookup(678473049), GetProductName(), DateTime.Now.Year);
    }

    #endregion
}
