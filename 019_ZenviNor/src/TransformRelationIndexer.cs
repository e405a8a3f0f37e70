/*
 * Indexes pairs of representation items that are linked by a transformation, in both directions. A
 * complex item counts only if it holds both a relationship part and a
 * relationship-with-transformation part. Its transformation is then filed in StpReader.ggip from
 * Rep1 to Rep2, and in StpReader.ggiq from Rep2 to Rep1.
 */
#pragma warning disable

using System.Collections.Generic;
using ZenviNor.FileFormats.Stp.Items;

internal sealed class TransformRelationIndexer : ItemHandler2
{
  /// <summary>
  /// The index maps a source item to a target item to the set of transformations linking them. Both
  /// ends get an outer entry, so a target with no outgoing link still appears as a key.
  /// </summary>
  private void AddRelation(
    Dictionary<StepRepresentationItem, Dictionary<StepRepresentationItem, HashSet<StepRepresentationItem>>> index,
    StepRepresentationItem source,
    StepRepresentationItem target,
    StepTransformation transformation)
  {
    if (!index.ContainsKey(target))
      index.Add(target, new Dictionary<StepRepresentationItem, HashSet<StepRepresentationItem>>());
    if (!index.ContainsKey(source))
      index.Add(source, new Dictionary<StepRepresentationItem, HashSet<StepRepresentationItem>>());
    if (!index[source].ContainsKey(target))
    {
      index[source].Add(target, new HashSet<StepRepresentationItem>()
      {
        (StepRepresentationItem) transformation
      });
    }
    else
    {
      // The same transformation between the same pair is stored only once.
      if (index[source][target].Contains((StepRepresentationItem) transformation))
        return;
      index[source][target].Add((StepRepresentationItem) transformation);
    }
  }

  /// <summary>
  /// Declares complex items as the only supported item type.
  /// </summary>
  internal override List<StepItemType> GetSupportedItemTypes() => new List<StepItemType>()
  {
    StepItemType.ComplexItem
  };

  internal override void __ndef598701acee9c57448fe3e(StepRepresentationItem item)
  {
    StepComplexItem stepComplexItem;
    if ((stepComplexItem = item as StepComplexItem) == null || stepComplexItem.Items.Count <= 0)
      return;
    StepRepresentationRelationship relationship = (StepRepresentationRelationship) null;
    StepRepresentationRelationshipWithTransformation transformation = (StepRepresentationRelationshipWithTransformation) null;
    foreach (StepRepresentationItem stepRepresentationItem in stepComplexItem.Items)
    {
      if (stepRepresentationItem is StepRepresentationRelationship)
        relationship = (StepRepresentationRelationship) stepRepresentationItem;
      else if (stepRepresentationItem is StepRepresentationRelationshipWithTransformation)
        transformation = (StepRepresentationRelationshipWithTransformation) stepRepresentationItem;
    }
    // If either representation or the transformation is missing, nothing is added. When several
    // parts of one kind appear, the last one seen is used.
    if (relationship == null || transformation == null || (relationship.Rep1 == null || relationship.Rep2 == null || transformation.Transformation == null))
      return;
    this.AddRelation(StpReader.ggip, relationship.Rep1, relationship.Rep2, transformation.Transformation);
    this.AddRelation(StpReader.ggiq, relationship.Rep2, relationship.Rep1, transformation.Transformation);
  }
}
