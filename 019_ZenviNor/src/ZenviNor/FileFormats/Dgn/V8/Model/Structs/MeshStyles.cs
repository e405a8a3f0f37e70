/*
 * Mesh styles numbered 1 to 7; no member is 0, so default(MeshStyles) is unnamed.
 */
namespace ZenviNor.FileFormats.Dgn.V8.Model.Structs
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum MeshStyles
    {
        FaceLoops = 1,
        PointCloud = 2,
        TriangleList = 3,
        QuadList = 4,
        TriangleGrid = 5,
        QuadGrid = 6,
        LargeMesh = 7
    }
}
