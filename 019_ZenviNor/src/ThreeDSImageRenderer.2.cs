/// <summary>
/// Turns a 3DS image into render input according to the 3D render mode. TryGetBounds must run
/// first: it calls UpdateRenderMode, which sets the shared renderMode field and fills eiob. For
/// Solid and SolidWithEdges, eiob is a mesh scene from BuildMeshes; for any other mode it comes
/// from fnxd(). In Wireframe mode the bounds come from fnxb(), and EnumeratePrimitives projects
/// each triangle through the observer into a coloured closed polygon. In every other mode, bounds
/// and primitives come from the base class, and only the first base primitive is yielded.
/// </summary>
internal sealed class ThreeDSImageRenderer : yvk
{

    /// <summary>
    /// Set only in UpdateRenderMode, so EnumeratePrimitives reads whatever value the last
    /// TryGetBounds call left here.
    /// </summary>
    private ZenviNor.ImageOptions.RenderMode3D renderMode;

    public override bool __n6795614b07c2e5730743efce()
    {
        return true;
    }

    private ZenviNor.FileFormats.ThreeDS.ThreeDSImage GetImage()
    {
        // The cast throws InvalidCastException if embc() yields a different image type.
        var image = (ZenviNor.FileFormats.ThreeDS.ThreeDSImage)this.embc();
        return image;
    }

    internal override void __n323edd2303a2de38beecef0c(ZenviNor.ImageOptions.PenOptions p1)
    {
        uhr.dqzw(p1);
    }

    private void UpdateRenderMode()
    {
        // The render mode comes from embm() only when the rasterization options are
        // CadRasterizationOptions. Missing or other options fall back to Solid.
        if (this.embk() != null
            && this.embk().VectorRasterizationOptions != null
            && this.embk().VectorRasterizationOptions is ZenviNor.ImageOptions.CadRasterizationOptions)
        {
            this.renderMode = this.embm().RenderMode3D;
        }
        else
        {
            this.renderMode = ZenviNor.ImageOptions.RenderMode3D.Solid;
        }

        // true is passed only for SolidWithEdges, which adds an outline mesh per face. Every other
        // mode, Wireframe included, takes fnxd() instead of building meshes.
        switch (this.renderMode)
        {
            case ZenviNor.ImageOptions.RenderMode3D.Solid:
                this.eiob = BuildMeshes(false);
                break;

            case ZenviNor.ImageOptions.RenderMode3D.SolidWithEdges:
                this.eiob = BuildMeshes(true);
                break;

            default:
                this.eiob = this.GetImage().fnxd();
                break;
        }
    }

