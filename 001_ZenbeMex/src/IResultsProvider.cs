/*
 * Produces paragraph bounds groups from either many groups or one, given a child collection. Both
 * overloads return read-only collections.
 */
using System.Collections.Generic;

#nullable disable
internal interface IResultsProvider
{
  IReadOnlyCollection<ParagraphBoundsGroup> GetResults(IEnumerable<ParagraphBoundsGroup> groups, IChildCollection children);

  IReadOnlyCollection<ParagraphBoundsGroup> GetResults(ParagraphBoundsGroup group, IChildCollection children);
}
