/*
 * Writes the base polyline data, then an integer counting only the Cad3DVertex children; other
 * child objects are not counted.
 */
using ZenviNor.FileFormats.Cad.CadObjects.Vertices;

internal class VertexCountingWriter : Polyline3DEntity
{
    protected override bool HasExtraData()
    {
        base.HasExtraData();
        WriteInteger(CountVertices());
        return true;
    }

    private int CountVertices()
    {
        var n = 0;

        foreach (var vertex in polyline.ChildObjects)
        {
            if (vertex is Cad3DVertex)
                n++;
        }
        return n;
    }
}
