/*
 * Groups the data of one U3D scene in mutable fields: header info, a hasData flag, float bounds
 * (minX to maxX, minY to maxY) with a depth, a node list, and string-keyed dictionaries of author
 * mesh descriptions, line set descriptions, base meshes, author meshes and line sets. The
 * constructor does nothing, so the collections start empty and the other fields keep their default
 * values.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.U3d.Elements;

internal sealed class U3dScene
{
    internal ImageHeaderInfo2 headerInfo;
    internal bool hasData;
    internal float minX;
    internal float minY;
    internal float maxX;
    internal float maxY;
    internal float depth;
    internal List<TreeNode9> nodes = new List<TreeNode9>();
    internal Dictionary<string, U3dAuthorMeshDescription> authorMeshDescriptions = new Dictionary<string, U3dAuthorMeshDescription>();
    internal Dictionary<string, U3dAuthorLineSetDescription> authorLineSets = new Dictionary<string, U3dAuthorLineSetDescription>();
    internal Dictionary<string, U3dBaseMesh> baseMeshes = new Dictionary<string, U3dBaseMesh>();
    internal Dictionary<string, U3dAuthorMesh> authorMeshes = new Dictionary<string, U3dAuthorMesh>();
    internal Dictionary<string, U3dAuthorLineSet> lineSets = new Dictionary<string, U3dAuthorLineSet>();

    public U3dScene()
    {
    }
}
