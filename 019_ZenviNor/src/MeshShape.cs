/// <summary>
/// Base for shapes that hold vertex, color, weight and index arrays alongside their inherited
/// style. The copy constructor assigns the source's array references, so a copy and its source
/// share the same arrays and a change to an element shows in both.
/// </summary>
internal abstract class MeshShape : StyledElement
{
  private float[] vertices;
  private float[] colors;
  private float[] weights;
  private float[] indices;

  protected MeshShape(MeshShape source)
    : base((StyledElement) source)
  {
    this.SetIndices(source.GetIndices());
    this.SetVertices(source.GetVertices());
    this.SetWeights(source.GetWeights());
    this.SetColors(source.GetColors());
  }

  internal float[] GetVertices() => this.vertices;

  internal void SetVertices(float[] value) => this.vertices = value;

  internal float[] GetColors() => this.colors;

  internal void SetColors(float[] value) => this.colors = value;

  internal float[] GetWeights() => this.weights;

  internal void SetWeights(float[] value) => this.weights = value;

  internal float[] GetIndices() => this.indices;

  internal void SetIndices(float[] value) => this.indices = value;
}
