/*
 * Decides once, in the static constructor, whether a type whose name comes from StringTable can be
 * resolved, and caches the answer that IsTypeAvailable returns.
 */
using System;

internal static class FeatureProbe
{
    #region Fields

    private static readonly bool isTypeAvailable;

    #endregion

    #region Constructors

    static FeatureProbe()
    {
        bool typeFound;
        try
        {
            typeFound = (Type.GetType(StringTable.DecodeString(2109500375)) != null);
        }
        catch
        {
            typeFound = false;
        }

        isTypeAvailable = typeFound;
    }

    #endregion

    #region Methods

    public static bool IsTypeAvailable()
    {
        return isTypeAvailable;
    }

    #endregion
}
