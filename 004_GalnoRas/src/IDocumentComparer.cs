/*
 * Comparable document with a long id; CompareWith compares against one other comparer and
 * CompareAll against a List of them, both taking CompareOptions and SaveOptions and returning
 * IComparisonResult.
 */
using System;
using System.Collections.Generic;

internal interface IDocumentComparer
{
    long Id();

    IComparisonResult CompareWith(IDocumentComparer p0, GalnoRas.Comparison.Options.CompareOptions p1, GalnoRas.Comparison.Options.SaveOptions p2);

    IComparisonResult CompareAll(System.Collections.Generic.List<IDocumentComparer> p0, GalnoRas.Comparison.Options.CompareOptions p1, GalnoRas.Comparison.Options.SaveOptions p2);
}
