using System.Collections.Generic;

/// <summary>
/// Class ItemListAdapter.
/// </summary>
internal static class ItemListAdapter
{
    /// <summary>Wraps the items.</summary>
    /// <param name="figures">The items.</param>
    /// <returns>The wrapped items.</returns>
    public static IBitFlags WrapItems(IList<Complex2> figures)
    {
        // A plain Complex2 array gets the FourierTransform wrapper; any other list gets
        // FastFourierTransform.
        if (figures is Complex2[])
        {
            return new FourierTransform(figures as Complex2[]);
        }

        return new FastFourierTransform(figures);
    }
}
