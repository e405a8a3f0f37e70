/*
 * Holds per-attribute sizes for position, texture coordinates, color and normal, plus a component
 * format and several flags. GetOffset picks the size for the attribute an accessor reports.
 * ResolveMode maps the format and access mode to a TransformKind, and GetComponentSize maps the
 * format to a fixed number.
 */
using System;

internal sealed class VertexLayout
{
	private int positionSize;

	private int texCoordSize;

	private int colorSize;

	private int normalSize;

	private ComponentKind4 componentFormat;

	private bool isNormalized;

	private bool isInterleaved;

	private bool isCached;

	/// <summary>
	/// Stays null until SetBufferOffset is given a value.
	/// </summary>
	private int? bufferOffset;

	/// <summary>
	/// Starts true, unlike the other flags, which start false.
	/// </summary>
	internal bool isEnabled = true;

	/// <summary>
	/// Defaults: position 14, texture coordinates 12, normal and color 10, format Pelvilia.
	/// </summary>
	public VertexLayout()
	{
		SetPositionSize(14);
		SetTexCoordSize(12);
		SetNormalSize(10);
		SetColorSize(10);
		SetComponentFormat(ComponentKind4.Pelvilia);
	}

	public int GetPositionSize()
	{
		return positionSize;
	}

	public void SetPositionSize(int value)
	{
		positionSize = value;
	}

	public int GetTexCoordSize()
	{
		return texCoordSize;
	}

	public void SetTexCoordSize(int value)
	{
		texCoordSize = value;
	}

	public int GetColorSize()
	{
		return colorSize;
	}

	public void SetColorSize(int value)
	{
		colorSize = value;
	}

	public int GetNormalSize()
	{
		return normalSize;
	}

	public void SetNormalSize(int value)
	{
		normalSize = value;
	}

	public ComponentKind4 GetComponentFormat()
	{
		return componentFormat;
	}

	public void SetComponentFormat(ComponentKind4 value)
	{
		componentFormat = value;
	}

	public bool GetIsNormalized()
	{
		return isNormalized;
	}

	public void SetIsNormalized(bool value)
	{
		isNormalized = value;
	}

	public bool GetIsInterleaved()
	{
		return isInterleaved;
	}

	public void SetIsInterleaved(bool value)
	{
		isInterleaved = value;
	}

	internal bool GetIsCached()
	{
		return isCached;
	}

	internal void SetIsCached(bool value)
	{
		isCached = value;
	}

	internal int? GetBufferOffset()
	{
		return bufferOffset;
	}

	internal void SetBufferOffset(int? value)
	{
		bufferOffset = value;
	}

	/// <summary>
	/// Checks run in a fixed order. None gives Invalid even for non-Read modes, and any mode other
	/// than Read gives Unsupported. A TexCoord accessor then gets Valid for any format except Xy,
	/// so TexCoord with Pelvilia gets Valid rather than Conditional. After that Xy gives Planar,
	/// Pelvilia gives Conditional, and the rest give Default. For example, Read on Position with
	/// Xyzw gives Default.
	/// </summary>
	internal TransformKind ResolveMode(AccessMode mode, DataAccessor accessor)
	{
		if (GetComponentFormat() == ComponentKind4.None)
		{
			return TransformKind.Invalid;
		}
		if (mode != AccessMode.Read)
		{
			return TransformKind.Unsupported;
		}
		if (accessor.Shape() == VertexAttribute2.TexCoord && GetComponentFormat() != ComponentKind4.Xy && GetComponentFormat() != ComponentKind4.None)
		{
			return TransformKind.Valid;
		}
		if (GetComponentFormat() == ComponentKind4.Xy)
		{
			return TransformKind.Planar;
		}
		if (GetComponentFormat() == ComponentKind4.Pelvilia)
		{
			return TransformKind.Conditional;
		}
		return TransformKind.Default;
	}

	internal int GetOffset(DataAccessor accessor)
	{
		// Returns the configured size for the reported attribute, e.g. 12 for TexCoord with the
		// defaults; any other attribute throws.
		return accessor.Shape() switch
		{
			VertexAttribute2.Color => GetColorSize(), 
			VertexAttribute2.Normal => GetNormalSize(), 
			VertexAttribute2.Position => GetPositionSize(), 
			VertexAttribute2.TexCoord => GetTexCoordSize(), 
			_ => throw new Exception(ResourceStrings2.GetString(-923580972)), 
		};
	}

	internal TransformKind GetStatus(DataAccessor val)
	{
		return TransformKind.Unsupported;
	}

	/// <summary>
	/// Unlisted formats fall back to the Pelvilia size, 7.
	/// </summary>
	internal int GetComponentSize()
	{
		switch (GetComponentFormat())
		{
		// None still maps to a nonzero size, 2, and Xyzw maps to 10.
		case ComponentKind4.None:
			return 2;
		case ComponentKind4.Xy:
			return 6;
		case ComponentKind4.Pelvilia:
			return 7;
		case ComponentKind4.Xyzw:
			return 10;
		default:
			return 7;
		}
	}

	internal int GetComponentCount()
	{
		return 3;
	}
}
