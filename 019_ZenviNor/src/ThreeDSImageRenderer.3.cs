/*
 * Renders a 3DS image either as colored triangle meshes or as projected per-face hatches.
 * UpdateRenderMode picks the 3D render mode from the CAD rasterization options, defaulting to
 * Solid. It then fills eghs with a mesh from BuildMeshGroup or with the image's own ezws result.
 * TryGetWireframeBounds refreshes that mode before computing bounds. EnumerateWireframeItems only
 * reads the mode as last stored, so the bounds call is what makes it match the current options.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor;
using ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.ThreeDS;
using ZenviNor.FileFormats.ThreeDS.Elements;
using ZenviNor.ImageOptions;

internal sealed class ThreeDSImageRenderer : ImageRenderer
{
    /// <summary>
    /// Set only by UpdateRenderMode. Until that runs it holds the enum's default value.
    /// </summary>
    private RenderMode3D renderMode;
    public ThreeDSImageRenderer(ThreeDSImage image, FillStyle fillStyle)
        : base(null, image, fillStyle)
    {
    }

    [SpecialName]
    public override bool IsCachingEnabled()
    {
        return true;
    }

    private ThreeDSImage GetThreeDSImage()
    {
        return (ThreeDSImage)bccz();
    }


    internal override void ApplyPenOptions(PenOptions penOptions)
    {
        EntityConverter2.bcyj(penOptions);
    }

    private void UpdateRenderMode()
    {
        // When the options are missing or of another type, the mode falls back to Solid.
        if (base.bcdh() != null && base.bcdh().VectorRasterizationOptions != null && (base.bcdh().VectorRasterizationOptions is CadRasterizationOptions))
            renderMode = base.bcdj().RenderMode3D;
        else
            renderMode = RenderMode3D.Solid;

        switch (renderMode)
        {
            case RenderMode3D.Solid:
                eghs = BuildMeshGroup(false);
                break;
            case RenderMode3D.SolidWithEdges:
                eghs = BuildMeshGroup(true);
                break;
            // Modes other than the two solid ones take the image's ezws result instead of a built
            // mesh.
            default:
                eghs = GetThreeDSImage().ezws();
                break;
        }
    }

    /// <summary>
    /// Builds one MeshData whose single "Default" group lists, in order, the index cibm returns for
    /// each part. Only meshes with both vertices and faces contribute. Each face adds three normal
    /// and three color entries, one per corner, so face f owns entries f*3 to f*3+2. Passing true
    /// adds a three-edge wire part for every face, alongside the solid part.
    /// </summary>
    internal MeshData BuildMeshGroup(bool onlyWires)
    {
        MeshPart lay;
        FaceIndices temp;
        int i, k, l;
        
        MeshData v = new MeshData();
        MeshGroup l1 = new MeshGroup("Default", (MeshGroup)null);
        v.ciau().Add(l1);
        MeshPart l1w;
        FaceIndices t;
        int layerWireIndex;

        int loopindex = 0;
        foreach (var mesh in GetThreeDSImage().Meshes)
        {
            if (mesh.HasVertices && mesh.HasFaces)
            {
                lay = new MeshPart(mesh.Name, -1);
                int indexInView = v.cibm(lay);
                l1.ecyy.Add(indexInView);
                // Capacities are pre-sized: one position per vertex, and three normals and three
                // colors per face.
                lay.dtbo.Capacity = mesh.Vertices.Count;
                lay.dtbq.Capacity = mesh.Faces.Count * 3;
                lay.dtbr.Capacity = mesh.Faces.Count * 3;
                lay.dtbp.bytr(mesh.Faces.Count);
                
                foreach (var vc in mesh.Vertices)
                    lay.dtbo.Add(new Vector3(vc.X, vc.Y, vc.Z));
                foreach (var fc in mesh.Faces)
                {
                    // The face normal is the unnormalized cross product (B-A)x(C-A). For
                    // A=(0,0,0), B=(1,0,0), C=(0,1,0) it gives (0,0,1); its length grows with the
                    // triangle's area.
                    Vector3F nn = Vector3F.CrossProduct(mesh.Vertices[(int)fc.Poly.B] - mesh.Vertices[(int)fc.Poly.A], mesh.Vertices[(int)fc.Poly.C] - mesh.Vertices[(int)fc.Poly.A]);
                    Vector3 v1 = new Vector3(nn.X, nn.Y, nn.Z);
                    lay.dtbq.Add(v1);
                    lay.dtbq.Add(v1);
                    lay.dtbq.Add(v1);
                    // Every corner starts mid-gray and opaque; the material groups below may
                    // overwrite these colors.
                    lay.dtbr.Add(new Color2(0.5f, 0.5f, 0.5f, 1f));
                    lay.dtbr.Add(new Color2(0.5f, 0.5f, 0.5f, 1f));
                    lay.dtbr.Add(new Color2(0.5f, 0.5f, 0.5f, 1f));

                    temp = new FaceIndices(3);
                    temp.bmwh.Add((int)fc.Poly.A);
                    temp.bmwh.Add((int)fc.Poly.B);
                    temp.bmwh.Add((int)fc.Poly.C);
                    lay.dtbp.byts(temp);
                    
                    if (onlyWires)
                    {
                        // The name comes from the mesh counter, so all wire parts of one mesh
                        // share a name.
                        l1w = new MeshPart(loopindex.ToString() + "__wire", -1);
                        for (k = 0; k < temp.bmwh.Count; k++)
                        {
                            l1w.dtbo.Add(lay.dtbo[temp.bmwh[k]]);
                            // The last three colors added belong to the current face. Material
                            // colors are applied later, so they never reach wire parts, which stay
                            // gray.
                            l1w.dtbr.Add(lay.dtbr[lay.dtbr.Count - temp.bmwh.Count + k]);
                        }
                        // Edges link the local corners 0-1, 1-2 and 2-0, closing the triangle.
                        for (i = 0; i < temp.bmwh.Count; i++)
                        {
                            t = new FaceIndices(0);
                            t.bmwh.Add(i);
                            if (i + 1 < temp.bmwh.Count)
                                t.bmwh.Add(i + 1);
                            else
                                t.bmwh.Add(0);
                            l1w.dtbp.byts(t);
                        }
                        layerWireIndex = v.cibm(l1w);
                        l1.ecyy.Add(layerWireIndex);
                    }

                }

                if (GetThreeDSImage().HasMaterials && mesh.HasFaceMaterialGroups)
                {
                    foreach (var fmg in mesh.FaceMaterialGroups)
                    {
                        l = -1;
                        // The first material whose name matches the group wins. Groups with no
                        // match keep their gray.
                        for (int jj = 0; jj < GetThreeDSImage().Materials.Count && l == -1; jj++)
                        {
                            if (GetThreeDSImage().Materials[jj].Name == fmg.Name)
                            {
                                l = jj;
                                break;
                            }
                        }
                        if (l != -1 && fmg.HasFaces)
                        {
                            var cl4 = GetThreeDSImage().Materials[l].DiffuseColor;
                            // The transparency percent becomes alpha: 25 gives (100-25)/100 =
                            // 0.75, and 0 gives a fully opaque 1.
                            float aa = (100 - GetThreeDSImage().Materials[l].TransparencyPercent) / 100.0f;

                            foreach (var f in fmg.Faces)
                            {
                                // Group entries are face indices. All three corner colors of face
                                // f receive the material color.
                                lay.dtbr[f * 3] = new Color2(cl4.R, cl4.G, cl4.B, aa);
                                lay.dtbr[f * 3 + 1] = lay.dtbr[f * 3];
                                lay.dtbr[f * 3 + 2] = lay.dtbr[f * 3];
                            }
                        }
                    }

                }
                // Counts only meshes that were built, so skipped meshes don't advance the wire
                // names.
                loopindex++;
            }
        }

        return v;
    }

    protected override bool TryGetWireframeBounds(int layIndex, out PointD min, out PointD max)
    {
        // Refreshes renderMode, which EnumerateWireframeItems reads later.
        UpdateRenderMode();
        if (renderMode == RenderMode3D.Wireframe)
        {

            WireframeBounds t10 = GetThreeDSImage().ezwq();
            // Bounds are read from t10 after this call. Only X and Y are used, because the result
            // is 2D.
            t10.__n70bdb962e6f595f0008f9dd0();
            float minx = t10.aeqc();
            float miny = t10.aeqe();
            float maxx = t10.aeqd();
            float maxy = t10.aeqf();

            min = new PointD(minx, miny);
            max = new PointD(maxx, maxy);
            return true;
        }

        return base.TryGetWireframeBounds(layIndex, out min, out max);
    }

    /// <summary>
    /// Uses Newell's method: it sums the edge cross terms over the closed polygon, wrapping the
    /// last vertex back to the first. The sum is then divided by its length to give a unit normal.
    /// </summary>
    private static Vector3 ComputeNormal(List<Vector3> lorrivans)
    {
        var normal = new PointD();

        for (int j = 0; j < lorrivans.Count; j++)
        {
            Vector3 vector1 = lorrivans[j];
            var vector2 = lorrivans[(j == lorrivans.Count - 1) ? 0 : (j + 1)];

            normal.cnzr(normal.cnzq() + (vector1.egsc + vector2.egsc) * (vector2.egsb - vector1.egsb));
            normal.cnzt(normal.cnzs() + (vector1.egsa + vector2.egsa) * (vector2.egsc - vector1.egsc));
            normal.cnzv(normal.cnzu() + (vector1.egsb + vector2.egsb) * (vector2.egsa - vector1.egsa));
        }

        double naq = Math.Sqrt(normal.cnzq() * normal.cnzq() + normal.cnzs() * normal.cnzs() + normal.cnzu() * normal.cnzu());
        return new Vector3((float)(normal.cnzq() / naq), (float)(normal.cnzs() / naq), (float)(normal.cnzu() / naq));
    }

    public override IEnumerable<GeometryResult> EnumerateWireframeItems(int layIndex)
    {
        // Outside wireframe mode, only the first item of the base result is yielded.
        if (renderMode != RenderMode3D.Wireframe)
        {
            yield return base.__n70eff392425dab94b114cae3(layIndex)[0];
            yield break;
        }

        // Falls back to a default-constructed matrix when the observer point gives none.
        TransformationMatrix ts = bcdj().ObserverPoint.exyn();
        if (ts == null)
            ts = new TransformationMatrix();

        // The pen is black unless the draw type asks for the configured draw color.
        ColorValue penColor = ColorValue.ches(0, 0, 0);
        if (bcdj().DrawType == CadDrawTypeMode.UseDrawColor)
        {
            Color drawColor = bcdj().DrawColor;
            penColor = ColorValue.ches(drawColor.R, drawColor.G, drawColor.B);
        }

        foreach (ThreeDSMesh mesh in GetThreeDSImage().Meshes)
        {
            if (!mesh.HasVertices || !mesh.HasFaces)
                continue;

            foreach (ThreeDSFace face in mesh.Faces)
            {
                // Checked once per face, so cancellation can stop a large mesh midway.
                bcdl().ThrowIfCancellationRequested();

                HatchFill hatch = new HatchFill();
                hatch.__n6e22efb9a50a07d6295eda87(new PenStyle(penColor, 0f));
                List<PointD> points = new List<PointD>();

                Vector3F[] corners = { mesh.Vertices[(int)face.Poly.A], mesh.Vertices[(int)face.Poly.B], mesh.Vertices[(int)face.Poly.C] };
                foreach (Vector3F corner in corners)
                {
                    // Corners use homogeneous w = 1, so the matrix's translation part applies.
                    Point3D point = new Point3D(corner.X, corner.Y, corner.Z, 1d);
                    point.Transform(ts);
                    points.Add(new PointD(point.X, point.Y, point.Z));
                }

                hatch.__nec252819bd07980090cbd87f(GeometryHelper.csik(points.ToArray(), true));
                // Yields one zero-width hatch per triangle. The iterator is lazy, so the mode and
                // options are read when enumeration starts.
                yield return hatch;
            }
        }
    }
}
