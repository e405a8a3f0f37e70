/*
 * Stores a 3D array whose allocated extents are larger than the logical sizes, so callers index
 * with logical coordinates that the indexer shifts by fixed offsets into the padded array. Each
 * padded axis is size times scale plus 6, with X padding optional. Offsets are 3, or half the
 * padded extent when centered, which lets negative coordinates land inside the array.
 */
using System;

internal sealed class Grid3D<T>
{
	private T[,,] data;

	private readonly int offsetX;

	private readonly int offsetY;

	private readonly int offsetZ;

	private readonly int paddedX;

	private readonly int paddedY;

	private readonly int paddedZ;

	private readonly int sizeX;

	private readonly int sizeY;

	private readonly int sizeZ;

	public T this[int x, int y, int z]
	{
		get
		{
			// The checked block makes the offset addition throw on overflow instead of wrapping; a
			// coordinate outside the padded range still throws IndexOutOfRangeException from the
			// array.
			checked
			{
				return data[x + offsetX, y + offsetY, z + offsetZ];
			}
		}
		set
		{
			checked
			{
				data[x + offsetX, y + offsetY, z + offsetZ] = value;
			}
		}
	}

	/// <summary>
	/// Example: sizeX 10 with scale 3 gives paddedX 36; centered puts offsetX at 18, so x runs from
	/// -18 to 17, otherwise offsetX is 3 and x runs from -3 to 32.
	/// </summary>
	public Grid3D(int sizeX, int sizeY, int sizeZ, int scale = 3, bool centered = false, bool padX = true)
	{
		this.sizeX = sizeX;
		this.sizeY = sizeY;
		this.sizeZ = sizeZ;
		paddedX = (padX ? checked(sizeX * scale + 6) : sizeX);
		paddedY = checked(sizeY * scale + 6);
		paddedZ = checked(sizeZ * scale + 6);
		if (centered)
		{
			offsetX = (padX ? (paddedX / 2) : 0);
			offsetY = paddedY / 2;
			offsetZ = paddedZ / 2;
		}
		else
		{
			offsetX = (padX ? 3 : 0);
			// Sets offsetZ to 3 and then offsetY to that same value.
			offsetY = (offsetZ = 3);
		}
		data = new T[paddedX, paddedY, paddedZ];
	}

	internal Grid3D(T[,,] data, int offsetX, int offsetY, int offsetZ, int paddedX, int paddedY, int paddedZ, int sizeX, int sizeY, int sizeZ)
	{
		this.data = data;
		this.offsetX = offsetX;
		this.offsetY = offsetY;
		this.offsetZ = offsetZ;
		this.paddedX = paddedX;
		this.paddedY = paddedY;
		this.paddedZ = paddedZ;
		this.sizeX = sizeX;
		this.sizeY = sizeY;
		this.sizeZ = sizeZ;
	}

	public int GetSizeX()
	{
		return sizeX;
	}

	public int GetSizeY()
	{
		return sizeY;
	}

	public int GetSizeZ()
	{
		return sizeZ;
	}

	public T[,,] GetData()
	{
		return data;
	}

	public void SetData(T[,,] value)
	{
		// Only the total element count is compared, not each dimension, so a replacement array is
		// accepted whenever its Length matches.
		if (data.Length != value.Length)
		{
			throw new NotSupportedException();
		}
		data = value;
	}

	public int GetPaddedX()
	{
		return paddedX;
	}

	public int GetPaddedY()
	{
		return paddedY;
	}

	public int GetPaddedZ()
	{
		return paddedZ;
	}
}
