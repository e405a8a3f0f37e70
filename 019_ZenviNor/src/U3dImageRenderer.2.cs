/*
 * Turns a U3D image into renderable data. InitShader reads the 3D render mode from CAD
 * rasterization options and builds the shader model, either by tessellating the image's base or
 * author mesh into one gray mesh group, or by asking the image for its own shader. TryGetBounds
 * runs InitShader first. The mode it sets then decides, in TryGetBounds and BuildLineSet, whether
 * the image goes through the U3D line rasterizer or the base renderer. CreateViewParameters
 * derives a camera matrix and distance from the image's camera line and insets the viewport by
 * ViewportMargin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor;
using ZenviNor.FileFormats.U3d;
using ZenviNor.FileFormats.U3d.Elements;
using ZenviNor.ImageOptions;

/// <summary>
/// Renders U3D images
/// </summary>
internal sealed partial class U3dImageRenderer : EldeTixRenderer
{
    /// <summary>
    /// Inset on each side as a fraction of output size; for an output 1000 wide the viewport starts
    /// at 10 and is 980 wide.
    /// </summary>
    public static readonly float ViewportMargin = 0.01f; // Its size is a fraction of image sizes
    private U3dImage Image => (U3dImage)this.GetSourceImage();
    /// <summary>
    /// Set only in InitShader; TryGetBounds and BuildLineSet read it to choose the wireframe path,
    /// so it is current only after InitShader has run.
    /// </summary>
    private RenderMode3D _renderMode3D;

    public override bool GetIsRenderable()
    {
        return true;
    }

    internal override void SetPenOptions(PenOptions penOptions)
    {
        PenHelper.ApplyPenOptions(penOptions);
    }

    private void InitShader()
    {
        // Only CAD rasterization options carry a render mode; missing or other options fall back
        // to Solid.
        if (this.GetImageOptions() != null && this.GetImageOptions().VectorRasterizationOptions != null &&
            this.GetImageOptions().VectorRasterizationOptions is CadRasterizationOptions)
        {
            _renderMode3D = this.GetCadRasterizationOptions().RenderMode3D;
        }
        else
        {
            _renderMode3D = RenderMode3D.Solid;
        }

        // Solid and SolidWithEdges build the model here from the mesh data; every other mode,
        // Wireframe included, takes the image's own shader.
        switch (_renderMode3D)
        {
            case RenderMode3D.Solid:
                this.Shader = this.BuildModel(false);
                break;
            case RenderMode3D.SolidWithEdges:
                this.Shader = this.BuildModel(true);
                break;
            default:
                this.Shader = this.Image.CreateShader3D();
                break;
        }
    }

    /// <summary>
    /// Appends one MeshPart for the base mesh to the model and records its index in the group.
    /// Faces with any position or normal index out of range are skipped, while every position is
    /// copied, so the kept face indices stay valid.
    /// </summary>
    private void TesselateBaseMesh(U3dBaseMesh mesh, ModelData shader, ModelPart dataGroup)
    {
        U3dFace face;
        Vector3F point;

        if (mesh == null)
            return;

        MeshPart shaderMesh = new MeshPart(mesh.Name, -1);
        Vertex3 faceNormal;
        int index = shader.AddMesh(shaderMesh);
        dataGroup.MeshIndices.Add(index);
        
        // Capacities only presize the lists; they do not limit how many entries are added.
        shaderMesh.Points.Capacity = mesh.Positions.Count;
        shaderMesh.Normals.Capacity = mesh.Normals.Count;
        shaderMesh.Colors.Capacity = mesh.Faces.Count*3;
        shaderMesh.Faces.SetCapacity(mesh.Faces.Count);
        
        foreach (Vector3F pp in mesh.Positions)
        {
            point = pp;
            shaderMesh.Points.Add(this.ToVector3(point));
        }

        foreach (U3dFace f in mesh.Faces)
        {
            face = f;

            // Indices are widened to long so that a value too large for int is rejected here
            // instead of wrapping when it is cast to int below.
            if (!IsIndexInRange((long) face.Positions.A, mesh.Positions.Count) ||
                !IsIndexInRange((long) face.Positions.B, mesh.Positions.Count) ||
                !IsIndexInRange((long) face.Positions.C, mesh.Positions.Count))
                continue;

            // Normal indices are checked only when the mesh has normals, because otherwise a
            // normal is computed from the positions.
            if (mesh.HasNormals &&
                (!IsIndexInRange((long) face.Normals.A, mesh.Normals.Count) ||
                 !IsIndexInRange((long) face.Normals.B, mesh.Normals.Count) ||
                 !IsIndexInRange((long) face.Normals.C, mesh.Normals.Count)))
                continue;

            // Every kept face adds exactly three normals and three colors, one per corner, which
            // keeps those lists in step with the face list.
            if (mesh.HasNormals)
            {
                shaderMesh.Normals.Add(this.ToVector3(mesh.Normals[(int) face.Normals.A]));
                shaderMesh.Normals.Add(this.ToVector3(mesh.Normals[(int) face.Normals.B]));
                shaderMesh.Normals.Add(this.ToVector3(mesh.Normals[(int) face.Normals.C]));
            }
            else
            {
                // Flat normal from the cross product of edges AB and AC; for A=(0,0,0), B=(1,0,0),
                // C=(0,1,0) it is (0,0,1), and it is used for all three corners.
                faceNormal = Vertex3.Cross(
                    this.ToVector3(mesh.Positions[(int) face.Positions.B] -
                                    mesh.Positions[(int) face.Positions.A]),
                    this.ToVector3(mesh.Positions[(int) face.Positions.C] - 
                                    mesh.Positions[(int) face.Positions.A]));
                

                shaderMesh.Normals.Add(faceNormal);
                shaderMesh.Normals.Add(faceNormal);
                shaderMesh.Normals.Add(faceNormal);
            }
 
            // Every corner gets the same opaque mid-gray, since no color is read from the mesh.
            shaderMesh.Colors.Add(new FloatColor(0.5f, 0.5f, 0.5f, 1));
            shaderMesh.Colors.Add(new FloatColor(0.5f, 0.5f, 0.5f, 1));
            shaderMesh.Colors.Add(new FloatColor(0.5f, 0.5f, 0.5f, 1));
            // Triangle indices point into Points, which holds every position in source order.
            FaceIndices triangle = new FaceIndices(3);
            triangle.Lorrivans.Add((int) face.Positions.A);
            triangle.Lorrivans.Add((int) face.Positions.B);
            triangle.Lorrivans.Add((int) face.Positions.C);
            shaderMesh.Faces.AddMeshFace(triangle);
        }
    }

    /// <summary>
    /// Produces the same output as TesselateBaseMesh for an author mesh, but normals are always
    /// computed per face and only position indices are checked.
    /// </summary>
    private void TesselateAuthorMesh(U3dAuthorMesh mesh, ModelData shader, ModelPart dataGroup)
    {
        if (mesh == null)
            return;

        MeshPart shaderMesh = new MeshPart(mesh.Name, -1);
        Vertex3 faceNormal;
        int index = shader.AddMesh(shaderMesh);
        dataGroup.MeshIndices.Add(index);

        // Counts are taken once and reused for the capacities and for the index range checks
        // below.
        int positionCount = Enumerable.Count(mesh.Positions);
        int faceCount = Enumerable.Count(mesh.PositionFaces);
        shaderMesh.Points.Capacity = positionCount;
        shaderMesh.Normals.Capacity = faceCount*3;
        shaderMesh.Colors.Capacity = faceCount * 3;
        shaderMesh.Faces.SetCapacity(faceCount);
        foreach (Vector3F point in mesh.Positions)
        {
            shaderMesh.Points.Add(this.ToVector3(point));
        }

        foreach (U3dAuthorFace face in mesh.PositionFaces)
        {
            if (!IsIndexInRange((long) face.A, positionCount) ||
                !IsIndexInRange((long) face.B, positionCount) ||
                !IsIndexInRange((long) face.C, positionCount))
                continue;

            // Same flat-normal computation as for base meshes, shared by all three corners.
            faceNormal = Vertex3.Cross(this.ToVector3(mesh.Positions[(int) face.B] - mesh.Positions[(int) face.A]),
                this.ToVector3(mesh.Positions[(int) face.C] - mesh.Positions[(int) face.A]));

            shaderMesh.Normals.Add(faceNormal);
            shaderMesh.Normals.Add(faceNormal);
            shaderMesh.Normals.Add(faceNormal);
            shaderMesh.Colors.Add(new FloatColor(0.5f, 0.5f, 0.5f, 1));
            shaderMesh.Colors.Add(new FloatColor(0.5f, 0.5f, 0.5f, 1));
            shaderMesh.Colors.Add(new FloatColor(0.5f, 0.5f, 0.5f, 1));
            FaceIndices triangle = new FaceIndices(3);
            triangle.Lorrivans.Add((int)face.A);
            triangle.Lorrivans.Add((int)face.B);
            triangle.Lorrivans.Add((int)face.C);
            shaderMesh.Faces.AddMeshFace(triangle);
        }
    }

    /// <summary>
    /// The lower bound is inclusive and the upper bound exclusive: for count 4, indices 0 to 3 pass
    /// and -1 or 4 fail.
    /// </summary>
    private static bool IsIndexInRange(long index, int count)
    {
        return index >= 0 && index < count;
    }

    private Vertex3 ToVector3(Vector3F vector3F)
    {
        float x = vector3F.X;
        float y = vector3F.Y;
        float z = vector3F.Z;
        return new Vertex3(x, y, z);
    }

    /// <summary>
    /// Builds the <see cref="ModelData"/> of the image
    /// </summary>
    /// <param name="edges">The requested edge mode</param>
    /// <returns><see cref="ModelData"/> that's calculated from <see cref="U3dImage"/></returns>
    internal ModelData BuildModel(bool edges)
    {
        // The model always has one group, named from the string table, even when neither mesh
        // exists and the group stays empty.
        ModelData shader = new ModelData();
        ModelPart faceGroup = new ModelPart(StringTable.GetString(-1250809024), null);
        shader.GetParts().Add(faceGroup);
        // A base mesh takes precedence; the author mesh is used only when there is no base mesh.
        if (this.Image.BaseMesh != null)
        {
            TesselateBaseMesh(this.Image.BaseMesh, shader, faceGroup);
        }
        else if (this.Image.AuthorMesh != null)
        {
            TesselateAuthorMesh(this.Image.AuthorMesh, shader, faceGroup);
        }

        return shader;
    }
    
    protected override bool TryGetBounds(int angle, out BoundingBox2D lb, out BoundingBox2D rt)
    {
        // Runs first because it sets _renderMode3D, which the test below depends on.
        InitShader();
        // Line sets always, and meshes in wireframe mode, are measured by rasterizing the image
        // from the CAD options' observer point; the rasterizer's paper extents become the two
        // corners.
        if (this.Image.AuthorLineSet != null ||
            (this._renderMode3D == RenderMode3D.Wireframe &&
             ((this.Image.BaseMesh != null) || (this.Image.AuthorMesh != null))))
        {
            U3DRasterizer rasterizer = new U3DRasterizer(this.Image, this.GetCadRasterizationOptions().ObserverPoint);
            rasterizer.Rasterize();
            lb = new BoundingBox2D(rasterizer.GetPaperMinX(), rasterizer.GetPaperMinY());
            rt = new BoundingBox2D(rasterizer.GetPaperMaxX(), rasterizer.GetPaperMaxY());
            return true;
        }

        // Everything else uses the base renderer's bounds.
        return base.TryGetBounds(angle, out lb, out rt);
    }

    /// <summary>
    /// Each point becomes a homogeneous point with w=1 and is transformed by the matrix; its
    /// transformed X, Y and Z form one vertex of a polyline that is added to the brush.
    /// </summary>
    private void TransformAndAddEdges(Vector3F[] points, ConversionContext matrix, Brush drawing)
    {
        List<BoundingBox2D> array = new List<BoundingBox2D>();
        foreach (Vector3F point in points)
        {
            var newPt = new ZenviNor.Primitives.Point3D(point.X, point.Y, point.Z, 1);
            newPt.Transform(matrix);
            BoundingBox2D p = new BoundingBox2D(newPt.X, newPt.Y, newPt.Z);
            array.Add(p);
        }

        drawing.Add(FaceTriangles.GetPolyLine(array.ToArray(), true));
    }

    protected override ConvertedItemList BuildLineSet(int angle)
    {
        BoundaryElement renderRequest;
        // Same condition as in TryGetBounds, so bounds and lines take the same path for a given
        // mode.
        if (this.Image.AuthorLineSet != null ||
            (this._renderMode3D == RenderMode3D.Wireframe &&
             ((this.Image.BaseMesh != null) || (this.Image.AuthorMesh != null))))
        {
            ConvertedItemList retVal = new ConvertedItemList();
            // Copies every line that EnumerateLines yields for this angle into a new list.
            foreach (var r in this.EnumerateLines(angle))
            {
                renderRequest = r;
                retVal.Add(renderRequest);
            }
            return retVal;
        }
        return base.BuildLineSet(angle);
    }

    /// <summary>
    /// Creates the view parameters of an image
    /// </summary>
    /// <param name="palette">The palette to use</param>
    /// <param name="width">The width of the output</param>
    /// <param name="height">The height of the output</param>
    /// <param name="imageU3d">The image whose camera is used</param>
    /// <param name="renderData">The created view parameters</param>
    internal static void CreateViewParameters(byte[] palette,
        float width, float height, ZenviNor.Image imageU3d, out BoundaryElement renderData)
    {
        // Without an image, a camera line, or a nonzero Z extent between the camera line's
        // corners, the identity matrix and a distance of 0 are used.
        U3dCameraLine cameraLine;
        float cameraDistance;
        BoundingBox2D c;
        Matrix4 cameraMatrix = Matrix4.Identity();
        cameraDistance = 0;
        if (imageU3d != null)
        {
            cameraLine = U3dRenderHelper.GetBase(imageU3d, 0);
            if (cameraLine != null)
            {
                // Z extent between the two corner points; together with the X and Y extents it
                // sizes the camera distance.
                float pixelHeight = (float)Math.Abs(cameraLine.GetPointBottomLeft().GetZ() - cameraLine.GetPointTopRight().GetZ());
                // object.Equals on boxed floats is an exact comparison, so only a Z extent of
                // exactly 0 skips the camera setup.
                if (!Equals(pixelHeight, 0f))
                {
                    Matrix4 rotationMatrix = Matrix4.CreateRotation((float)Math.PI);
                    // Center of the camera line's box: the midpoint of its two corners.
                    c = (cameraLine.GetPointBottomLeft() + cameraLine.GetPointTopRight())*0.5;
                    Matrix4 cameraCenterMatrix =
                        Matrix4.CreateTranslation(new Vertex3((float)c.GetX(), (float)c.GetY(), (float)c.GetZ()));
                    float width1 = (float)Math.Abs(cameraLine.GetPointBottomLeft().GetX() - cameraLine.GetPointTopRight().GetX());
                    float height1 = (float)Math.Abs(cameraLine.GetPointBottomLeft().GetY() - cameraLine.GetPointTopRight().GetY());
                    // The largest of the X, Y and Z extents.
                    float max = System.Math.Max(System.Math.Max(width1, height1), pixelHeight);
                    // The distance equals max divided by the tangent of 18 degrees (half of 36);
                    // for max 10, 2*10 / (2*0.3249) gives about 30.8.
                    cameraDistance = 2f * max /
                                     (float)(2.0 * System.Math.Tan((System.Math.PI * (36 / 2.0f)) / 180.0));
                    Matrix4 cameraDistanceMatrix = Matrix4.CreateTranslation(new Vertex3(0, 0, -cameraDistance));

                    // Translates to the center, rotates by pi, then steps back by the distance;
                    // the product is inverted to give the matrix that is passed on.
                    cameraMatrix = cameraCenterMatrix * rotationMatrix * cameraDistanceMatrix;
                    cameraMatrix.Invert();
                }
            }
        }
        // The viewport is inset by the margin on each side: width 1000 and height 500 give origin
        // (10, 5) and size 980 by 490.
        renderData = new ViewParameters(palette, new ViewportRectangle(width * ViewportMargin, height * ViewportMargin,
            width * (1.0f - 2.0f * ViewportMargin), height * (1.0f - 2.0f * ViewportMargin)), cameraMatrix, cameraDistance);
    }
}
