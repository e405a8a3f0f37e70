/*
 * Holds a header's width, height, scale and byte data through get/set pairs with no validation.
 * SetData stores the given list reference as is, so later changes to that list show through
 * GetData.
 */
using System.Collections.Generic;

internal sealed class FileHeaderInfo2
{
	public uint GetWidth()
	{
		return this.width;
	}

	public void SetWidth(uint value)
	{
		this.width = value;
	}

	public uint GetHeight()
	{
		return this.height;
	}

	public void SetHeight(uint value)
	{
		this.height = value;
	}

	public double GetScale()
	{
		return this.scale;
	}

	public void SetScale(double value)
	{
		this.scale = value;
	}

	public IList<byte> GetData()
	{
		return this.data;
	}

	public void SetData(IList<byte> value)
	{
		this.data = value;
	}

	private uint width;

	private uint height;

	private double scale;

	private IList<byte> data;
}
