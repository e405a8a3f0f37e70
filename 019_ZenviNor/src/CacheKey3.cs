/*
 * Holds a layout, width, height, palette and transform behind plain getters and setters, and gives
 * value equality over them together with the base state checked by IsSameAs. Equals and
 * GetHashCode use the same five fields.
 */
using System;

internal sealed class CacheKey3 : StyleBase2
{
	private GridBox layout;

	private uint width;

	private uint height;

	private PaletteKind palette;

	private BlockData transform;

	internal GridBox GetLayout()
	{
		return layout;
	}

	internal void SetLayout(GridBox value)
	{
		layout = value;
	}

	internal uint GetWidth()
	{
		return width;
	}

	internal void SetWidth(uint value)
	{
		width = value;
	}

	internal uint GetHeight()
	{
		return height;
	}

	internal void SetHeight(uint value)
	{
		height = value;
	}

	internal PaletteKind GetPalette()
	{
		return palette;
	}

	internal void SetPalette(PaletteKind value)
	{
		palette = value;
	}

	internal BlockData GetTransform()
	{
		return transform;
	}

	internal void SetTransform(BlockData value)
	{
		transform = value;
	}

	/// <summary>
	/// Layout and transform go through object.Equals, so two null references count as equal, while
	/// width, height and palette compare by value.
	/// </summary>
	protected bool IsEqualTo(CacheKey3 other)
	{
		CacheKey3 current = this;
		if (IsSameAs(other) && object.Equals(current.layout, other.layout) && current.width == other.width && current.height == other.height && current.palette == other.palette)
		{
			return object.Equals(current.transform, other.transform);
		}
		return false;
	}

	/// <summary>
	/// The exact runtime type check rejects objects of any other type before the cast, and
	/// reference identity short-circuits to true.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return IsEqualTo((CacheKey3)obj);
	}

	/// <summary>
	/// Multiplies the running hash by 397 and XORs in each field in turn, starting from the base
	/// hash; a null layout or transform contributes 0.
	/// </summary>
	public override int GetHashCode()
	{
		return (((((base.GetHashCode() * 397 ^ ((layout != null) ? layout.GetHashCode() : 0)) * 397 ^ width.GetHashCode()) * 397 ^ height.GetHashCode()) * 397 ^ palette.GetHashCode()) * 397 ^ ((transform != null) ? transform.GetHashCode() : 0));
	}
}
