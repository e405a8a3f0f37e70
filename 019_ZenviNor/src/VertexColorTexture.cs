/*
 * Defines a single-vertex value type for GLB geometry that carries one color and one texture
 * coordinate, exposed through IVertexBuffer as set 0 of each. A value can come from the
 * constructors, from a VertexColorTextureTuple by implicit conversion, or from another
 * IVertexBuffer. Copy pairs a vertex with a base shape in a VertexDelta, and AddDelta or Append
 * adds a delta back in place. Equality is an exact comparison of both fields.
 */
using System;
using System.Numerics;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;

#nullable enable
/// <summary>
/// Vertex Builder using only the 
/// <see cref="VertexColorTexture.Color" />
/// and
/// <see cref="VertexColorTexture.TexCoord" />
/// vertex attributes.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct VertexColorTexture : IVertexBuffer, IEquatable<VertexColorTexture>
{
  /// <summary>
  /// The attributes map the fields to the glTF attribute names COLOR_0 and TEXCOORD_0. The
  /// sequential layout keeps Color before TexCoord in memory.
  /// </summary>
  [VertexAttribute("COLOR_0", EncodingType.UNSIGNED_BYTE, true)]
  public Vector4 Color;
  [VertexAttribute("TEXCOORD_0")]
  public Vector2 TexCoord;

  public VertexColorTexture(Vector4 color, Vector2 texcoord)
  {
    Color = color;
    TexCoord = texcoord;
  }

  public VertexColorTexture(IVertexBuffer v)
  {
    ArgumentGuard.NotNull((object) v, ResourceStrings2.GetString(-923359733));
    // A source whose GetVertexCount is 0 gives white (Vector4.One). A source whose GetStride is 0
    // gives a zero texture coordinate.
    Color = v.GetVertexCount() > 0 ? v.GetVector4(0) : Vector4.One;
    TexCoord = v.GetStride() > 0 ? v.GetVector2(0) : Vector2.Zero;
  }

  private string tostr()
  {
    return VertexFormatter.Format((IVertexBuffer) this);
  }

  public static implicit operator VertexColorTexture(VertexColorTextureTuple src)
  {
    return new VertexColorTexture(src.Color, src.TexCoord);
  }

  /// <summary>
  /// Each instance is one vertex with one attribute set, so both counts are 1.
  /// </summary>
  public int GetVertexCount()
  {
    return 1;
  }

  public int GetStride()
  {
    return 1;
  }

  /// <inheritdoc />
  public override int GetHashCode()
  {
    // XORs the two field hashes; equal values have equal fields and so produce equal hashes.
    return TexCoord.GetHashCode() ^ Color.GetHashCode();
  }

  /// <inheritdoc />
  public override bool Equals(object? obj)
  {
    return obj is VertexColorTexture && AreEqual(this, (VertexColorTexture) obj);
  }

  public bool Equals(VertexColorTexture val)
  {
    return AreEqual(this, val);
  }

  public static bool operator ==(in VertexColorTexture a, in VertexColorTexture b)
  {
    return AreEqual(a, b);
  }

  public static bool operator !=(in VertexColorTexture a, in VertexColorTexture b)
  {
    return !AreEqual(a, b);
  }

  public static bool AreEqual(in VertexColorTexture a, in VertexColorTexture b)
  {
    return a.TexCoord == b.TexCoord && a.Color == b.Color;
  }

  /// <summary>
  /// Unboxes baseShape, so passing an IVertexBuffer that is not a VertexColorTexture throws
  /// InvalidCastException.
  /// </summary>
  public VertexDelta Copy(IVertexBuffer baseShape)
  {
    return new VertexDelta((VertexColorTexture) baseShape, this);
  }

  /// <summary>
  /// Adds a displacement in place: Color0 of the delta offsets the color and TexCoord0 offsets the
  /// texture coordinate.
  /// </summary>
  public void AddDelta(in VertexDelta displacement)
  {
    Color += displacement.Color0;
    TexCoord += displacement.TexCoord0;
  }

  /// <summary>
  /// Only set 0 exists. Writes to any other index are ignored without error, while the getters
  /// throw ArgumentOutOfRangeException for them.
  /// </summary>
  void IVertexBuffer.SetVector4(int setIndex, Vector4 value)
  {
    if (setIndex != 0)
      return;
    Color = value;
  }

  void IVertexBuffer.SetVector2(int setIndex, Vector2 value)
  {
    if (setIndex != 0)
      return;
    TexCoord = value;
  }

  public Vector4 GetVector4(int setIndex)
  {
    switch (setIndex)
    {
      case 0:
        return Color;
      default:
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349147));
    }
  }

  public Vector2 GetVector2(int setIndex)
  {
    switch (setIndex)
    {
      case 0:
        return TexCoord;
      default:
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349142));
    }
  }

  void IVertexBuffer.Append(in VertexDelta displacement)
  {
    AddDelta(in displacement);
  }
}
