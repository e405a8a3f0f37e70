/*
 * Renders an OBJ image, picking a 3D mode from the rasterization options: Solid and SolidWithEdges
 * build a MeshData from the OBJ shapes, other modes take the image's exxq data, and Wireframe also
 * draws projected face outlines. TryGetBounds calls UpdateRenderMode, which sets renderMode and
 * eghs; EnumerateWireframeShapes and CreateShapeGroup then branch on renderMode as set there.
 * Shapes whose names are not among the listed Layers are left out by both the mesh path and the
 * wireframe path.
 */
using ZenviNor.ImageOptions;
using System;
using ZenviNor.FileFormats.Obj.Elements;
using ZenviNor.FileFormats.Obj.VertexData;
using ZenviNor.FileFormats.Obj.VertexData.Index;
using System.Collections.Generic;
using ZenviNor.FileFormats.Obj;
using ZenviNor.FileFormats.Obj.Mtl;
using ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D;

internal sealed class ObjImageRenderer : ImageRenderer
{
    /// <summary>
    /// Written only by UpdateRenderMode and read by the wireframe and shape-group methods.
    /// </summary>
    private ZenviNor.ImageOptions.RenderMode3D renderMode;
    public ObjImageRenderer(ZenviNor.FileFormats.Obj.ObjImage objImage, FillStyle fillStyle) : base(default(ZenviNor.Image), objImage, fillStyle)
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool RequiresRasterization()
    {
        return true;
    }

    private ZenviNor.FileFormats.Obj.ObjImage GetObjImage()
    {
        return (ZenviNor.FileFormats.Obj.ObjImage) bccz();
    }

    internal override void ApplyPenOptions(ZenviNor.ImageOptions.PenOptions penOptions)
    {
        EntityConverter2.bcyj(penOptions);
    }

    private void UpdateRenderMode()
    {
        // Without CadRasterizationOptions the mode falls back to Solid, so a plain mesh without
        // edges is built.
        if (bcdh() != null && bcdh().VectorRasterizationOptions != null && bcdh().VectorRasterizationOptions is CadRasterizationOptions)
        {
            renderMode = bcdj().RenderMode3D;
        }
        else
        {
            renderMode = RenderMode3D.Solid;
        }

        switch (renderMode)
        {
            case RenderMode3D.Solid:
                eghs = BuildMesh(false);
                break;
            case RenderMode3D.SolidWithEdges:
                eghs = BuildMesh(true);
                break;
            // Any mode other than the two solid ones, Wireframe included, uses the data exxq gives
            // instead of a built mesh.
            default:
                eghs = GetObjImage().exxq();
                break;
        }
    }

