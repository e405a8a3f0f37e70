/*
 * Turns the shapes of a loaded OBJ model into polygon entities for CAD-style rasterization.
 * EnumerateEntities projects each vertex of each visible shape through the observer's
 * model-view-projection matrix. It emits either one entity per face or, for shapes with many
 * faces, one entity holding all of the shape's distinct points. CreatePageContent collects those
 * entities into page content. Layer filtering, material colour and the face-count threshold all
 * come from the rasterization options, and TryGetImageGeometry reports the model's 2D bounds.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Obj;
using ZenviNor.FileFormats.Obj.Elements;
using ZenviNor.FileFormats.Obj.Mtl;
using ZenviNor.FileFormats.Obj.VertexData;
using ZenviNor.FileFormats.Obj.VertexData.Index;
using ZenviNor.ImageOptions;

using CadGarmenixEntitiesExporter = ZenviNor.Exporters.CadGarmenixEntitiesExporter.CadGarmenix3D;


internal sealed class ObjImageRasterizer : CadRasterizerBase
{
    private ObjImage Obj => (ObjImage)this.Image;

    public ObjImageRasterizer(Image image, FillMode state) : base(image, state)
    {
    }

    public override bool UsesEntityEnumeration => true;

    public override IEnumerable<ExportResult> EnumerateEntities(int angle)
    {
        CadGarmenixEntitiesExporter.TransformationMatrix modelViewProjection = this.RasterizationOptions.ObserverPoint.CalculateModelViewProjection();
        // When no projection can be calculated, a default-constructed matrix is used instead, so
        // every vertex can still be transformed.
        if (modelViewProjection == null)
        {
            modelViewProjection = new CadGarmenixEntitiesExporter.TransformationMatrix();
        }

        foreach (ObjShape objShape in this.Obj.ObjRoot.Shapes)
        {
            if (!this.IsVisibleLayer(objShape.Name))
            {
                continue;
            }

            // Null when no colour override applies.
            ColorOverride materialColor = this.GetMaterialColor(objShape.MaterialId);

            // Decides how faces are grouped: true when the shape has more faces than the quality
            // threshold in IsDetailedView.
            bool detailedView = this.IsDetailedView(objShape);

            BatchBuilder shapeState = new BatchBuilder();
            shapeState.ChangePen(new WeightedColor(ExportContext.Empty, 0f));
            shapeState.ChangeColor(materialColor);

            List<PagePoint> points = new List<PagePoint>();

            foreach (ObjFace objFace in objShape.Faces)
            {
                // In per-face mode each face gets a fresh builder and point list, so each yielded
                // entity holds exactly that face's points.
                if (!detailedView)
                {
                    shapeState = new BatchBuilder();
                    shapeState.ChangePen(new WeightedColor(ExportContext.Empty, 0f));
                    shapeState.ChangeColor(materialColor);
                    points = new List<PagePoint>();
                }

                foreach (ObjVertexTextureNormalIndex f in objFace.VertexTextureNormals)
                {
                    this.CancellationToken.ThrowIfCancellationRequested();

                    // The modulo wraps the index into the vertex list; for example, with 10
                    // vertices an index of 12 reads vertex 2.
                    int index = f.VertexIndex % this.Obj.ObjRoot.Vertices.Count;
                    ObjVertex v = this.Obj.ObjRoot.Vertices[index];
                    var vertex = new CadGarmenixEntitiesExporter.Point3D(v.X, v.Y, v.Z, 1d);

                    vertex.Transform(modelViewProjection);

                    bool add = true;
                    var p = new PagePoint(vertex.X, vertex.Y, vertex.Z);
                    // Only in the many-face mode do points build up across all faces of the shape,
                    // so repeats are dropped by a linear scan over the points gathered so far.
                    if (detailedView)
                    {
                        foreach (PagePoint ppoint in points)
                        {
                            if (ppoint.Equals((object)p))
                            {
                                add = false;
                                break;
                            }
                        }
                    }

                    if (add)
                    {
                        points.Add(p);
                    }
                }

                if (!detailedView)
                {
                    // Per-face entity, built with the flag true.
                    shapeState.Add(HatchLine.Create(points.ToArray(), true));
                    yield return shapeState;
                }
            }

            if (detailedView)
            {
                // Many-face mode yields one entity per shape with all distinct points, built with
                // the flag false.
                shapeState.Add(HatchLine.Create(points.ToArray(), false));
                yield return shapeState;
            }
        }
    }

    protected override PageContent CreatePageContent(int angle)
    {
        PageContent content = new PageContent();
        foreach (ExportResult entity in this.EnumerateEntities(angle))
        {
            content.Add(entity);
        }

        return content;
    }

    private bool IsDetailedView(ObjShape objShape)
    {
        // The threshold is 50 faces for Low, 500 for Medium and 1,000,000 otherwise. For example,
        // a 600-face shape at Medium counts as detailed.
        int objectPrecision = 1000000;

        if (this.RasterizationOptions.Quality.ObjectsPrecision == RasterizationQualityValue.Low)
        {
            objectPrecision = 50;
        }
        if (this.RasterizationOptions.Quality.ObjectsPrecision == RasterizationQualityValue.Medium)
        {
            objectPrecision = 500;
        }

        return objShape.Faces.Count > objectPrecision;
    }

    private ColorOverride GetMaterialColor(int index)
    {
        // A negative material index means the shape has no material.
        ObjMaterial material = index >= 0 ? this.Obj.ObjRoot.Materials[index] : null;

        if (this.RasterizationOptions.DrawType == CadDrawTypeMode.UseObjectColor && material != null)
        {
            // Diffuse components are scaled by 255 and truncated, so 0.5 becomes 127.
            ExportContext materialColor = new ExportContext((int)(material.Diffuse.Val1 * 255), (int)(material.Diffuse.Val2 * 255), (int)(material.Diffuse.Val3 * 255));

            // A colour equal to the active base colour gets no override and falls through to null.
            if (materialColor.ToArgb() != this.ActiveState.BaseColor.ToArgb())
            {
                return new SolidColorOverride(materialColor);
            }
        }

        return null;
    }

    private bool IsVisibleLayer(string layerName)
    {
        // A null or empty layer list shows every shape. Otherwise names are matched ignoring case
        // under the invariant culture.
        if (this.RasterizationOptions.Layers == null || this.RasterizationOptions.Layers.Length == 0)
        {
            return true;
        }

        foreach (string operandLayerName in this.RasterizationOptions.Layers)
        {
            if (operandLayerName.Equals(layerName, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    protected override bool TryGetImageGeometry(int angle, out PagePoint minPoint, out PagePoint maxPoint)
    {
        BoundsCalculator bound = this.Obj.GetBound();
        // The vertices are refreshed before the extents are read. Only X and Y are used, and the
        // angle is not consulted.
        bound.UpdateVertices();
        var minx = bound.MinX;
        var miny = bound.MinY;
        var maxx = bound.MaxX;
        var maxy = bound.MaxY;

        minPoint = new PagePoint((double)minx, (double)miny);
        maxPoint = new PagePoint((double)maxx, (double)maxy);
        return true;
    }

    public override List<LayoutEntry> _GetEntities(CadRasterizationOptions rasterizationOptions)
    {
        var converter = new ObjConverter();

        // The whole model becomes a single layout entry at index 0 with an empty name, converted
        // with a third argument of 1.
        return new List<LayoutEntry>
        {
            new LayoutEntry(0, converter.GetObjImage(Obj, rasterizationOptions, 1), string.Empty)
        };
    }
}
