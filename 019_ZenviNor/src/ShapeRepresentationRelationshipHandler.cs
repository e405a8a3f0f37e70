/*
 * Records STEP shape representation relationships in the shared IndirectModels map on djwe, keyed
 * by Rep1, with each Rep2 appended to that key's list.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Stp.Items;

internal sealed class ShapeRepresentationRelationshipHandler : ItemHandler2
{
    internal override List<StepItemType> GetSupportedItemTypes()
    {
        return new List<StepItemType> { StepItemType.ShapeRepresentationRelationship };
    }

    internal override void HandleItem(StepRepresentationItem item)
    {
        StepShapeRepresentationRelationship relationship = item as StepShapeRepresentationRelationship;
        // Items of another type, and relationships missing either side, are ignored without error.
        if (relationship == null)
        {
            return;
        }

        if (relationship.Rep1 == null || relationship.Rep2 == null)
        {
            return;
        }

        // The first relationship for a given Rep1 creates its list and later ones append to it, so
        // a repeated Rep2 appears more than once.
        if (!djwe.IndirectModels.ContainsKey(relationship.Rep1))
        {
            djwe.IndirectModels.Add(relationship.Rep1, new List<StepRepresentationItem> { relationship.Rep2 });
            return;
        }

        djwe.IndirectModels[relationship.Rep1].Add(relationship.Rep2);
    }
}
