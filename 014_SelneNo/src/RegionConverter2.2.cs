/*
 * Converts an EMF+ region into a System.Drawing region, optionally applying a transform. Only the
 * first node whose type falls in the four handled cases is used: a rectangle, a path, an empty
 * region or an infinite region. Later nodes are ignored. A region whose nodes include no handled
 * type becomes a default Region.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using Aspose.Rendering;

internal static class RegionConverter2
{
    public static System.Drawing.Region ConvertRegion(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegion emfPlusRegion, Transform2D transform)
    {
        if (emfPlusRegion == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522935607));
        }
        var nodes = emfPlusRegion.RegionNode;
        if (nodes.Length == 0)
        {
            // A region with no nodes gives null rather than a Region, so callers must handle null.
            return null;
        }
        // A null or identity transform takes the untransformed branch; otherwise both branches
        // handle nodes the same way.
        switch (transform == null || transform.IsIdentity())
        {
            case true:
            {
                for (var i = 0; i < nodes.Length; i++)
                {
                    // Subtracting 268435456 as uint maps type 268435456 to case 0, 268435457 to
                    // case 1 and so on; lower types wrap to large values and, like higher ones,
                    // match no case and are skipped.
                    switch ((uint)nodes[i].Type - 268435456)
                    {
                        case 0:
                            return new System.Drawing.Region(
                                GraphicsConversions.ToDrawing(((SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRectF)nodes[i].RegionNodeData)
                                    .Rect));
                        case 1:
                            return GraphicsConversions.ToRegion(
                                EmfPlusPathConverter.ConvertPath(((SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodePath)nodes[i]
                                    .RegionNodeData).RegionNodePath));
                        case 2:
                            var region = new System.Drawing.Region();
                            region.MakeEmpty();
                            return region;
                        case 3:
                            var region2 = new System.Drawing.Region();
                            region2.MakeInfinite();
                            return region2;
                    }
                }

                // No handled node: the parameterless Region constructor gives an infinite region.
                return new System.Drawing.Region();
            }
            default:
            {
                for (var i = 0; i < nodes.Length; i++)
                {
                    switch ((uint)nodes[i].Type - 268435456)
                    {
                        case 0:
                            var rect = GraphicsConversions.ToDrawing(((SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRectF)nodes[i]
                                .RegionNodeData).Rect);
                            // The rectangle goes through the transform's TransformRectangle before
                            // the region is built.
                            return new System.Drawing.Region(transform.TransformRectangle(rect));
                        case 1:
                            var garmenixPath = EmfPlusPathConverter.ConvertPath(((SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodePath)
                                nodes[i].RegionNodeData).RegionNodePath);
                            // The path is given to dpuc with the transform before being turned
                            // into a region.
                            garmenixPath.dpuc(transform);
                            return GraphicsConversions.ToRegion(garmenixPath);
                        case 2:
                            var region = new System.Drawing.Region();
                            region.MakeEmpty();
                            return region;
                        case 3:
                            var region2 = new System.Drawing.Region();
                            region2.MakeInfinite();
                            return region2;
                    }
                }

                return new System.Drawing.Region();
            }
        }
    }
}
