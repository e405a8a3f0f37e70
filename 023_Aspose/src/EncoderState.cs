/*
 * Holds the settings of an image encoding pass: size, bit depth, precision, component count,
 * level, Huffman table, scan options, components and two per-component factor arrays. They sit
 * behind plain getters and setters. ComputeScales derives per-component sample counts from the
 * factor arrays and the image size. Both arrays and the component count must therefore be set
 * before it runs, and each call replaces the sample arrays.
 */
using System;

internal sealed class EncoderState
{
	private int width;
	private int height;
	private int bitDepth;
	private int precision;
	private int componentCount;
	private int level;
	private HuffmanTable2 table;
	private Options scanInfo;
	private ComponentInfo components;
	private byte[] lumaQuant;
	private byte[] chromaQuant;
	private byte maxLuma;
	private byte maxChroma;
	private int[] lumaSamples;
	private int[] chromaSamples;

	public EncoderState()
	{
	}

	public IntRect GetBounds()
	{
		return new IntRect(0, 0, this.GetWidth(), this.GetHeight());
	}

	/// <summary>
	/// Takes the larger of the component count and the bit depth rounded up to bytes: 3 components
	/// at depth 8 give 3, and 1 component at depth 16 gives 2.
	/// </summary>
	public int GetRowBytes()
	{
		return Math.Max(this.GetComponentCount(), (this.GetBitDepth() + 7) / 8);
	}

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int d)
	{
		width = d;
	}

	public int GetHeight()
	{
		return height;
	}

	public void SetHeight(int d)
	{
		height = d;
	}

	public int GetBitDepth()
	{
		return bitDepth;
	}

	public void SetBitDepth(int d)
	{
		bitDepth = d;
	}

	public int GetPrecision()
	{
		return precision;
	}

	public void SetPrecision(int d)
	{
		precision = d;
	}

	public int GetComponentCount()
	{
		return componentCount;
	}

	public void SetComponentCount(int d)
	{
		componentCount = d;
	}

	public int GetLevel()
	{
		return level;
	}

	public void SetLevel(int d)
	{
		level = d;
	}

	public HuffmanTable2 GetTable()
	{
		return table;
	}

	public void SetTable(HuffmanTable2 d)
	{
		table = d;
	}

	public Options GetScanInfo()
	{
		return this.scanInfo;
	}

	public void SetScanInfo(Options d)
	{
		this.scanInfo = d;
	}

	public ComponentInfo GetComponents()
	{
		return this.components;
	}

	public void SetComponents(ComponentInfo d)
	{
		this.components = d;
	}

	public byte[] GetLumaQuant()
	{
		return this.lumaQuant;
	}

	public void SetLumaQuant(byte[] d)
	{
		this.lumaQuant = d;
	}

	public byte[] GetChromaQuant()
	{
		return this.chromaQuant;
	}

	public void SetChromaQuant(byte[] d)
	{
		this.chromaQuant = d;
	}

	public byte GetMaxLuma()
	{
		return this.maxLuma;
	}

	public void SetMaxLuma(byte d)
	{
		this.maxLuma = d;
	}

	public byte GetMaxChroma()
	{
		return this.maxChroma;
	}

	public void SetMaxChroma(byte d)
	{
		this.maxChroma = d;
	}

	public int[] GetLumaSamples()
	{
		return this.lumaSamples;
	}

	public void SetLumaSamples(int[] d)
	{
		this.lumaSamples = d;
	}

	public int[] GetChromaSamples()
	{
		return this.chromaSamples;
	}

	public void SetChromaSamples(int[] d)
	{
		this.chromaSamples = d;
	}

	/// <summary>
	/// Finds the largest entry in each factor array, then sets samples to ceil(factor * size /
	/// largest). For width 100 and luma factors {2,1,1}, the largest is 2, giving {100,50,50}.
	/// Heights use the chroma array the same way.
	/// </summary>
	public void ComputeScales()
	{
		int maxWidth = 0, maxHeight = 0;
		for (int i = 0; i < this.GetComponentCount(); i++)
		{
			if (this.GetLumaQuant()[i] > maxWidth)
			{
				maxWidth = this.GetLumaQuant()[i];
			}
			if (this.GetChromaQuant()[i] > maxHeight)
			{
				maxHeight = this.GetChromaQuant()[i];
			}
		}

		// Storing the maxima as bytes loses nothing, because they come from byte arrays.
		this.SetMaxLuma((byte)maxWidth);
		this.SetMaxChroma((byte)maxHeight);
		this.SetLumaSamples(new int[this.GetComponentCount()]);
		this.SetChromaSamples(new int[this.GetComponentCount()]);
		for (int i = 0; i < this.GetComponentCount(); i++)
		{
			this.GetLumaSamples()[i] = IntMath.DivideCeiling(this.GetLumaQuant()[i] * this.GetWidth(), maxWidth);
			this.GetChromaSamples()[i] = IntMath.DivideCeiling(this.GetChromaQuant()[i] * this.GetHeight(), maxHeight);
		}
	}
}
