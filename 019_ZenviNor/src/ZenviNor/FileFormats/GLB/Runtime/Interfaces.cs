/*
 * A drawable template exposes a node name and a logical mesh index. MeshInstancing defaults to
 * Discard, its zero member.
 */
namespace ZenviNor.FileFormats.GLB.Runtime
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IDrawableTemplate
    {
        string NodeName { get; }
        int LogicalMeshIndex { get; }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public enum MeshInstancing
    {
        Discard = 0,
        Enabled = 1,
        SingleMesh = 2
    }
}