    /// <summary>
    /// Builds one mesh group holding a MeshPart for each visible shape, named by its index in
    /// Shapes, plus, when drawEdges is set, an extra part of edge loops for each face. Every corner
    /// of a face gets its own copy of position, color and normal, so faces share no vertices, and
    /// each FaceIndices holds positions in its part's dtbo list.
    /// </summary>
    internal MeshData BuildMesh(bool drawEdges)
    {
        var m=new MeshData();
        var c1 = new MeshGroup(StringDecoder.diwi(-943681681), null);
        m.ciau().Add(c1);
        for (var i = 0; i < GetObjImage().ObjRoot.Materials.Count; i++)
        {
            m.ciay().Add(ToMaterial(GetObjImage().ObjRoot.Materials[i]));
        }
        // True when the file lists any normals through exsu; each corner then takes its listed
        // normal, otherwise a computed face normal is used.
        var flag = GetObjImage().ObjRoot.exsu().Count > 0;
        for (var i = 0; i < GetObjImage().ObjRoot.Shapes.Count; i++)
        {
            var shape = GetObjImage().ObjRoot.Shapes[i];
            if (!IsLayerVisible(shape.Name))
                continue;
            MeshPart shape1 = new MeshPart(i.ToString(), shape.MaterialId);
            var meshIndex = m.cibm(shape1);
            c1.ecyy.Add(meshIndex);
            for (var j = 0; j < shape.Faces.Count; j++)
            {
                var face = shape.Faces[j];
                var flag1 = false;
                var t1 = new FaceIndices(face.VertexTextureNormals.Count);
                var objVertexList = new List<ObjVertex>();
                var normalStart = shape1.dtbq.Count;
                // An exception thrown while a face is handled is caught below and ignored, and
                // processing moves on to the next face.
                try
                {
                    // A face with any vertex index outside Vertices is dropped whole, and the
                    // continue moves on to the next face.
                    var inRange = true;
                    foreach (ObjVertexTextureNormalIndex vtn in face.VertexTextureNormals)
                    {
                        if (vtn.VertexIndex < 0 || vtn.VertexIndex >= GetObjImage().ObjRoot.Vertices.Count)
                            inRange = false;
                    }
                    if (!inRange)
                        continue;
                    foreach (ObjVertexTextureNormalIndex textureNormal in face.VertexTextureNormals)
                    {
                        // The index recorded is the position this corner's copy takes in dtbo:
                        // with 10 copies already added, a triangle's corners get 10, 11 and 12.
                        t1.bmwh.Add(shape1.dtbo.Count);
                        var v = GetObjImage().ObjRoot.Vertices[textureNormal.VertexIndex];
                        var num3 = ToVector(v);
                        shape1.dtbo.Add(num3);
                        if (flag)
                        {
                            // A normal index of -1 or past the end marks the face as needing a
                            // computed normal, and this corner adds no entry.
                            if (textureNormal.NormalIndex >= GetObjImage().ObjRoot.exsu().Count || textureNormal.NormalIndex == -1)
                            {
                                flag1 = true;
                            }
                            else
                            {
                                shape1.dtbq.Add(ToVector(GetObjImage().ObjRoot.exsu()[textureNormal.NormalIndex]));
                            }
                        }
                        objVertexList.Add(v);
                        switch (v)
                        {
                            case ObjVertexColor _:
                                shape1.dtbr.Add(ToColor((ObjVertexColor) v));
                                break;
                            default:
                                // Corners without color get ObjImage.exxh, so dtbr keeps the same
                                // length as dtbo.
                                shape1.dtbr.Add(ObjImage.exxh);
                                break;
                        }
                    }
                    // Normals read for the valid corners of this face are kept only when no corner
                    // lacks one, so each face adds exactly one normal per corner.
                    if (flag1 & flag)
                    {
                        shape1.dtbq.RemoveRange(normalStart, shape1.dtbq.Count - normalStart);
                        // Reversing the corner order flips the sign of the normal that
                        // ComputeFaceNormal gives compared with the file's winding.
                        objVertexList.Reverse();
                        Vector3 normal = ComputeFaceNormal(objVertexList);
                        for (var k = 0; k < t1.bmwh.Count; k++)
                        {
                            shape1.dtbq.Add(normal);
                        }
                    }

                    if (!flag)
                    {
                        //generate normals for each vertex 
                        objVertexList.Reverse();
                        var faceNormal = ComputeFaceNormal(objVertexList);
                        for (var k = 0; k < t1.bmwh.Count; k++)
                        {
                            shape1.dtbq.Add(faceNormal);
                        }
                    }

                    // The face is added to the part; with drawEdges off, no edge part is built for
                    // it.
                    shape1.dtbp.byts(t1);
                    if (!drawEdges)
                        continue;
                    // The edge part has material id -1 and its own copies of this face's corners,
                    // so its indices start again at 0.
                    var shapeEdges = (new MeshPart(i + StringDecoder.diwi(-943675553), -1));
                    for (var p = 0; p < t1.bmwh.Count; p++)
                    {
                        shapeEdges.dtbo.Add(shape1.dtbo[t1.bmwh[p]]);
                        shapeEdges.dtbr.Add(shape1.dtbr[t1.bmwh[p]]);
                    }

                    // Each corner k is joined to k+1 and the last corner back to 0, so a triangle
                    // yields edges 0-1, 1-2 and 2-0.
                    for (var k = 0; k < t1.bmwh.Count; k++)
                    {
                        FaceIndices t = new FaceIndices(0);
                        t.bmwh.Add(k);
                        if (k + 1 < t1.bmwh.Count)
                        {
                            t.bmwh.Add(k + 1);
                        }
                        else
                        {
                            t.bmwh.Add(0);
                        }

                        shapeEdges.dtbp.byts(t);
                    }

                    var meshEdgesIndex = m.cibm(shapeEdges);
                    c1.ecyy.Add(meshEdgesIndex);
                }
                catch (Exception)
                {
                    // Do not print any exception info
                }
            }
        }
        return m;
    }

