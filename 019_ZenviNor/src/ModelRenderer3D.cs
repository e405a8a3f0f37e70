/*
 * Rasterizes a DracoImage triangle mesh in a visual style read from CadRasterizationOptions.
 * GetPageBounds runs UpdateVisualStyle, which sets visualStyle. It also fills the inherited cpri
 * with a shaded group from BuildMesh for Solid or SolidWithEdges, or with the image's fumi result
 * otherwise. In Wireframe, bounds come from the image's bounds calculator, and CreatePage gathers
 * one closed outline per triangle from EnumerateCanvases; other styles use the base page. Those
 * two methods read visualStyle as the last GetPageBounds call left it.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Draco;
using ZenviNor.ImageOptions;
using System.Collections.Generic;

internal sealed class ModelRenderer3D : RasterizationContextBase
{
    private RenderMode3D visualStyle;

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmpty()
    {
        return true;
    }

    private DracoImage GetImage()
    {
        // The base's dxae result must be a DracoImage; any other image makes this cast throw
        // InvalidCastException.
        return (DracoImage)dxae();
    }

    internal override void __n51b57cacc4f362c6bf78da86(PenOptions pen)
    {
        DashPatternHelper.SetPenOptions(pen);
    }

    private void UpdateVisualStyle()
    {
        if (dxam() != null && dxam().VectorRasterizationOptions != null && dxam().VectorRasterizationOptions is CadRasterizationOptions)
        {
            visualStyle = dxao().RenderMode3D;
        }
        else
        {
            visualStyle = RenderMode3D.Solid;
        }

        if (visualStyle == RenderMode3D.Solid)
        {
            cpri = BuildMesh(renderFacets: false);
        }
        else if (visualStyle == RenderMode3D.SolidWithEdges)
        {
            cpri = BuildMesh(renderFacets: true);
        }
        else
        {
            cpri = GetImage().fumi();
        }
    }

    internal DrawingGroup BuildMesh(bool renderFacets)
    {
        DrawingGroup drawingGroup = new DrawingGroup();
        ObjectRecord8 objectRecord = null;
        int num = 0;
        int[] array = new int[3];
        ColorRgba defaultColor = new ColorRgba(0.5f, 0.5f, 0.5f, 1f);
        if (GetImage().fumc() != null && GetImage().Indices != null)
        {
            // Indices are read in triples, with i at the last index of each triple. A trailing
            // partial triple is skipped: 7 indices give triangles from 0-2 and 3-5, and index 6 is
            // ignored.
            for (int i = 2; i < GetImage().Indices.Length; i += 3)
            {
                dxaq().ThrowIfCancellationRequested();
                // The record and its tree node are made lazily on the first triangle, so an empty
                // index list returns an empty group.
                if (objectRecord == null)
                {
                    objectRecord = new ObjectRecord8(ResourceStrings2.GetString(-923304535), -1);
                    TreeNode10 treeNode = new TreeNode10(ResourceStrings2.GetString(-923315015), null);
                    drawingGroup.GetShapes().Add(treeNode);
                    int item = drawingGroup.IndexOfPath(objectRecord);
                    treeNode.diol.Add(item);
                }

                // Fills the slots in reverse: array[2], array[1] and array[0] get the triangle's
                // first, second and third index.
                for (int num2 = 2; num2 >= 0; num2--)
                {
                    array[num2] = GetImage().Indices[i - num2];
                }

                // With a, b and c as the triangle's vertices, this is (b - a) x (c - a), the
                // right-handed face normal, which all three corners share for flat shading.
                Vector33 normal = Vector33.Cross(GetImage().fumc()[array[1]] - GetImage().fumc()[array[2]], GetImage().fumc()[array[0]] - GetImage().fumc()[array[2]]);
                normal = normal.Normalized();
                IndexBucket bucket = new IndexBucket(3);
                // Vertices are emitted in the order a, b, c under new sequential indices from num,
                // so no vertex is shared between triangles.
                for (int num3 = 2; num3 >= 0; num3--)
                {
                    dxaq().ThrowIfCancellationRequested();
                    int num4 = array[num3];
                    objectRecord.Items.Add(GetImage().fumc()[num4]);
                    bucket.indices.Add(num);
                    objectRecord.Links.Add(normal);
                    // Per-vertex colors come from fume by the original vertex index when it is
                    // present; otherwise the vertex gets mid grey.
                    ColorRgba color = ((GetImage().fume() != null) ? GetImage().fume()[num4] : defaultColor);
                    objectRecord.Notes.Add(color);
                    num++;
                }

                objectRecord.Metadata.fjqy(bucket);
            }
        }

        return drawingGroup;
    }

    protected override bool GetPageBounds(int pageIndex, out Vector3D2 minPoint, out Vector3D2 maxPoint)
    {
        UpdateVisualStyle();
        if (visualStyle == RenderMode3D.Wireframe)
        {
            BoundsCalculator7 bounds = GetImage().fumg();
            bounds.Calculate();
            float left = bounds.etty();
            float top = bounds.etua();
            float right = bounds.ettz();
            float bottom = bounds.etub();
            minPoint = new Vector3D2(left, top);
            maxPoint = new Vector3D2(right, bottom);
            return true;
        }

        return base.GetPageBounds(pageIndex, out minPoint, out maxPoint);
    }

    public override IEnumerable<NodeBase5> EnumerateCanvases(int pageIndex)
    {
        // Non-wireframe styles, or missing positions or indices, yield only the first node of the
        // base page. This calls the base CreatePage, not the override, so it does not loop back
        // here.
        if (visualStyle != RenderMode3D.Wireframe || GetImage().fumc() == null || GetImage().Indices == null)
        {
            yield return base.CreatePage(pageIndex)[0];
            yield break;
        }

        Matrix4 transform = dxao().ObserverPoint.gfxh() ?? new Matrix4();
        ArgbColor3 color = ArgbColor3.FromRgb(0, 0, 0);
        if (dxao().DrawType == CadDrawTypeMode.UseDrawColor)
        {
            color = ArgbColor3.FromRgb(dxao().DrawColor.R, dxao().DrawColor.G, dxao().DrawColor.B);
        }

        int[] corners = new int[3];
        // One homogeneous point is reused for every vertex: only x, y and z are overwritten, w
        // stays 1, and the first three results are taken as the transformed point.
        double[] coordinates = new double[4] { 0.0, 0.0, 0.0, 1.0 };
        for (int i = 2; i < GetImage().Indices.Length; i += 3)
        {
            dxaq().ThrowIfCancellationRequested();
            ShapeGroup shape = new ShapeGroup();
            shape.__n19e5a9addd6a0a6ef4851aa5(new PenSettings(color, 0f));
            List<Vector3D2> list = new List<Vector3D2>();
            for (int num = 2; num >= 0; num--)
            {
                corners[num] = GetImage().Indices[i - num];
            }

            for (int num2 = 2; num2 >= 0; num2--)
            {
                dxaq().ThrowIfCancellationRequested();
                int num3 = corners[num2];
                coordinates[0] = GetImage().fumc()[num3].cakg;
                coordinates[1] = GetImage().fumc()[num3].cakh;
                coordinates[2] = GetImage().fumc()[num3].caki;
                double[] array = transform.Transform(coordinates);
                list.Add(new Vector3D2(array[0], array[1], array[2]));
            }

            shape.__n9eb54ca4a111363b43bf8d40(PathGeometry3.FromPointsAndClosed(list.ToArray(), true));
            yield return shape;
        }
    }

    protected override VisitableNode2 CreatePage(int pageIndex)
    {
        if (visualStyle == RenderMode3D.Wireframe)
        {
            VisitableNode2 page = new VisitableNode2();
            foreach (NodeBase5 item in EnumerateCanvases(pageIndex))
            {
                page.__n9eb54ca4a111363b43bf8d40(item);
            }

            return page;
        }

        return base.CreatePage(pageIndex);
    }
}
