/*
 * Renders a 3DS image either as a built mesh scene or as flat filled triangles, depending on a 3D
 * render mode chosen from the rasterization options. GetBounds calls PrepareScene, which sets
 * renderMode and fills ansb with either a scene from BuildScene or GetImage().forq().
 * EnumerateRenderItems reads renderMode as the last PrepareScene call left it, so in this class it
 * relies on GetBounds running first. In wireframe mode it yields one solid-brush polygon per face,
 * projected through the observer viewpoint.
 */
using System.Collections.Generic;

internal sealed class ThreeDsRasterizer : RasterizerBase
{
    /// <summary>
    /// Written only by PrepareScene and read by GetBounds and EnumerateRenderItems.
    /// </summary>
    private ZenviNor.ImageOptions.RenderMode3D renderMode;

    public override bool __na1e20e07080a508e564eede7()
    {
        return true;
    }

    private ZenviNor.FileFormats.ThreeDS.ThreeDSImage GetImage()
    {
        return (ZenviNor.FileFormats.ThreeDS.ThreeDSImage)efzy();
    }

    private static Vector3 ToVector3(ZenviNor.Vector3F vector)
    {
        return new Vector3(vector.X, vector.Y, vector.Z);
    }

    private static RasterMaterial CreateMaterial(ZenviNor.FileFormats.ThreeDS.Elements.ThreeDSMaterial material)
    {
        // The diffuse color is passed for both of the first two color arguments, and the next two
        // are zero vectors.
        return new RasterMaterial(material.Name, ToVector3(material.DiffuseColor), ToVector3(material.DiffuseColor), default(Vector3), default(Vector3), material.ShininessPercent);
    }

    internal override void ApplyPen(ZenviNor.ImageOptions.PenOptions pen)
    {
        PenApplier.batv(pen);
    }

    private void PrepareScene()
    {
        // Only CadRasterizationOptions supply a render mode; with no options, or options of any
        // other type, the mode falls back to Solid.
        if (egag() != null && egag().VectorRasterizationOptions != null && egag().VectorRasterizationOptions is ZenviNor.ImageOptions.CadRasterizationOptions)
        {
            renderMode = egai().RenderMode3D;
        }
        else
        {
            renderMode = ZenviNor.ImageOptions.RenderMode3D.Solid;
        }

        // Solid builds a scene without edges and SolidWithEdges builds one with edges; any other
        // mode, such as Wireframe, falls through to forq().
        ZenviNor.ImageOptions.RenderMode3D mode = renderMode;
        if (mode != ZenviNor.ImageOptions.RenderMode3D.Solid)
        {
            if (mode == ZenviNor.ImageOptions.RenderMode3D.SolidWithEdges)
            {
                ansb = BuildScene(true);
                return;
            }
        }
        else
        {
            ansb = BuildScene(false);
            return;
        }

        ansb = GetImage().forq();
    }

