/*
 * Holds codec settings as private fields behind Get/Set method pairs, with no validation, defaults
 * or links between fields, so callers fill it in field by field and read back exactly what they
 * stored.
 */
using System.Collections.Generic;

internal sealed class ImageCodecParameters
{
	private int width;

	private int height;

	private int quality;

	private int channels;

	private uint startOffset;

	private uint byteLength;

	private uint checksum;

	/// <summary>
	/// The list fields and the components array keep the reference they are given, so changes a
	/// caller makes to the list after setting it show through the getter.
	/// </summary>
	private System.Collections.Generic.IList<int> indices;

	private System.Collections.Generic.IList<float> weights;

	private uint flags;

	private uint entryCount;

	private ScanComponent[] components;

	/// <summary>
	/// A new instance has zero in every numeric field and null in both lists and the components
	/// array until their setters run.
	/// </summary>
	public ImageCodecParameters()
	{
	}

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	public int GetHeight()
	{
		return height;
	}

	public void SetHeight(int value)
	{
		height = value;
	}

	public int GetQuality()
	{
		return quality;
	}

	public void SetQuality(int value)
	{
		quality = value;
	}

	public int GetChannels()
	{
		return channels;
	}

	public void SetChannels(int value)
	{
		channels = value;
	}

	public uint GetStartOffset()
	{
		return startOffset;
	}

	public void SetStartOffset(uint value)
	{
		startOffset = value;
	}

	public uint GetByteLength()
	{
		return byteLength;
	}

	public void SetByteLength(uint value)
	{
		byteLength = value;
	}

	public uint GetChecksum()
	{
		return checksum;
	}

	public void SetChecksum(uint value)
	{
		checksum = value;
	}

	public System.Collections.Generic.IList<int> GetIndices()
	{
		return indices;
	}

	public void SetIndices(System.Collections.Generic.IList<int> value)
	{
		indices = value;
	}

	public uint GetEntryCount()
	{
		return entryCount;
	}

	public void SetEntryCount(uint value)
	{
		entryCount = value;
	}

	public ScanComponent[] GetComponents()
	{
		return components;
	}

	public void SetComponents(ScanComponent[] value)
	{
		components = value;
	}

	public uint GetFlags()
	{
		return flags;
	}

	public void SetFlags(uint value)
	{
		flags = value;
	}

	public System.Collections.Generic.IList<float> GetWeights()
	{
		return weights;
	}

	/// <summary>
	/// This overload takes a float list and writes weights, not indices; overload resolution on the
	/// argument's element type decides which field a SetIndices call fills.
	/// </summary>
	public void SetIndices(System.Collections.Generic.IList<float> value)
	{
		weights = value;
	}
}
