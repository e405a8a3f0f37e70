/// <summary>
/// Bundles a mesh, a value source, an index array and an IntStack exactly as passed to the
/// constructor; only the source has a getter.
/// </summary>
internal sealed class MeshIndexHolder
{
   private TriangleMesh mesh;
   private ValueSource2 source;
   internal int[] indices;
   internal IntStack scope;

   public MeshIndexHolder(TriangleMesh a, ValueSource2 b, IntStack c, int[] g)
   {
      mesh = a;
      source = b;
      scope = c;
      indices = g;
   }

   public ValueSource2 GetSourceInfo() => source;
}
