/*
 * Vertex layout of two colours and one texture coordinate. Through IVertexBuffer, the colours are
 * Vector4 slots 0 and 1 and the texture coordinate is Vector2 slot 0. The struct gives value
 * equality and supports morph targets. Copy records the difference from a base vertex as a
 * VertexDelta, and AddMorphDelta or Append adds such a delta back field by field.
 */
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;
using System;
using System.Numerics;

internal struct VertexColor2Texture : IVertexBuffer, IEquatable<VertexColor2Texture>
{
	/// <summary>
	/// Both colour attributes are declared with UNSIGNED_BYTE encoding, while TEXCOORD_0 uses the
	/// attribute's default.
	/// </summary>
	[VertexAttribute("COLOR_0", EncodingType.UNSIGNED_BYTE, true)]
	public Vector4 color0;
	[VertexAttribute("COLOR_1", EncodingType.UNSIGNED_BYTE, true)]
	public Vector4 color1;
	[VertexAttribute("TEXCOORD_0")]
	public Vector2 texCoord0;

	public VertexColor2Texture(Vector4 color0, Vector4 color1, Vector2 texCoord0)
	{
		this.color0 = color0;
		this.color1 = color1;
		this.texCoord0 = texCoord0;
	}

	/// <summary>
	/// Slots that the source does not have fall back to Vector4.One for each colour and
	/// Vector2.Zero for the texture coordinate.
	/// </summary>
	public VertexColor2Texture(IVertexBuffer other)
	{
		ArgumentGuard.NotNull(other, ResourceStrings2.GetString(-923359733));
		color0 = ((other.GetVertexCount() > 0) ? other.GetVector4(0) : Vector4.One);
		color1 = ((other.GetVertexCount() > 1) ? other.GetVector4(1) : Vector4.One);
		texCoord0 = ((other.GetStride() > 0) ? other.GetVector2(0) : Vector2.Zero);
	}

	private string GetDebuggerDisplay()
	{
		return VertexFormatter.Format(this);
	}

	public static implicit operator VertexColor2Texture(VertexColor2TextureTuple tuple)
	{
		return new VertexColor2Texture(tuple.Color0, tuple.Color1, tuple.Coords);
	}

	/// <summary>
	/// Two Vector4 slots, matching the indices that GetVector4 accepts.
	/// </summary>
	public int GetVertexCount()
	{
		return 2;
	}

	public int GetStride()
	{
		return 1;
	}

	/// <summary>
	/// The XOR hash matches AreEqual, because equal fields give equal hashes.
	/// </summary>
	public override int GetHashCode()
	{
		return color0.GetHashCode() ^ color1.GetHashCode() ^ texCoord0.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		if (obj is VertexColor2Texture)
		{
			VertexColor2Texture other = (VertexColor2Texture)obj;
			return AreEqual(in this, in other);
		}
		return false;
	}

	public bool Equals(VertexColor2Texture other)
	{
		return AreEqual(in this, in other);
	}

	/// <summary>
	/// The in parameters pass the struct by read-only reference, so no copy is made.
	/// </summary>
	public static bool operator ==(in VertexColor2Texture left, in VertexColor2Texture right)
	{
		return AreEqual(in left, in right);
	}

	public static bool operator !=(in VertexColor2Texture left, in VertexColor2Texture right)
	{
		return !AreEqual(in left, in right);
	}

	public static bool AreEqual(in VertexColor2Texture left, in VertexColor2Texture right)
	{
		return left.color0 == right.color0 && left.color1 == right.color1 && left.texCoord0 == right.texCoord0;
	}

	public VertexDelta Copy(IVertexBuffer other)
	{
		// other must be a boxed VertexColor2Texture, or the cast fails.
		VertexColor2Texture baseVertex = (VertexColor2Texture)other;
		return new VertexDelta(in baseVertex, in this);
	}

	public void AddMorphDelta(in VertexDelta delta)
	{
		color0 += delta.Color0Delta;
		color1 += delta.Color1Delta;
		texCoord0 += delta.TexCoord0Delta;
	}

	/// <summary>
	/// Indices other than 0 and 1 are silently ignored, whereas GetVector4 throws for them.
	/// </summary>
	void IVertexBuffer.SetVector4(int index, Vector4 value)
	{
		if (index == 0)
		{
			color0 = value;
		}
		if (index == 1)
		{
			color1 = value;
		}
	}

	void IVertexBuffer.SetVector2(int index, Vector2 value)
	{
		if (index == 0)
		{
			texCoord0 = value;
		}
	}

	public Vector4 GetVector4(int index)
	{
		if (index == 0)
		{
			return color0;
		}
		if (index == 1)
		{
			return color1;
		}
		throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349154));
	}

	public Vector2 GetVector2(int index)
	{
		if (index != 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923349213));
		}
		return texCoord0;
	}

	void IVertexBuffer.Append(in VertexDelta delta)
	{
		AddMorphDelta(in delta);
	}
}