    internal kqs BuildMeshes(bool b_fill)
    {
        jqx lph = null;
        ZenviNor.FileFormats.ThreeDS.Elements.ThreeDSMesh sumesh = null;
        ZenviNor.Vector3F prev_vertex, vertex;
        int i_element;
        int meshIndex = 0;

        kqs si = new kqs();
        // Root object whose ajzq list gathers the id of every mesh and outline added to si, in the
        // order they are added.
        ato sbuildingObject = new ato(LabelLookup.aswu(-1920145652), (ato)null);
        si.capq().Add(sbuildingObject);

        {
            var meshes = this.GetImage().Meshes;
            for (var meshNumber = 0; meshNumber < meshes.Count; meshNumber++)
            {
                sumesh = meshes[meshNumber];
                // Skipped meshes add nothing to si and do not advance meshIndex.
                if (!sumesh.HasVertices || !sumesh.HasFaces)
                {
                    continue;
                }

                var meshName = sumesh.Name;
                lph = new jqx(meshName, -1);
                int faceId = si.caqi(lph);
                sbuildingObject.ajzq.Add(faceId);
                // add the object geometry
                lph.bwlt.Capacity = sumesh.Vertices.Count;
                // Normals and colours hold three entries per face, one for each corner, so face f
                // owns slots 3f to 3f+2.
                lph.bwlv.Capacity = sumesh.Faces.Count * 3;
                lph.bwlw.Capacity = sumesh.Faces.Count * 3;
                lph.bwlu.erkz(sumesh.Faces.Count);
                foreach (var vertex2 in sumesh.Vertices)
                {
                    vertex = vertex2;
                    lph.bwlt.Add(new yog(vertex.X, vertex.Y, vertex.Z));
                }
                foreach (var face in sumesh.Faces)
                {
                    var vertices = sumesh.Vertices;
                    var polyValue = face.Poly;
                    // The face normal is (B−A)×(C−A) and is not normalized. For example,
                    // A=(0,0,0), B=(1,0,0), C=(0,1,0) gives (0,0,1); swapping B and C flips its
                    // sign.
                    prev_vertex = vertices[(int)polyValue.B] - vertices[(int)polyValue.A];
                    var vertices2 = sumesh.Vertices;
                    var crossProductValue = vertices2[(int)polyValue.C] - vertices2[(int)polyValue.A];
                    ZenviNor.Vector3F normil = ZenviNor.Vector3F.CrossProduct(prev_vertex, crossProductValue);
                    var faceNormal = new yog(normil.X, normil.Y, normil.Z);
                    lph.bwlv.Add(faceNormal);
                    lph.bwlv.Add(faceNormal);
                    lph.bwlv.Add(faceNormal);
                    // Opaque mid-grey default for each corner, which may be overwritten by
                    // material colours after all faces are built.
                    lph.bwlw.Add(new uy(0.5f, 0.5f, 0.5f, 1.0f));
                    lph.bwlw.Add(new uy(0.5f, 0.5f, 0.5f, 1.0f));
                    lph.bwlw.Add(new uy(0.5f, 0.5f, 0.5f, 1.0f));
                    var array = new aaok(3);
                    array.eqek.Add((int)polyValue.A);
                    array.eqek.Add((int)polyValue.B);
                    array.eqek.Add((int)polyValue.C);
                    lph.bwlu.erla(array);
                    // rendering edges of solid with edges
                    if (b_fill)
                    {
                        // The name depends only on meshIndex, so every outline of one mesh shares
                        // the same name.
                        var outlinedMesh = new jqx(string.Concat(meshIndex.ToString(), LabelLookup.aswu(-1920152402)), -1);
                        // The three corner positions are copied, so the outline's own indices run
                        // 0 to 2 instead of pointing into the mesh's vertex list.
                        for (i_element = 0; i_element < array.eqek.Count; i_element++)
                        {
                            // copy only the points that has to be drawn
                            outlinedMesh.bwlt.Add(lph.bwlt[array.eqek[i_element]]);
                            // The outline colour is read from this face's own three slots in the
                            // colour list, which holds three entries per face.
                            outlinedMesh.bwlw.Add(lph.bwlw[lph.bwlw.Count - 3 + i_element]);
                        }
                        // fill the line indexes
                        for (i_element = 0; i_element < array.eqek.Count; i_element++)
                        {
                            var lineIndexes = new aaok(0);
                            lineIndexes.eqek.Add(i_element);
                            // The last corner wraps to 0, giving the segments (0,1), (1,2) and
                            // (2,0), which close the triangle.
                            if (i_element + 1 < array.eqek.Count)
                            {
                                lineIndexes.eqek.Add(i_element + 1);
                            }
                            else
                            {
                                lineIndexes.eqek.Add(0);
                            }
                            outlinedMesh.bwlu.erla(lineIndexes);
                        }
                        var outlineId = si.caqi(outlinedMesh);
                        sbuildingObject.ajzq.Add(outlineId);
                    }
                }
                // This runs after the outlines have copied the grey defaults. Replacing list slots
                // here therefore recolours only the solid faces and leaves the outlines grey.
                if (this.GetImage().HasMaterials && sumesh.HasFaceMaterialGroups)
                {
                    foreach (var ki in sumesh.FaceMaterialGroups)
                    {
                        var texture = this.GetImage().fnxf(ki);
                        foreach (var ai in ki.Faces)
                        {
                            // Face ai maps to colour slots 3ai, 3ai+1 and 3ai+2. For example, face
                            // 2 fills slots 6, 7 and 8.
                            lph.bwlw[ai * 3] = texture;
                            lph.bwlw[ai * 3 + 1] = texture;
                            lph.bwlw[ai * 3 + 2] = texture;
                        }
                    }
                }
                meshIndex++;
            }
        }
        return si;
    }

