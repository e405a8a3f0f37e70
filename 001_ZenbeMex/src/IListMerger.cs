/*
 * Combines two Segment3 collections into one sequence of ConnectorSegment items.
 */
using System.Collections.Generic;

internal interface IListMerger
{
    IEnumerable<ConnectorSegment> MergeLists(ICollection<Segment3> first, ICollection<Segment3> second);
}