    /// <summary>
    /// Every face adds three new vertices, each with its own normal and color entry, so a mesh with
    /// 2 faces ends up with 6 vertices indexed 0 to 5. Materials are copied in their image order.
    /// </summary>
    internal RasterScene BuildScene(bool withEdges)
    {
        RasterScene scene = new RasterScene();
        SceneLayer layer = new SceneLayer(ResourceStrings.donn(-138335820), (SceneLayer)null);
        scene.dezd().Add(layer);
        for (int m = 0; m < GetImage().Materials.Count; m++)
        {
            scene.dezh().Add(CreateMaterial(GetImage().Materials[m]));
        }

        Vector3[] triangle = new Vector3[3];
        // Opaque black is the color of every vertex unless a face material group overwrites it
        // later.
        ColorF defaultColor = new ColorF(0f, 0f, 0f, 1f);
        int edgeMeshCount = 0;
        foreach (ZenviNor.FileFormats.ThreeDS.Elements.ThreeDSMesh mesh in GetImage().Meshes)
        {
            // Meshes lacking vertices or faces add nothing to the scene or the layer.
            if (!mesh.HasVertices || !mesh.HasFaces)
            {
                continue;
            }

            RasterMesh rasterMesh = new RasterMesh(mesh.Name, -1);
            int meshIndex = scene.dezv(rasterMesh);
            layer.enoi.Add(meshIndex);
            // Restarts at zero for each mesh, so the indices point into this rasterMesh's own
            // vertex list.
            int vertexIndex = 0;
            foreach (ZenviNor.FileFormats.ThreeDS.Elements.ThreeDSFace face in mesh.Faces)
            {
                // Cancellation is checked once per face, so a cancel request stops the build
                // between faces.
                egak().ThrowIfCancellationRequested();
                triangle[0] = ToVector3(mesh.Vertices[face.Poly.A]);
                triangle[1] = ToVector3(mesh.Vertices[face.Poly.B]);
                triangle[2] = ToVector3(mesh.Vertices[face.Poly.C]);
                // The vector comes from two edges that start at corner 0 and goes through brav,
                // and the result is stored once for each of the three corners.
                Vector3 normal = Vector3.brbd(triangle[1] - triangle[0], triangle[2] - triangle[0]);
                normal = normal.brav();
                IndexBuffer indices = new IndexBuffer(triangle.Length);
                foreach (Vector3 vertex in triangle)
                {
                    rasterMesh.baky.Add(vertex);
                    indices.dzxi.Add(vertexIndex);
                    rasterMesh.bala.Add(normal);
                    rasterMesh.balb.Add(defaultColor);
                    vertexIndex++;
                }

                rasterMesh.bakz.apax(indices);
                // The edge mesh for a face copies its three vertices and links them as a closed
                // loop: for three indices the pairs are (0,1), (1,2) and (2,0), with the last one
                // wrapping to 0.
                if (withEdges)
                {
                    // The count runs across all meshes, so each edge mesh name gets a different
                    // number.
                    RasterMesh edgeMesh = new RasterMesh(edgeMeshCount.ToString() + ResourceStrings.donn(-138345705), -1);
                    for (int i = 0; i < indices.dzxi.Count; i++)
                    {
                        edgeMesh.baky.Add(rasterMesh.baky[indices.dzxi[i]]);
                        edgeMesh.balb.Add(defaultColor);
                        IndexBuffer edge = new IndexBuffer(0);
                        edge.dzxi.Add(i);
                        if (i + 1 < indices.dzxi.Count)
                        {
                            edge.dzxi.Add(i + 1);
                        }
                        else
                        {
                            edge.dzxi.Add(0);
                        }

                        edgeMesh.bakz.apax(edge);
                    }

                    int edgeMeshIndex = scene.dezv(edgeMesh);
                    layer.enoi.Add(edgeMeshIndex);
                    edgeMeshCount++;
                }
            }

            // Face k owns color slots 3k to 3k+2, so face 4 recolors slots 12, 13 and 14. This
            // holds because each face appended exactly three entries in face order. Edge meshes
            // stay black.
            if (GetImage().HasMaterials && mesh.HasFaceMaterialGroups)
            {
                foreach (ZenviNor.FileFormats.ThreeDS.Elements.ThreeDSFaceMaterialGroup group in mesh.FaceMaterialGroups)
                {
                    ColorF color = GetImage().fors(group);
                    foreach (ushort faceIndex in group.Faces)
                    {
                        rasterMesh.balb[faceIndex * 3] = color;
                        rasterMesh.balb[faceIndex * 3 + 1] = color;
                        rasterMesh.balb[faceIndex * 3 + 2] = color;
                    }
                }
            }
        }

        return scene;
    }

