using System;
using System.Numerics;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;

#nullable disable

#pragma warning disable SA1307
#pragma warning disable SA1310
#pragma warning disable GDC810

/// <summary>
/// represents a morph target delta consisting of up to 2 color deltas and 2 texture coordinate deltas.
/// </summary>
internal struct VertexDelta : IVertexBuffer, IEquatable<VertexDelta>
{
    /// <summary>
    /// the delta of the first color.
    /// </summary>
    [VertexAttribute("COLOR_0DELTA", EncodingType.UNSIGNED_BYTE, true)]
    public Vector4 Color0Delta;

    /// <summary>
    /// the delta of the second color.
    /// </summary>
    [VertexAttribute("COLOR_1DELTA", EncodingType.UNSIGNED_BYTE, true)]
    public Vector4 Color1Delta;

    /// <summary>
    /// the delta of the first texture coordinate.
    /// </summary>
    [VertexAttribute("TEXCOORD_0DELTA")]
    public Vector2 TexCoord0Delta;

    /// <summary>
    /// the delta of the second texture coordinate.
    /// </summary>
    [VertexAttribute("TEXCOORD_1DELTA")]
    public Vector2 TexCoord1Delta;

    /// <summary>
    /// Number of color deltas in use, read back by GetVertexCount. Equality and hashing ignore it.
    /// </summary>
    private readonly int colorCount;

    /// <summary>
    /// Number of texture coordinate deltas in use, read back by GetStride. Equality and hashing
    /// ignore it.
    /// </summary>
    private readonly int texCoordCount;

