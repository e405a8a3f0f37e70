/*
 * Holds three private arrays read by byte index. Each getter throws ArgumentOutOfRangeException
 * when the index is at or past the array's length.
 */
using System;

internal sealed partial class ObjectTables
{
	private ColorData2[] GetColorData()
	{
		return colorData;
	}

	private void SetColorData(ColorData2[] value)
	{
		colorData = value;
	}

	private RunLengthRegion[] GetRegions()
	{
		return regions;
	}

	private void SetRegions(RunLengthRegion[] value)
	{
		regions = value;
	}

	private LayerCache[] GetLayerCaches()
	{
		return layerCaches;
	}

	private void SetLayerCaches(LayerCache[] value)
	{
		layerCaches = value;
	}

	internal ColorData2 GetFirstItem(byte index)
	{
		if (index >= GetColorData().Length)
		{
			throw new ArgumentOutOfRangeException();
		}
		return GetColorData()[index];
	}

	/// <summary>
	/// GetThirdItem reads layerCaches, while GetSecondItem reads regions.
	/// </summary>
	internal LayerCache GetThirdItem(byte index)
	{
		if (index >= GetLayerCaches().Length)
		{
			throw new ArgumentOutOfRangeException();
		}
		return GetLayerCaches()[index];
	}

	internal RunLengthRegion GetSecondItem(byte index)
	{
		if (index >= GetRegions().Length)
		{
			throw new ArgumentOutOfRangeException();
		}
		return GetRegions()[index];
	}

	internal byte GetFirstTableCount()
	{
		// The length is cast to byte, so 256 items would report 0, and indexes above 255 cannot be
		// requested.
		return (byte)GetColorData().Length;
	}

	private ColorData2[] colorData;

	private RunLengthRegion[] regions;

	private LayerCache[] layerCaches;
}
