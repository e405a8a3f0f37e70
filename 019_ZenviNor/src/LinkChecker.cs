/*
 * Checks both canvases for null, then applies the entries extracted from the first canvas to the
 * second.
 */
using System;

internal static class LinkChecker
{
    public static void Attach(RasterCanvas a, RasterCanvas b)
    {
        if (a == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923696395));
        }

        if (b == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923696390));
        }

        // Runs only after both null checks, so neither helper is given a missing canvas.
        ParameterApplier.ApplyToTargets(ArrayConverter.ExtractEntries(a), b);
    }
}