    /// <summary>
    /// PrepareScene runs on every call, which rebuilds the scene and refreshes renderMode before
    /// the mode is tested.
    /// </summary>
    protected override bool GetBounds(int index, out Point3D2 min, out Point3D2 max)
    {
        PrepareScene();
        if (renderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe)
        {
            // Wireframe bounds take only the X and Y extents from foro(), after
            // __nf5339d7093b286ad2f95c2bd has been called on it.
            BoundsCalculator bounds = GetImage().foro();
            bounds.__nf5339d7093b286ad2f95c2bd();
            float minX = bounds.bpgl();
            float minY = bounds.bpgn();
            float maxX = bounds.bpgm();
            float maxY = bounds.bpgo();
            min = new Point3D2((double)minX, (double)minY);
            max = new Point3D2((double)maxX, (double)maxY);
            return true;
        }

        return base.GetBounds(index, out min, out max);
    }

    public override IEnumerable<RenderItem> EnumerateRenderItems(int index)
    {
        // Any mode other than Wireframe yields just the first primitive at this index.
        if (renderMode != ZenviNor.ImageOptions.RenderMode3D.Wireframe)
        {
            yield return GetPrimitive(index)[0];
            yield break;
        }

        Viewpoint viewpoint = egai().ObserverPoint.fmiq();
        if (viewpoint == null)
        {
            // When fmiq returns null, a default Viewpoint is used in its place.
            viewpoint = new Viewpoint();
        }

        // Black is the fallback, and it is replaced only when the draw type is UseDrawColor.
        RgbColor drawColor = RgbColor.ciyf(0, 0, 0);
        if (egai().DrawType == ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseDrawColor)
        {
            ZenviNor.Color color = egai().DrawColor;
            drawColor = RgbColor.ciyf(color.R, color.G, color.B);
        }

        foreach (ZenviNor.FileFormats.ThreeDS.Elements.ThreeDSMesh mesh in GetImage().Meshes)
        {
            if (!mesh.HasVertices || !mesh.HasFaces)
            {
                continue;
            }

            // Counts faces within the current mesh and is passed to fort for a per-face color
            // lookup.
            ushort faceIndex = 0;
            foreach (ZenviNor.FileFormats.ThreeDS.Elements.ThreeDSFace face in mesh.Faces)
            {
                egak().ThrowIfCancellationRequested();
                PathFill fill;
                ColorF faceColor;
                // Components are multiplied by 255 and truncated, so 0.5 becomes 127. When the
                // draw type is not UseObjectColor, or fort finds no color, the draw color is used.
                if (egai().DrawType == ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseObjectColor && GetImage().fort(mesh, faceIndex, out faceColor))
                {
                    RgbColor objectColor = RgbColor.ciyf((int)(faceColor.ajxg() * 255f), (int)(faceColor.ajxi() * 255f), (int)(faceColor.ajxk() * 255f));
                    fill = new PathFill();
                    fill.__nd363cef4a000f71d1266118d(new SolidBrush(objectColor, 0f));
                }
                else
                {
                    fill = new PathFill();
                    fill.__nd363cef4a000f71d1266118d(new SolidBrush(drawColor, 0f));
                }

                List<Point3D2> points = new List<Point3D2>();
                // Corners are taken in A, B, C order, and each one is transformed by fpgk with w
                // set to 1.
                for (int corner = 0; corner < 3; corner++)
                {
                    ZenviNor.Vector3F vertex;
                    switch (corner)
                    {
                        case 0:
                            vertex = mesh.Vertices[face.Poly.A];
                            break;

                        case 1:
                            vertex = mesh.Vertices[face.Poly.B];
                            break;

                        default:
                            vertex = mesh.Vertices[face.Poly.C];
                            break;
                    }

                    ZenviNor.Primitives.Point3D point = new ZenviNor.Primitives.Point3D(vertex.X, vertex.Y, vertex.Z, 1d);
                    point.fpgk(viewpoint);
                    points.Add(new Point3D2(point.X, point.Y, point.Z));
                }

                faceIndex++;
                // Each face is yielded as soon as it is built, so cancellation is checked as the
                // caller iterates.
                fill.__n51c5d43b17c4346f49f1b574(PolygonPath.akme(points.ToArray(), true));
                yield return fill;
            }
        }
    }

    private ScenePrimitive GetPrimitive(int index)
    {
        return base.__n8fab349dc214eb0259039adb(index);
    }
}
