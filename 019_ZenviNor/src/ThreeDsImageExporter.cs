/// <summary>
/// Computes the bounds of a 3DS image. Every vertex of each mesh that has both vertices and faces
/// is transformed by the matrix chosen at construction, and the result widens the inherited min and
/// max fields.
/// </summary>
internal sealed class ThreeDsImageExporter : ObjectBoundsBase
{
    private Matrix4 transform;

    public ThreeDsImageExporter(ZenviNor.Image image, ZenviNor.FileFormats.ObserverPoint observerPoint)
        : base(image, observerPoint)
    {
        // Falls back to a new Matrix4 when Defaults supplies none.
        transform = Defaults.GetTransform() ?? new Matrix4();
    }

    private ZenviNor.FileFormats.ThreeDS.ThreeDSImage GetThreeDsImage()
    {
        // The cast throws if the base holds an image of another type.
        return (ZenviNor.FileFormats.ThreeDS.ThreeDSImage)sourceImage;
    }

    public override void Calculate()
    {
        foreach (ZenviNor.FileFormats.ThreeDS.Elements.ThreeDSMesh mesh in GetThreeDsImage().Meshes)
        {
            if (!mesh.HasVertices || !mesh.HasFaces)
            {
                continue;
            }

            foreach (ZenviNor.Vector3F vertex in mesh.Vertices)
            {
                double[] point = transform.Transform(new double[4]
                {
                    vertex.X,
                    vertex.Y,
                    vertex.Z,
                    1.0
                });
                // The min and max fields are not reset here, so each call can only widen the
                // bounds it starts with.
                minX = System.Math.Min(minX, point[0]);
                maxX = System.Math.Max(maxX, point[0]);
                minY = System.Math.Min(minY, point[1]);
                maxY = System.Math.Max(maxY, point[1]);
                minZ = System.Math.Min(minZ, point[2]);
                maxZ = System.Math.Max(maxZ, point[2]);
            }
        }
    }
}
