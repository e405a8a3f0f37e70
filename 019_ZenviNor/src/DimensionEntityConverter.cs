/*
 * Turns a dimension entity into a render node or a point list. A dimension without a block name is
 * built directly by DimensionEntityBuilder, after an optional layer check. Otherwise the entities
 * of its named block, obtained through bexe, are rendered or measured while the renderer holds the
 * dimension as its current one. That setting is cleared to null afterwards.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadConsts;

/// <summary>
/// Represents a cad dimension representation.
/// </summary>
internal partial class DimensionEntityConverter : EntityRendererBase
{
    /// <summary>
    /// Defines entity which represents this instance.
    /// </summary>
    public override CadEntityTypeName GetEntityType() => CadEntityTypeName.DIMENSION;

    /// <summary>
    /// Creates contextual Dimension representation.
    /// </summary>
    /// <param name="cadObject">A cad dimension entity.</param>
    /// <param name="renderer">A cad image contextual object.</param>
    /// <param name="entry">The parent pointer.</param>
    /// <returns>
    /// Returns the node that represents the dimension, or null.
    /// </returns>
    public override NodeBase5 Convert(CadEntityBase cadObject, CadRenderer renderer, TransformEntry entry)
    {
        CadDimensionBase cadDimension = (CadDimensionBase)cadObject;

        if (string.IsNullOrEmpty(cadDimension.BlockName))
        {
            // The layer check applies only to layers starting with a fixed resource prefix or to
            // entities carrying application codes. Such a dimension is dropped when
            // EnumerableIterators.ahty returns false for the rasterization Layers and its layer
            // name.
            if (cadDimension.LayerName.StartsWith(ResourceStrings2.GetString(-923336345)) || cadDimension.ApplicationCodesContainer.Codes.Count > 0)
            {
                if (!EnumerableIterators.ahty<string>(renderer.GetRasterizationOptions().Layers, cadDimension.LayerName))
                    return null;
            }

            var builder = new DimensionEntityBuilder();
            return builder.Convert(cadObject, renderer, entry) ;
        }

        renderer.SetDimension(cadDimension);
        VisitableNode2 parnode;
        CadBlockEntity cadBlock;
        // The previous entity owner is saved and restored after rendering. The entry's owner is in
        // effect while the block entities render.
        ArgbColor3 prev = renderer.GetEntityOwner();
        renderer.SetEntityOwner(entry.GetOwner());
        cadBlock = renderer.GetEldeTix().fnlz()[cadDimension.BlockName];

        Counter transformation = new Counter(0);
        var blockEntities = bexe(cadDimension, cadBlock);
        parnode = renderer.RenderEntityArray(blockEntities, cadBlock.SoftOwner, null, transformation);
        if (parnode != null)
        {
            // A node without a label gets the object handle, or the UID when the handle is null,
            // followed by a fixed resource suffix.
            if (string.IsNullOrEmpty(parnode.GetLabel()))
            {
                parnode.SetLabel(((cadObject.ObjectHandle != null ? cadObject.ObjectHandle : cadObject.GetUID())) + ResourceStrings2.GetString(-923309187));
            }
        }
        
        renderer.SetEntityOwner(prev);
        renderer.SetDimension(null);
        return parnode;
    }

    public override System.Collections.Generic.List<Vector3D2> GetPoints(CadEntityBase cadObject, CadRenderer renderer)
    {
        CadDimensionBase cadDimension = (CadDimensionBase)cadObject;

        // Without a block name no points are collected, and null is returned instead of a list.
        if (string.IsNullOrEmpty(cadDimension.BlockName))
            return null;
        
        renderer.SetDimension(cadDimension);
        CadBlockEntity cadBlock = renderer.GetEldeTix().fnlz()[cadDimension.BlockName];
        var blockEntities = bexe(cadDimension, cadBlock);
        System.Collections.Generic.List<Vector3D2> tfs = renderer.CollectBounds(blockEntities, cadBlock.SoftOwner, false, false);
        renderer.SetDimension(null);
        return tfs;
    }
}
