/*
 * Holds paired vertex and weight arrays with value equality over their contents. Equals requires
 * the exact same runtime type and compares both arrays through TextLayout2.ArraysEqual, GetKind
 * sums a size from the arrays, and ToString lists both arrays through one format string.
 */
using System.Text;

internal sealed class MeshBuffers : ChangeNotifier3
{
  private ImageSize[] vertices;
  private float[] weights;

  internal float[] GetWeights()
  {
    return this.weights;
  }

  internal void SetWeights(float[] value)
  {
    this.weights = value;
  }

  internal ImageSize[] GetVertices()
  {
    return this.vertices;
  }

  internal void SetVertices(ImageSize[] value)
  {
    this.vertices = value;
  }

  protected bool IsEqualTo(MeshBuffers other)
  {
    return TextLayout2.ArraysEqual(this.vertices, other.vertices) && TextLayout2.ArraysEqual(this.weights, other.weights);
  }

  public override bool Equals(object obj)
  {
    if (obj == null)
    {
      return false;
    }
    if (ReferenceEquals(this, obj))
    {
      return true;
    }
    // An instance of a derived type never equals a MeshBuffers, even when the arrays match.
    return obj.GetType() == this.GetType() ? this.IsEqualTo((MeshBuffers)obj) : false;
  }

  public override int GetHashCode()
  {
    // Hashes the array contents, so two instances that are Equals produce the same hash code.
    int hash = ArrayHelper.GetArrayHashCode(this.vertices);
    // Multiplying by 397 before the XOR makes the result depend on which array each hash came
    // from.
    return hash * 397 ^ ArrayHelper.GetArrayHashCode(this.weights);
  }

  internal override int GetKind()
  {
    int size = 0;
    if (this.weights != null)
    {
      // Each weight counts four, so 3 weights and no vertices give 12; each vertex then adds its
      // own GetKind value.
      size += (this.weights.Length * 4);
    }
    if (this.GetVertices() != null)
    {
      foreach (ImageSize vertex in this.GetVertices())
      {
        size += vertex.GetKind();
      }
    }
    return size;
  }

  public override string ToString()
  {
    StringBuilder weightText = new StringBuilder();
    if (this.GetWeights() != null)
    {
      foreach (float weight in this.GetWeights())
      {
        // Every value, the last included, is followed by the separator.
        weightText.Append(weight.ToString() + ResourceStrings2.GetString(-923330500));
      }
    }
    StringBuilder vertexText = new StringBuilder();
    if (this.vertices != null)
    {
      foreach (ImageSize vertex in this.vertices)
      {
        vertexText.Append(vertex.ToString() + ResourceStrings2.GetString(-923330500));
      }
    }
    return string.Format(ResourceStrings2.GetString(-923732576), vertexText, weightText);
  }
}
