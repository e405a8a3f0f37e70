/*
 * Builds the layout table for a renderer: each named block export entry maps to a Bounds3 holding
 * the entities to draw for it, and the model layout is kept separately. The entity set comes from
 * the entry's block entity when the entry is a Block or its block has entities. Otherwise it is
 * filtered from the image's whole entity list by soft owner or by space mode.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using System.Collections.Generic;

internal static class LayoutResolver
{
    public static ResourceTable4 CreateLayouts(CadRenderer a)
    {
        EldeTix image = a.GetEldeTix();
        var layoutBlocks = new Dictionary<string, Bounds3>();
        // No export infos yields an empty table with no model layout.
        if (image.GetBlockExportInfos() == null)
        {
            return new ResourceTable4(layoutBlocks, null);
        }
        Bounds3 modelBlockInfo = null;
        foreach (BlockExportInfo layout in image.GetBlockExportInfos())
        {
            EntityModeKind layoutType = layout.Kind;
            System.Collections.Generic.ICollection<CadEntityBase> entities;
            // Block layouts take their block's entities as they are, even when the collection is
            // empty; other kinds with an empty block fall through to filtering.
            if (layoutType == EntityModeKind.Block)
            {
                entities = layout.BlockEntity.Entities;
            }
            else if (layout.BlockEntity != null && layout.BlockEntity.Entities.Count > 0)
            {
                entities = layout.BlockEntity.Entities;
            }
            else
            {
                // The filter works on a copy, so image.EntityList itself is left as it was.
                var filteredEntities = new List<CadEntityBase>(image.EntityList);
                for (int i = 0; i < filteredEntities.Count; i++)
                {
                    bool remove = false;
                    // When the layout has a block table, an entity with a soft owner stays only if
                    // that owner matches the table's handle. Otherwise space mode decides:
                    // model-space entities stay only in the Model layout and paper-space ones only
                    // in Paper, while other modes always stay.
                    if (filteredEntities[i].IsSoftOwnerSet && layout.BlockTable != null)
                    {
                        if (filteredEntities[i].SoftOwner != layout.BlockTable.ObjectHandle)
                        {
                            remove = true;
                        }
                    }
                    else
                    {
                        if (filteredEntities[i].SpaceMode == CadConsts.CadEntitySpaceMode.ModelSpace && layoutType != EntityModeKind.Model)
                        {
                            remove = true;
                        }
                        if (filteredEntities[i].SpaceMode == CadConsts.CadEntitySpaceMode.PaperSpace && layoutType != EntityModeKind.Paper)
                        {
                            remove = true;
                        }
                    }
                    if (remove)
                    {
                        filteredEntities.RemoveAt(i);
                        // Stepping i back after RemoveAt keeps the element that moved into slot i
                        // from being skipped.
                        i--;
                    }
                }
                entities = filteredEntities.ToArray();
            }
            var layoutInfo = new Bounds3(
                layout.Layout,
                entities,
                layout.BlockTable,
                layout.BlockEntity,
                layoutType == EntityModeKind.Model,
                layoutType == EntityModeKind.Paper);
            if (layoutType == EntityModeKind.Model)
            {
                // If several entries are Model, the last one wins.
                modelBlockInfo = layoutInfo;
            }
            // Entries without a block name are built but not added to the table; a repeated name
            // makes Dictionary.Add throw ArgumentException.
            if (!string.IsNullOrEmpty(layout.BlockName))
            {
                layoutBlocks.Add(layout.BlockName, layoutInfo);
            }
        }
        return new ResourceTable4(layoutBlocks, modelBlockInfo);
    }
}
