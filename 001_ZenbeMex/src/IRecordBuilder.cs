/*
 * Filters page layouts into a read-only list of content sources.
 */
using System.Collections.Generic;

#nullable disable
internal interface IRecordBuilder
{
  IReadOnlyList<ContentSource2> Filter(IReadOnlyCollection<PageLayout2> layouts);
}
