/// <summary>
/// Converts a colour-weight table into SampleBuffers, converting its colours and copying its
/// weights into a new array, so the buffers never share the table's weight array.
/// </summary>
internal static class TransformExtensions2
{
  public static SampleBuffers ToTransform(this ColorWeightTable table)
  {
    SampleBuffers buffers = new SampleBuffers();
    buffers.SetNodeArray(ColorConverter5.ConvertColors(table.GetColors()));
    float[] floatArray = new float[table.GetWeights().Length];
    global::System.Array.Copy((global::System.Array) table.GetWeights(), (global::System.Array) floatArray, table.GetWeights().Length);
    buffers.SetWeightArray(floatArray);
    return buffers;
  }
}
