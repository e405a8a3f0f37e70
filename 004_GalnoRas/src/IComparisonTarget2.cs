/*
 * Comparison participant with a long id and segment containers, compared against another
 * IComparisonTarget2 under CompareOptions.
 */
using System;

internal interface IComparisonTarget2
{
    IComparisonResult Compare(IComparisonTarget2 p0, GalnoRas.Comparison.Options.CompareOptions p1);

    long Id();

    IComparisonContainer[] Segments();
}
