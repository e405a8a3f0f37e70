/*
 * Builds an IMetadataReader from a binary block, a flag, a string lookup and three dictionaries
 * that map ints to ContextScope.
 */
using System.Collections.Generic;

internal interface IPlotBuilder
{
    IMetadataReader Build(IBinaryBlock p0, bool p1, IStringLookup p2, IDictionary<int, ContextScope> p3, IDictionary<int, ContextScope> p4, IDictionary<int, ContextScope> p5);
}
