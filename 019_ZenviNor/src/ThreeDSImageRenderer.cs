/*
 * Turns a 3DS image's meshes into render data. PrepareModel picks the 3D render mode from the CAD
 * rasterization options and stores one of three results in amae: a BuildModel result with
 * flat-shaded triangles, the same with an outline part per triangle, or the image's own frlh
 * result. TryGetWireframeBounds runs PrepareModel, so the renderMode field it sets is what
 * GetPrimitives later reads; GetPrimitives relies on that call having happened first. In wireframe
 * mode GetPrimitives projects each triangle through the observer point and yields one colored
 * brush per face; otherwise it defers to the base renderer.
 */
using System.Collections.Generic;
using System.Linq;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.ThreeDS;
using ZenviNor.FileFormats.ThreeDS.Elements;
using ZenviNor.Primitives;
using ZenviNor.ImageOptions;

internal sealed class ThreeDSImageRenderer : EldeTixRenderer
{
    /// <summary>
    /// Set only by PrepareModel; until that runs it holds the enum's default value.
    /// </summary>
    private RenderMode3D renderMode;

    public override bool CanRender() => true;

    private ThreeDSImage GetImage() => (ThreeDSImage)anlz();

    private static Vertex3 ToVertex(Vector3F vector) => new Vertex3(vector.X, vector.Y, vector.Z);

    /// <summary>
    /// Carries the material name and shininess percent over unchanged; the last two color slots get
    /// default vectors.
    /// </summary>
    private static RenderMaterial ToRenderMaterial(ThreeDSMaterial material) =>
        new RenderMaterial(
            material.Name,
            ToVertex(material.DiffuseColor),
            ToVertex(material.DiffuseColor),
            default(Vertex3),
            default(Vertex3),
            material.ShininessPercent);

    internal override void __nbee2727ebda8caa348aab820(PenOptions options) => PenHelper.ejmq(options);

    private void PrepareModel()
    {
        // Only CAD rasterization options supply a 3D render mode; any other options, or none at
        // all, fall back to Solid.
        if (anmh() != null
            && anmh().VectorRasterizationOptions != null
            && anmh().VectorRasterizationOptions is CadRasterizationOptions)
        {
            renderMode = anmj().RenderMode3D;
        }
        else
        {
            renderMode = RenderMode3D.Solid;
        }

        switch (renderMode)
        {
            case RenderMode3D.Solid:
                amae = BuildModel(false);
                break;
            case RenderMode3D.SolidWithEdges:
                amae = BuildModel(true);
                break;
            // Every other mode, Wireframe included, takes the image's frlh result instead of a
            // model built here.
            default:
                amae = GetImage().frlh();
                break;
        }
    }

    /// <summary>
    /// Builds a single model part that lists every mesh part. Materials are added first, in image
    /// order. Meshes lacking vertices or faces add nothing.
    /// </summary>
    internal ModelData BuildModel(bool withEdges)
    {
        ModelData model = new ModelData();
        ModelPart modelPart = new ModelPart(StringTable.edrd(-1250809024), (ModelPart)null);
        model.crmy().Add(modelPart);

        for (int materialIndex = 0; materialIndex < GetImage().Materials.Count; materialIndex++)
        {
            model.crnc().Add(ToRenderMaterial(GetImage().Materials[materialIndex]));
        }

        var vertices = new Vertex3[3];
        var defaultColor = new FloatColor(0f, 0f, 0f, 1f);
        int perimeterIndex = 0;

        foreach (ThreeDSMesh mesh in GetImage().Meshes)
        {
            if (!mesh.HasVertices)
            {
                continue;
            }

            if (mesh.HasFaces)
            {
                var meshPart = new MeshPart(mesh.Name, -1);
                int partId = model.crnq(meshPart);
                modelPart.cwoj.Add(partId);
                int[] faceMaterials = null;

                if (GetImage().HasMaterials && mesh.HasFaceMaterialGroups)
                {
                    // A face listed in no group keeps -1 and is drawn in defaultColor; a face
                    // listed in two groups takes the later group's index.
                    faceMaterials = Enumerable.Repeat(-1, mesh.Faces.Count).ToArray();

                    foreach (var faceMaterialGroup in mesh.FaceMaterialGroups)
                    {
                        foreach (var faceId in faceMaterialGroup.Faces)
                        {
                            faceMaterials[faceId] = mesh.FaceMaterialGroups.IndexOf(faceMaterialGroup);
                        }
                    }
                }

                // Vertices are not shared between faces: each kept face appends three new entries,
                // so this counter runs 0,1,2 for the first kept face, 3,4,5 for the second, and so
                // on.
                int vertexIndex = 0;

                for (int faceId = 0; faceId < mesh.Faces.Count; faceId++)
                {
                    //Check for cancellation token
                    var cts = anml();
                    // Checked once per face so a large mesh can be abandoned partway through the
                    // build.
                    cts.ThrowIfCancellationRequested();

                    var face = mesh.Faces[faceId];

                    vertices[0] = ToVertex(mesh.Vertices[face.Poly.A]);
                    vertices[1] = ToVertex(mesh.Vertices[face.Poly.B]);
                    vertices[2] = ToVertex(mesh.Vertices[face.Poly.C]);

                    // Normal from the two edges leaving vertex A. When bznn of it is zero, the
                    // face adds no vertices, indices or outline, which keeps vertexIndex in step
                    // with eois.
                    var normal = Vertex3.bznz(vertices[1] - vertices[0], vertices[2] - vertices[0]);

                    if (normal.bznn() == 0f)
                    {
                        continue;
                    }

                    // All three vertices of the triangle receive this one normal, so each triangle
                    // is shaded flat.
                    normal = normal.bznr();
                    var color = (faceMaterials != null && faceMaterials[faceId] != -1)
                        ? GetImage().frlj(mesh.FaceMaterialGroups[faceMaterials[faceId]])
                        : defaultColor;

                    var faceIndices = new FaceIndices(vertices.Length);
                    foreach (var vertex in vertices)
                    {
                        meshPart.eois.Add(vertex);
                        faceIndices.cxsd.Add(vertexIndex);
                        meshPart.eoiu.Add(normal);
                        meshPart.eoiv.Add(color);
                        vertexIndex++;
                    }

                    meshPart.eoit.ahch(faceIndices);

                    if (withEdges)
                    {
                        // Each kept face gets its own outline part, named from a counter that runs
                        // across all meshes so names stay distinct within the model.
                        var perimeterHolder =
                            new MeshPart(perimeterIndex.ToString() + StringTable.edrd(-1250819647), -1);
                        // Edge indices are local to perimeterHolder: for a triangle the loop emits
                        // pairs 0-1, 1-2 and 2-0, the last pair closing the outline back to the
                        // first vertex.
                        for (int edge = 0; edge < faceIndices.cxsd.Count; edge++)
                        {
                            perimeterHolder.eois.Add(meshPart.eois[faceIndices.cxsd[edge]]);
                            perimeterHolder.eoiv.Add(defaultColor);

                            var perimeterIndices = new FaceIndices(0);
                            perimeterIndices.cxsd.Add(edge);
                            if (edge + 1 < faceIndices.cxsd.Count)
                            {
                                perimeterIndices.cxsd.Add(edge + 1);
                            }
                            else
                            {
                                perimeterIndices.cxsd.Add(0);
                            }

                            perimeterHolder.eoit.ahch(perimeterIndices);
                        }

                        int perimeterId = model.crnq(perimeterHolder);
                        modelPart.cwoj.Add(perimeterId);
                        perimeterIndex++;
                    }
                }
            }
        }

        return model;
    }