    /// <summary>
    /// Initializes a new instance of the <see cref="VertexDelta"/> struct.
    /// </summary>
    /// <param name="template">The template.</param>
    public VertexDelta(IVertexBuffer template)
    {
        // The template's GetVertexCount is taken as its color count and GetStride as its texture
        // coordinate count.
        ArgumentGuard.NotNull(template, ResourceStrings2.GetString(-923359733));

        // A count above 2 is stored as is, but only indexes 0 and 1 are read from the template.
        this.colorCount = template.GetVertexCount();
        this.texCoordCount = template.GetStride();

        // With no colors both deltas stay zero. With one color only the first is read and the
        // second is zero.
        if (template.GetVertexCount() == 0)
        {
            this.Color0Delta = System.Numerics.Vector4.Zero;
            this.Color1Delta = System.Numerics.Vector4.Zero;
        }
        else if (template.GetVertexCount() == 1)
        {
            this.Color0Delta = template.GetVector4(0);
            this.Color1Delta = System.Numerics.Vector4.Zero;
        }
        else
        {
            this.Color0Delta = template.GetVector4(0);
            this.Color1Delta = template.GetVector4(1);
        }

        // Texture coordinates follow the same rule as colors: 0 gives two zeros, 1 reads only
        // index 0, and 2 or more reads indexes 0 and 1.
        if (template.GetStride() == 0)
        {
            this.TexCoord0Delta = System.Numerics.Vector2.Zero;
            this.TexCoord1Delta = System.Numerics.Vector2.Zero;
        }
        else if (template.GetStride() == 1)
        {
            this.TexCoord0Delta = template.GetVector2(0);
            this.TexCoord1Delta = System.Numerics.Vector2.Zero;
        }
        else
        {
            this.TexCoord0Delta = template.GetVector2(0);
            this.TexCoord1Delta = template.GetVector2(1);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="VertexDelta"/> struct.
    /// </summary>
    /// <param name="color0">The color0.</param>
    /// <param name="color1">The color1.</param>
    /// <param name="texcoord0">The texcoord0.</param>
    /// <param name="texcoord1">The texcoord1.</param>
    public VertexDelta(in Vector4 color0, in Vector4 color1, in Vector2 texcoord0, in Vector2 texcoord1)
    {
        // This constructor always reports two colors and two coordinate sets, even when the
        // vectors are zero.
        this.colorCount = 2;
        this.texCoordCount = 2;
        this.Color0Delta = color0;
        this.Color1Delta = color1;
        this.TexCoord0Delta = texcoord0;
        this.TexCoord1Delta = texcoord1;
    }

    /// <summary>
    /// The delta is target minus base. For example, v1 color (0.2, 0.2, 0.2, 1) and v2 color (0.5,
    /// 0.2, 0.2, 1) give (0.3, 0, 0, 0).
    /// </summary>
    internal VertexDelta(in Vector4Color v1, in Vector4Color v2)
    {
        this.colorCount = 1;
        this.texCoordCount = 0;

        this.Color0Delta = v2.Color - v1.Color;
        this.Color1Delta = System.Numerics.Vector4.Zero;
        this.TexCoord0Delta = System.Numerics.Vector2.Zero;
        this.TexCoord1Delta = System.Numerics.Vector2.Zero;
    }

    internal VertexDelta(in VertexColor v1, in VertexColor v2)
    {
        this.colorCount = 2;
        this.texCoordCount = 0;

        this.Color0Delta = v2.Color0 - v1.Color0;
        this.Color1Delta = v2.Color1 - v1.Color1;
        this.TexCoord0Delta = System.Numerics.Vector2.Zero;
        this.TexCoord1Delta = System.Numerics.Vector2.Zero;
    }

    internal VertexDelta(in TexCoordVertex v1, in TexCoordVertex v2)
    {
        this.colorCount = 0;
        this.texCoordCount = 1;

        this.Color0Delta = System.Numerics.Vector4.Zero;
        this.Color1Delta = System.Numerics.Vector4.Zero;
        this.TexCoord0Delta = v2.texCoord - v1.texCoord;
        this.TexCoord1Delta = System.Numerics.Vector2.Zero;
    }

    internal VertexDelta(in VertexTexCoords v1, in VertexTexCoords v2)
    {
        this.colorCount = 0;
        this.texCoordCount = 2;

        this.Color0Delta = System.Numerics.Vector4.Zero;
        this.Color1Delta = System.Numerics.Vector4.Zero;
        this.TexCoord0Delta = v2.TexCoord0 - v1.TexCoord0;
        this.TexCoord1Delta = v2.TexCoord1 - v1.TexCoord1;
    }

    internal VertexDelta(in VertexColorTexture v1, in VertexColorTexture v2)
    {
        this.colorCount = 1;
        this.texCoordCount = 1;

        this.Color0Delta = v2.Color - v1.Color;
        this.Color1Delta = System.Numerics.Vector4.Zero;
        this.TexCoord0Delta = v2.TexCoord - v1.TexCoord;
        this.TexCoord1Delta = System.Numerics.Vector2.Zero;
    }

    internal VertexDelta(in VertexColor2Texture v1, in VertexColor2Texture v2)
    {
        this.colorCount = 2;
        this.texCoordCount = 1;

        this.Color0Delta = v2.color0 - v1.color0;
        this.Color1Delta = v2.color1 - v1.color1;
        this.TexCoord0Delta = v2.texCoord0 - v1.texCoord0;
        this.TexCoord1Delta = System.Numerics.Vector2.Zero;
    }

    internal VertexDelta(in VertexColorTexture2 v1, in VertexColorTexture2 v2)
    {
        this.colorCount = 1;
        this.texCoordCount = 2;

        this.Color0Delta = v2.color0 - v1.color0;
        this.Color1Delta = System.Numerics.Vector4.Zero;
        this.TexCoord0Delta = v2.texCoord0 - v1.texCoord0;
        this.TexCoord1Delta = v2.texCoord1 - v1.texCoord1;
    }

    internal VertexDelta(in VertexColor2Texture2 v1, in VertexColor2Texture2 v2)
    {
        this.colorCount = 2;
        this.texCoordCount = 2;

        this.Color0Delta = v2.Color0 - v1.Color0;
        this.Color1Delta = v2.Color1 - v1.Color1;
        this.TexCoord0Delta = v2.TexCoord0 - v1.TexCoord0;
        this.TexCoord1Delta = v2.TexCoord1 - v1.TexCoord1;
    }

    /// <summary>
    /// Both deltas must report the same counts, or ArgumentException is thrown. The result is v2
    /// minus v1 for each component, and it keeps v1's counts.
    /// </summary>
    internal VertexDelta(in VertexDelta v1, in VertexDelta v2)
    {
        if (v1.GetVertexCount() != v2.GetVertexCount())
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923352960));
        }

