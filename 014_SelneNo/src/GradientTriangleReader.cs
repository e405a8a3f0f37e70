/// <summary>
/// Builds a gradient triangle from three consecutive 32-bit integers, read in vertex order.
/// </summary>
internal sealed class GradientTriangleReader
{
    public GradientTriangleReader()
    {}
    
    public static SelneNo.FileFormats.Emf.Emf.Objects.EmfGradientTriangle ReadTriangle(System.IO.BinaryReader reader)
    {
        return new SelneNo.FileFormats.Emf.Emf.Objects.EmfGradientTriangle()
        {
            Vertex1 = reader.ReadInt32(),
            Vertex2 = reader.ReadInt32(),
            Vertex3 = reader.ReadInt32()
        };
    }
}
