/*
 * Wraps a DWF XPS path geometry as a tree node and builds its ShapeGroup on first use. The first
 * GetPath call hands the geometry's PathGeometry to PathGeometryAdapter2, with this node as
 * parent, and caches the result.
 */
using System;

/// <summary>Tree node that builds its shape group from a path geometry on first use.</summary>
internal sealed class PathGeometryAdapter : TreeNode8
{
    private ShapeGroup path;
    private ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.Geometry geometry;

    internal PathGeometryAdapter(ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.Geometry geometry, TreeNode8 parent)
        : base(parent)
    {
        // A null geometry is rejected at construction, so GetPath can read geometry.PathGeometry.
        if (geometry == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923397979));
        }

        this.geometry = geometry;
    }

    internal ShapeGroup GetPath()
    {
        if (this.path == null)
        {
            PathGeometryAdapter2 builder = new PathGeometryAdapter2(this.geometry.PathGeometry, this);
            this.path = builder.BuildGeometry();
        }

        return this.path;
    }
}