    //Support view RenderMode3D.Wireframe
    protected override bool TryGetWireframeBounds(int objectId, out BoundingBox2D min, out BoundingBox2D max)
    {
        // Rebuilds the model and renderMode on every call, before the mode is tested.
        PrepareModel();

        if (renderMode == RenderMode3D.Wireframe)
        {
            BoundsProvider bounds = GetImage().frlf();

            bounds.__nc5b98f0ea131dbe618eda293();

            float left = bounds.bqfl();
            float bottom = bounds.bqfn();
            float right = bounds.bqfm();
            float top = bounds.bqfo();

            // min takes the left and bottom extremes, max the right and top.
            min = new BoundingBox2D(left, bottom);
            max = new BoundingBox2D(right, top);

            return true;
        }

        return base.TryGetWireframeBounds(objectId, out min, out max);
    }

    public override IEnumerable<BoundaryElement> GetPrimitives(int objectId)
    {
        if (renderMode != RenderMode3D.Wireframe)
        {
            // Outside wireframe mode only the first primitive of the base result is passed on.
            yield return base.__n291285e910c23a4a05e70d08(objectId)[0];
            yield break;
        }

        // When the observer point yields no context, a fresh ConversionContext is used for the
        // projection.
        ConversionContext projection = anmj().ObserverPoint.fope() ?? new ConversionContext();
        // Black unless the draw type asks for the configured draw color.
        RgbColor penColor = RgbColor.auxg(0, 0, 0);

        if (anmj().DrawType == CadDrawTypeMode.UseDrawColor)
        {
            var drawColor = anmj().DrawColor;
            penColor = RgbColor.auxg(drawColor.R, drawColor.G, drawColor.B);
        }

        foreach (var mesh in GetImage().Meshes)
        {
            if (!mesh.HasVertices || !mesh.HasFaces)
                continue;

            //Enumerate all faces in mesh
            ushort faceIndex = 0;
            foreach (var face in mesh.Faces)
            {
                //Check for cancellation token
                var cts = anml();
                cts.ThrowIfCancellationRequested();

                Brush penHolder;
                FloatColor color;
                if (anmj().DrawType == CadDrawTypeMode.UseObjectColor &&
                    GetImage().frlk(mesh, faceIndex, out color))
                {
                    // Channels are scaled from 0..1 and truncated: 0.5 becomes 127, 1.0 becomes
                    // 255.
                    var faceColor = RgbColor.auxg(
                        (int)(color.cciz() * 255),
                        (int)(color.ccjb() * 255),
                        (int)(color.ccjd() * 255)
                    );
                    penHolder = new Brush();
                    penHolder.__n191c44948004a49d6e13b204(new ColorFill(faceColor, 0f));
                }
                else
                {
                    //Use default
                    penHolder = new Brush();
                    penHolder.__n191c44948004a49d6e13b204(new ColorFill(penColor, 0f));
                }

                var points = new List<BoundingBox2D>();

                //Iterate the 3 vertices of each face
                for (int vertexNumber = 0; vertexNumber < 3; vertexNumber++)
                {
                    Vector3F vertex;
                    switch (vertexNumber)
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

                    //Build 3D-point
                    var point3D = new Point3D(vertex.X, vertex.Y, vertex.Z, 1);
                    // Projected in place; the Z value is kept in the point passed on.
                    point3D.fsah(projection);

                    points.Add(new BoundingBox2D(point3D.X, point3D.Y, point3D.Z));
                }

                faceIndex++;

                // One brush per face, filled from the projected triangle. Faces are yielded
                // lazily, so the cancellation check runs as the caller enumerates.
                penHolder.__n53db8087b84680251e90b3f9(
                    FaceTriangles.cnxq(points.ToArray(), true));

                yield return penHolder;
            }
        }
    }
}