    /// <summary>
    /// Only Wireframe takes its bounds from exxo. Other modes defer to the base after eghs has been
    /// rebuilt.
    /// </summary>
    protected override bool TryGetBounds(int index, out PointD min, out PointD max)
    {
        UpdateRenderMode();
        if (renderMode == RenderMode3D.Wireframe)
        {
            rvg bounds = GetObjImage().exxo();
            bounds.__n70bdb962e6f595f0008f9dd0();
            float num = bounds.aeqc();
            float num2 = bounds.aeqe();
            float num3 = bounds.aeqd();
            float num4 = bounds.aeqf();
            min = new PointD(num, num2);
            max = new PointD(num3, num4);
            return true;
        }
        return base.TryGetBounds(index, out min, out max);
    }

    /// <summary>
    /// In Wireframe mode, each vertex is transformed by the observer point's matrix, or by a newly
    /// made matrix when exyn returns null, and then yielded as outlines; other modes yield only the
    /// first entry of the base group.
    /// </summary>
    public override IEnumerable<GeometryResult> EnumerateWireframeShapes(int index)
    {
        if (renderMode == RenderMode3D.Wireframe)
        {
            ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.TransformationMatrix matrix = bcdj().ObserverPoint.exyn();
            if (matrix == null)
            {
                matrix = new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.TransformationMatrix();
            }
            var localMatrix = matrix;

            // Outlines are black unless DrawType is UseDrawColor, in which case the RGB of
            // DrawColor is used.
            var suggestedColor = ColorValue.ches(0, 0, 0);
            if (bcdj().DrawType == ZenviNor.FileFormats.Cad.CadDrawTypeMode.UseDrawColor)
            {
                suggestedColor = ColorValue.ches(bcdj().DrawColor.R, bcdj().DrawColor.G, bcdj().DrawColor.B);
            }

            foreach (var shape in GetObjImage().ObjRoot.Shapes)
            {
                if (!IsLayerVisible(shape.Name))
                    continue;
                var renderingFinished = false;
                // Cancellation is checked once per shape and again at every corner, so a large
                // model can stop partway through a shape.
                bcdl().ThrowIfCancellationRequested();
                var poly = new HatchFill();
                poly.__n6e22efb9a50a07d6295eda87(new PenStyle(suggestedColor, 0));
                var vertices = new List<PointD>();
                foreach (var face in shape.Faces)
                {
                    // While renderingFinished is false, each face starts a new HatchFill and
                    // vertex list and is yielded on its own once its corners are added.
                    if (!renderingFinished)
                    {
                        poly = new HatchFill();
                        poly.__n6e22efb9a50a07d6295eda87(new PenStyle(suggestedColor, 0));
                        vertices = new List<PointD>();
                    }
                    foreach (var vn in face.VertexTextureNormals)
                    {
                        bcdl().ThrowIfCancellationRequested();
                        // Indices are taken modulo the vertex count, so with 8 vertices index 9
                        // reads vertex 1.
                        var vertexIndex = vn.VertexIndex % GetObjImage().ObjRoot.Vertices.Count;
                        var vertex = GetObjImage().ObjRoot.Vertices[vertexIndex];
                        var toPoint = new ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D.Point3D(vertex.X, vertex.Y, vertex.Z, 1);
                        toPoint.Transform(localMatrix);
                        var add = true;
                        var newVertex = new PointD(toPoint.X, toPoint.Y, toPoint.Z);

                        if (renderingFinished)
                        {
                            foreach (var point in vertices)
                            {
                                if (point.Equals(newVertex))
                                {
                                    add = false;
                                    break;
                                }
                            }
                        }

                        if (add)
                        {
                            vertices.Add(newVertex);
                        }
                    }

                    if (renderingFinished) continue;
                    poly.__nec252819bd07980090cbd87f(GeometryHelper.csik(vertices.ToArray(), true));
                    yield return poly;
                }

                if (!renderingFinished) continue;
                poly.__nec252819bd07980090cbd87f(GeometryHelper.csik(vertices.ToArray(), false));
                yield return poly;
            }
        }
        else
        {
            yield return base.CreateShapeGroup(index)[0];
            yield break;
        }
    }

