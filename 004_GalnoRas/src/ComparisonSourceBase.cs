/*
 * Abstract comparison source: exposes its subdivisions, byte count, name, author and title, and
 * compares itself with one other source or a list, each call taking compare and save options.
 */
using GalnoRas.Comparison.Options;
using System.Collections.Generic;

internal abstract class ComparisonSourceBase : CompositeNode4
{
    internal abstract DocumentPartBase[] GetSubdivisions();

    internal abstract long ByteCount();

    internal abstract IComparisonResult Compare(ComparisonSourceBase p0, CompareOptions p1, SaveOptions p2);

    internal abstract IComparisonResult CompareMany(List<ComparisonSourceBase> p0, CompareOptions p1, SaveOptions p2);

    internal abstract string Name();

    internal abstract FileAuthorMetadata Author();

    public abstract string Title();
}