    protected override bool TryGetBounds(int p, out zwj p_p1, out zwj p_p2)
    {
        float bbox00;
        float bbox11;
        // Refreshes renderMode and eiob before the bounds are chosen; EnumeratePrimitives depends
        // on this having run.
        this.UpdateRenderMode();

        if (this.renderMode == ZenviNor.ImageOptions.RenderMode3D.Wireframe)
        {
            // p_p1 is built from azaz() and azbb(), and p_p2 from azba() and azbc(), after the
            // call on the bounds object.
            stf bounds = this.GetImage().fnxb();
            bounds.__n691975f645a3e6e3c06b47e9();
            bbox00 = bounds.azaz();
            bbox11 = bounds.azbb();
            var bbox01 = bounds.azba();
            var bbox10 = bounds.azbc();
            p_p1 = new zwj(bbox00, bbox11);
            p_p2 = new zwj(bbox01, bbox10);
            return true;
        }
        else
        {
            return base.TryGetBounds(p, out p_p1, out p_p2);
        }
    }

    public override System.Collections.Generic.IEnumerable<nyj> EnumeratePrimitives(int p_nDegreeOfTesselation)
    {
        if (this.renderMode != ZenviNor.ImageOptions.RenderMode3D.Wireframe)
        {
            // Only element [0] of the base result is yielded, and the wireframe path below is
            // skipped.
            yield return base.__n9f25feba6f9cf01a3674836e(p_nDegreeOfTesselation)[0];
            yield break;
        }

        // Falls back to a new coi when floj() returns null.
        coi observer = this.embm().ObserverPoint.floj();
        if (observer == null)
        {
            observer = new coi();
        }

        // Black is used unless DrawType is UseDrawColor, in which case the draw colour's RGB is
        // used.
        fib setColor = fib.bfep(0, 0, 0);
        if (this.embm().DrawType == ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseDrawColor)
        {
            ZenviNor.Color drawColor = this.embm().DrawColor;
            setColor = fib.bfep(drawColor.R, drawColor.G, drawColor.B);
        }

        foreach (var sumesh in this.GetImage().Meshes)
        {
            if (!sumesh.HasVertices || !sumesh.HasFaces)
            {
                continue;
            }

            // Counts faces within the current mesh only; it restarts at 0 for each mesh and is
            // passed to fnxg as the face's index.
            ushort faceIndex = 0;
            foreach (var face in sumesh.Faces)
            {
                // Cancellation is checked once per face, before any work on that face.
                this.embo().ThrowIfCancellationRequested();
                ufq primitive = new ufq();
                // A per-face colour is used only with UseObjectColor when fnxg finds one. Its
                // channels are scaled by 255 and truncated, so 0.5 becomes 127.
                if (this.embm().DrawType == ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseObjectColor
                    && this.GetImage().fnxg(sumesh, faceIndex, out uy lpointColor))
                {
                    var faceColor = fib.bfep((int)(lpointColor.agii() * 255f), (int)(lpointColor.agik() * 255f), (int)(lpointColor.agim() * 255f));
                    primitive.__ne7d40fdc7cf26ede498e221d(new xpf(faceColor, 0f));
                }
                else
                {
                    // initial material
                    primitive.__ne7d40fdc7cf26ede498e221d(new xpf(setColor, 0f));
                }

                var points = new System.Collections.Generic.List<zwj>();
                // Corners are taken in the face's order A, B, C, and this order fixes the
                // polygon's winding.
                for (int i_point = 0; i_point < 3; i_point++)
                {
                    ZenviNor.Vector3F current;
                    if (i_point == 0)
                    {
                        current = sumesh.Vertices[(int)face.Poly.A];
                    }
                    else if (i_point == 1)
                    {
                        current = sumesh.Vertices[(int)face.Poly.B];
                    }
                    else
                    {
                        current = sumesh.Vertices[(int)face.Poly.C];
                    }
                    var projected = new ZenviNor.Primitives.Point3D((double)current.X, (double)current.Y, (double)current.Z, 1);
                    // Each corner is transformed by folw with the observer before being stored,
                    // keeping X, Y and Z.
                    projected.folw(observer);
                    points.Add(new zwj(projected.X, projected.Y, projected.Z));
                }
                faceIndex++;

                // The three projected points become one polygon, with true passed to close it back
                // to the first point.
                primitive.__n36ceff110bb20c47b3c03cc6(osr.ctnc(points.ToArray(), true));
                yield return primitive;
            }
        }
    }
}