    /// <summary>
    /// The Wireframe branch depends on renderMode having already been set by TryGetBounds.
    /// </summary>
    protected override EntityGroup CreateShapeGroup(int index)
    {
        if (renderMode == RenderMode3D.Wireframe)
        {
            var group = new EntityGroup();
            foreach (var e in EnumerateWireframeShapes(index))
            {
                group.__nec252819bd07980090cbd87f(e);
            }
            return group;
        }
        return base.CreateShapeGroup(index);
    }

    /// <summary>
    /// Sums products of coordinate sums and differences over each edge from one vertex to the next,
    /// with the last vertex joined to the first, then divides by the vector's length. For the
    /// square (0,0,0),(1,0,0),(1,1,0),(0,1,0), only the third sum is nonzero: the edge
    /// (1,1)-&gt;(0,1) adds (1+1)*(0-1) = -2, so d is 2 and the normal is (0,0,-1).
    /// </summary>
    private static Vector3 ComputeFaceNormal(List<ObjVertex> vertices)
    {
        var sum = new PointD();
        for (var index = 0; index < vertices.Count; ++index)
        {
            ObjVertex objVertex;
            if (index == vertices.Count - 1)
                objVertex = vertices[0];
            else
                objVertex = vertices[index + 1];
            sum.cnzr(sum.cnzq() + (vertices[index].Z + objVertex.Z) * (objVertex.Y - vertices[index].Y));
            sum.cnzt(sum.cnzs() + (vertices[index].X + objVertex.X) * (objVertex.Z - vertices[index].Z));
            sum.cnzv(sum.cnzu() + (vertices[index].Y + objVertex.Y) * (objVertex.X - vertices[index].X));
        }

        var d = Math.Sqrt(sum.cnzq() * sum.cnzq() + sum.cnzs() * sum.cnzs() + sum.cnzu() * sum.cnzu());
        var normal = new Vector3((float)(sum.cnzq() / d), (float)(sum.cnzs() / d), (float)(sum.cnzu() / d));
        return normal;
    }

    private static Vector3 ToVector(ObjVertex vertex)
    {
        return new Vector3(vertex.X, vertex.Y, vertex.Z);
    }

    private static Color2 ToColor(ObjVertexColor vertex)
    {
        return new Color2(vertex.R, vertex.G, vertex.B, 255f);
    }

    private static Vector3 ToVector(FloatVector vector)
    {
        return new Vector3(vector.dyme(), vector.dymg(), vector.dymi());
    }

    private static Vector3 ToVector(Obj3Values values)
    {
        return new Vector3((float) values.Val1, (float) values.Val2, (float) values.Val3);
    }

    /// <summary>
    /// When fejk is zero, Diffuse fills both of the first two vectors and the last two are zero.
    /// Otherwise fejd, Diffuse, feje and fejg are used. In both cases fejh is passed as a float.
    /// </summary>
    private static MaterialDefinition ToMaterial(ObjMaterial material)
    {
        if (material.fejk == 0)
            return new MaterialDefinition(material.Name, ToVector(material.Diffuse), ToVector(material.Diffuse), default(Vector3), default(Vector3), (float) material.fejh);
        else
            return new MaterialDefinition(material.Name, ToVector(material.fejd), ToVector(material.Diffuse), ToVector(material.feje), ToVector(material.fejg), (float) material.fejh);
    }

    /// <summary>
    /// With no options, no Layers or an empty list, every shape is shown. Otherwise names match
    /// ignoring case, so a layer "WHEELS" shows a shape named "wheels".
    /// </summary>
    private bool IsLayerVisible(string layerName)
    {
        if (bcdj() == null || bcdj().Layers == null || bcdj().Layers.Length == 0)
        {
            return true;
        }

        foreach (var layer in bcdj().Layers)
        {
            if (layer.Equals(layerName, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Every layer name is accepted here. Shapes are filtered by IsLayerVisible instead.
    /// </summary>
    internal override bool AcceptsLayer(string layerName)
    {
        return true;
    }
}
