/// <summary>
/// Gives indexed access to a block's vertices, control points, layers, counts, brushes, segments
/// and flags, plus bulk reads of indices and values that each take an array argument and return an
/// array. Brushes, segments and flags can also be written per index. GetTotal returns a single
/// count that nothing here ties to the range of any one accessor.
/// </summary>
internal interface IBlockReader
{
    PathBuilder5 GetVertex(int p0);
    PathBuilder5 GetControlPoint(int p0);
    FloatRect GetLayerAt(int p0);
    ITransformNode GetBounds();
    int GetCountAt(int p0);
    int[] ReadIndices(int p0, int p1, int[] p2);
    Offset2D GetBrushAt(int p0);
    float[] ReadValues(int p0, int p1, float[] p2);
    AffineMatrix8 GetSegment(int p0);
    PathBuilder5 GetVertexAt(int p0);
    FloatRect GetActiveLayer();
    void SetBrushAt(int p0, Offset2D p1);
    void SetSegment(int p0, AffineMatrix8 p1);
    void SetFlagAt(int p0, bool p1);
    bool GetFlagAt(int p0);
    int GetTotal();
    PathBuilder5 GetOrigin();
    PathBuilder5 CreatePoint(float p0, float p1);
    FloatRect GetDefaultLayer();
    FloatRect FindLayer(TextRunBuffer p0);
}
