/*
 * Extension method that allocates new float arrays sized from the source's two arrays and fills
 * them with Array.Copy.
 */
using System;

internal static class CadHandleConverter
{
    public static FloatPairBuffer ToGeometry(this FloatArrayPair source)
    {
        FloatPairBuffer result = new FloatPairBuffer();
        result.SetPrimary(new float[source.GetPrimaryValues().Length]);
        result.SetSecondary(new float[source.GetSecondaryValues().Length]);

        // Each copy uses the source length, which matches the array allocated above.
        Array.Copy(source.GetPrimaryValues(), result.GetPrimary(), source.GetPrimaryValues().Length);
        Array.Copy(source.GetSecondaryValues(), result.GetSecondary(), source.GetSecondaryValues().Length);

        return result;
    }
}
