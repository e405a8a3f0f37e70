/*
 * Represents a GLB vertex with two colours and two texture coordinates. It can be built from four
 * values, from a tuple, or from another IVertexBuffer. The Vector4 accessors address Color0 and
 * Color1 by index 0 or 1, and the Vector2 accessors address TexCoord0 and TexCoord1 the same way.
 * Copy pairs another vertex with this one in a VertexDelta, and AddDelta adds a delta's four
 * components back onto the fields.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;

#nullable disable
internal struct VertexColor2Texture2 : IVertexBuffer, IEquatable<VertexColor2Texture2>
{
    /// <summary>
    /// Both colours are declared with unsigned-byte encoding. The texture coordinates use the
    /// attribute's default encoding.
    /// </summary>
    [VertexAttribute("COLOR_0", ZenviNor.FileFormats.GLB.EncodingType.UNSIGNED_BYTE, true)]
    public Vector4 Color0;

    [VertexAttribute("COLOR_1", ZenviNor.FileFormats.GLB.EncodingType.UNSIGNED_BYTE, true)]
    public Vector4 Color1;

    [VertexAttribute("TEXCOORD_0")]
    public Vector2 TexCoord0;

    [VertexAttribute("TEXCOORD_1")]
    public Vector2 TexCoord1;

    public VertexColor2Texture2(Vector4 a, Vector4 b, Vector2 c, Vector2 g)
    {
        Color0 = a;
        Color1 = b;
        TexCoord0 = c;
        TexCoord1 = g;
    }

    public VertexColor2Texture2(IVertexBuffer source)
    {
        ArgumentGuard.NotNull(source, ResourceStrings2.GetString(-923359733));
        // The source's GetVertexCount decides how many colours are taken from it, and its
        // GetStride decides how many texture coordinates. Missing colours default to (1,1,1,1) and
        // missing coordinates to zero. For example, a source that reports a count of 1 and a
        // stride of 0 yields its own Color0, Color1 = (1,1,1,1) and both coordinates zero.
        Color0 = source.GetVertexCount() > 0 ? source.GetVector4(0) : Vector4.One;
        Color1 = source.GetVertexCount() > 1 ? source.GetVector4(1) : Vector4.One;
        TexCoord0 = source.GetStride() > 0 ? source.GetVector2(0) : Vector2.Zero;
        TexCoord1 = source.GetStride() > 1 ? source.GetVector2(1) : Vector2.Zero;
    }

    private string GetDebuggerDisplay() => VertexFormatter.Format(this);

    public static implicit operator VertexColor2Texture2(VertexColor2Texture2Tuple tuple)
    {
        return new VertexColor2Texture2(tuple.Color0, tuple.Color1, tuple.TexCoord0, tuple.TexCoord1);
    }

    /// <summary>
    /// Both counts are fixed at 2, so copying from another instance of this type keeps all four
    /// fields.
    /// </summary>
    [SpecialName]
    public int GetVertexCount() => 2;

    [SpecialName]
    public int GetStride() => 2;

    public override int GetHashCode()
    {
        return Color0.GetHashCode() ^ Color1.GetHashCode() ^ TexCoord0.GetHashCode() ^ TexCoord1.GetHashCode();
    }

    public override bool Equals(object obj) => obj is VertexColor2Texture2 other && AreEqual(in this, in other);

    public bool Equals(VertexColor2Texture2 other) => AreEqual(in this, in other);

    public static bool operator ==(in VertexColor2Texture2 a, in VertexColor2Texture2 b) => AreEqual(a, b);

    public static bool operator !=(in VertexColor2Texture2 a, in VertexColor2Texture2 b) => !AreEqual(a, b);

    public static bool AreEqual(in VertexColor2Texture2 a, in VertexColor2Texture2 b)
    {
        // Each component is compared exactly, with no tolerance.
        if (!(a.Color0 == b.Color0) || !(a.Color1 == b.Color1) || !(a.TexCoord0 == b.TexCoord0))
            return false;
        return a.TexCoord1 == b.TexCoord1;
    }

    public VertexDelta Copy(IVertexBuffer other)
    {
        // The other buffer must be a VertexColor2Texture2. A null or differently typed buffer
        // makes this cast throw.
        VertexColor2Texture2 b = (VertexColor2Texture2) other;
        // The other vertex is passed first and this one second, so the meaning of the resulting
        // delta depends on this argument order.
        return new VertexDelta(in b, in this);
    }

    void IVertexBuffer.Append(in VertexDelta delta) => AddDelta(in delta);

    public void AddDelta(in VertexDelta delta)
    {
        // Each field has the matching component of the delta added to it, which changes this
        // instance in place.
        Color0 += delta.Color0Delta;
        Color1 += delta.Color1Delta;
        TexCoord0 += delta.TexCoord0Delta;
        TexCoord1 += delta.TexCoord1Delta;
    }

    void IVertexBuffer.SetVector4(int index, Vector4 value)
    {
        // Indices other than 0 and 1 are silently ignored here, although GetVector4 throws for
        // them.
        if (index == 0) Color0 = value;
        if (index != 1) return;
        Color1 = value;
    }

    void IVertexBuffer.SetVector2(int index, Vector2 value)
    {
        // As with SetVector4, any index other than 0 or 1 changes nothing.
        if (index == 0) TexCoord0 = value;
        if (index != 1) return;
        TexCoord1 = value;
    }

    public Vector4 GetVector4(int index)
    {
        if (index == 0) return Color0;
        if (index == 1) return Color1;
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349208));
    }

    public Vector2 GetVector2(int index)
    {
        if (index == 0) return TexCoord0;
        if (index == 1) return TexCoord1;
        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349187));
    }
}
