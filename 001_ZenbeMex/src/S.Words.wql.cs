/*
 * Item collection contract that loads a PageLayout2, refreshes label groups, and gives segments,
 * unobstructed shapes and placements. It also has three ApplyGroups overloads, for shapes, field
 * parts and label groups.
 */
using System.Collections.Generic;

internal interface IItemCollection3
{
  void Reset();

  void LoadSource(PageLayout2 layout);

  IReadOnlyCollection<LabelGroup> Refresh();

  Filter<Segment3> GetSegments();

  IEnumerable<ShapeItem> GetUnobstructed();

  IEnumerable<FloatingImage> BuildPlacements();

  void ApplyGroups(IEnumerable<ShapeItem> shapes);

  void ApplyGroups(IEnumerable<FieldPart> parts);

  void ApplyGroups(IEnumerable<LabelGroup> groups);
}
