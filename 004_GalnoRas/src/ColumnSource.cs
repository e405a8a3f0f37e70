/*
 * Abstract ComparisonNode3 subclass whose implementers supply a list of text sources and a source
 * name.
 */
using System.Collections.Generic;

internal abstract class ColumnSource : ComparisonNode3
{
    internal abstract List<TextSourceBase> GetColumns();

    internal abstract string GetSourceName();
}