        if (v1.GetStride() != v2.GetStride())
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923352990));
        }

        this.colorCount = v1.GetVertexCount();
        this.texCoordCount = v1.GetStride();

        this.Color0Delta = v2.Color0Delta - v1.Color0Delta;
        this.Color1Delta = v2.Color1Delta - v1.Color1Delta;
        this.TexCoord0Delta = v2.TexCoord0Delta - v1.TexCoord0Delta;
        this.TexCoord1Delta = v2.TexCoord1Delta - v1.TexCoord1Delta;
    }

    #region properties

    /// <summary>
    /// Gets the debugger display.
    /// </summary>
    /// <returns>
    /// The debugger display.
    /// </returns>
    private string DebuggerDisplay() => string.Format(ResourceStrings2.GetString(-923353024), this.Color0Delta, this.Color1Delta, this.TexCoord0Delta, this.TexCoord1Delta);

    #endregion

    #region API

    /// <summary>
    /// The tuple goes through the four-vector constructor, so the result always reports counts of 2
    /// and 2.
    /// </summary>
    public static implicit operator VertexDelta(in VertexColor2Texture2Tuple v)
    {
        return new VertexDelta(v.Color0, v.Color1, v.Coords0, v.Coords1);
    }

    /// <summary>
    /// Creates a delta with all components set to zero.
    /// </summary>
    /// <returns>
    /// The <see cref="VertexDelta" />.
    /// </returns>
    public static VertexDelta CreateZero()
    {
        // The counts are 2 and 2 because the four-vector constructor is used.
        return new VertexDelta(System.Numerics.Vector4.Zero, System.Numerics.Vector4.Zero, System.Numerics.Vector2.Zero, System.Numerics.Vector2.Zero);
    }

    /// <summary>
    /// gets the number of colors of the vertex.
    /// </summary>
    /// <returns>
    /// The <see cref="int" />.
    /// </returns>
    [System.Runtime.CompilerServices.SpecialName]
    public int GetVertexCount()
    {
        return this.colorCount;
    }

    /// <summary>
    /// gets the number of texture coordinate sets of the vertex.
    /// </summary>
    /// <returns>
    /// The <see cref="int" />.
    /// </returns>
    [System.Runtime.CompilerServices.SpecialName]
    public int GetStride()
    {
        return this.texCoordCount;
    }

    /// <summary>
    /// Gets the hash code.
    /// </summary>
    /// <returns>
    /// The <see cref="int" />.
    /// </returns>
    public override int GetHashCode()
    {
        // Only the four vectors are hashed, which matches AreEqual and keeps equal values with
        // equal hashes.
        return this.Color0Delta.GetHashCode() ^ this.Color1Delta.GetHashCode() ^ this.TexCoord0Delta.GetHashCode() ^ this.TexCoord1Delta.GetHashCode();
    }

    /// <summary>
    /// Determines whether the specified <see cref="object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        if (obj is VertexDelta other)
        {
            return AreEqual(this, other);
        }

        return false;
    }

    /// <summary>
    /// Determines whether the specified <see cref="VertexDelta" />, is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="VertexDelta" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="VertexDelta" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(VertexDelta other)
    {
        return AreEqual(this, other);
    }

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="a">a.</param>
    /// <param name="b">The b.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator ==(in VertexDelta a, in VertexDelta b)
    {
        return AreEqual(a, b);
    }

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="a">a.</param>
    /// <param name="b">The b.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator !=(in VertexDelta a, in VertexDelta b)
    {
        return !AreEqual(a, b);
    }

    /// <summary>
    /// Compares two instances of <see cref="VertexDelta" />.
    /// </summary>
    /// <param name="a">a.</param>
    /// <param name="b">b.</param>
    /// <returns>
    ///   <c>true</c> if the instances are identical; otherwise, <c>false</c>.
    /// </returns>
    public static bool AreEqual(in VertexDelta a, in VertexDelta b)
    {
        // Components are compared for exact float equality. The counts are not compared, so a
        // one-color delta equals a two-color delta when their vectors match.
        return a.Color0Delta == b.Color0Delta && a.Color1Delta == b.Color1Delta && a.TexCoord0Delta == b.TexCoord0Delta && a.TexCoord1Delta == b.TexCoord1Delta;
    }

    /// <summary>
    /// Subtracts the specified other.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <returns>
    /// The <see cref="VertexDelta" />.
    /// </returns>
    public VertexDelta Copy(IVertexBuffer other)
    {
        // The cast throws InvalidCastException if other is not a VertexDelta. The result is this
        // minus other, and unequal counts throw ArgumentException.
        var oth = (VertexDelta)other;
        return new VertexDelta(oth, this);
    }

    /// <summary>
    /// Adds another morph target delta.
    /// </summary>
    /// <param name="other">The other.</param>
    public void Accumulate(in VertexDelta other)
    {
        // Adds each component. The counts of this instance are left unchanged.
        this.Color0Delta += other.Color0Delta;
        this.Color1Delta += other.Color1Delta;
        this.TexCoord0Delta += other.TexCoord0Delta;
        this.TexCoord1Delta += other.TexCoord1Delta;
    }

    /// <summary>
    /// Through the interface a boxed copy is changed, not the caller's original struct variable.
    /// </summary>
    void IVertexBuffer.SetVector4(int index, Vector4 value)
    {
        this.SetColor(index, value);
    }

    private void SetColor(int index, Vector4 value)
    {
        // Indexes other than 0 and 1 are ignored without error, unlike GetVector4, which throws.
        if (index == 0)
        {
            this.Color0Delta = value;
        }

        if (index == 1)
        {
            this.Color1Delta = value;
        }
    }

    void IVertexBuffer.SetVector2(int index, Vector2 value)
    {
        this.SetTexCoord(index, value);
    }

    private void SetTexCoord(int index, Vector2 value)
    {
        if (index == 0)
        {
            this.TexCoord0Delta = value;
        }

        if (index == 1)
        {
            this.TexCoord1Delta = value;
        }
    }

    /// <summary>
    /// gets the color delta at the given index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>
    /// The <see cref="System.Numerics.Vector4" />.
    /// </returns>
    /// <exception cref="System.ArgumentOutOfRangeException">thrown when index are outside the valid range.</exception>
    public System.Numerics.Vector4 GetVector4(int index)
    {
        // Indexes 0 and 1 are always valid whatever colorCount says. An unused slot returns its
        // zero vector.
        if (index == 0)
        {
            return this.Color0Delta;
        }

        if (index == 1)
        {
            return this.Color1Delta;
        }

        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923353067));
    }

    /// <summary>
    /// gets the texture coordinate delta at the given index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>
    /// The <see cref="System.Numerics.Vector2" />.
    /// </returns>
    /// <exception cref="System.ArgumentOutOfRangeException">
    /// Only indices 0 and 1 are valid for two texture coordinate sets.
    /// </exception>
    public System.Numerics.Vector2 GetVector2(int index)
    {
        if (index == 0)
        {
            return this.TexCoord0Delta;
        }

        if (index == 1)
        {
            return this.TexCoord1Delta;
        }

        throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923353062));
    }

    /// <summary>
    /// Append adds the delta into this one rather than storing it separately.
    /// </summary>
    void IVertexBuffer.Append(in VertexDelta delta)
    {
        this.Accumulate(delta);
    }
    #endregion
}
