/*
 * Mutable holder for JPEG 2000 encoder settings and working buffers, such as tile layout, counts,
 * progression order, coefficient, scale and step arrays, code blocks and encoded output. Most
 * values are exposed through plain getter and setter pairs. Weights, bands and quantization start
 * as preallocated arrays that callers fill in place. Dispose drops the buffer, GetValue returns a
 * shallow copy, and Reset clears only a subset of the fields.
 */
using System;

internal sealed class Jpeg2000EncoderState : IBoxed, ArrayValueBase<byte[]>, IDisposable
{
	private uint tileIndex;

	private SelneNo.FileFormats.Jpeg2000.OpenJpeg.ProgressionOrder progressionOrder;

	private uint componentCount;

	private uint resolutionCount;

	private uint layerCount;

	private uint precinctSize;

	private byte[] encodedData;

	private byte[] headerData;

	private CodecState2[] tiles;

	private uint tileCount;

	private byte[] buffer;

	private double[] coefficients;

	private float[] scales;

	private float[] steps;

	private CodecState3[] codeblocks;

	private uint codeblockCount;

	private TileLayout[] components;

	private uint precinctCount;

	private uint xOffset;

	private uint yOffset;

	private uint tileWidth;

	private uint tileHeight;

	private uint alignment;

	private string[] labels;

	/// <summary>
	/// GetWeights returns this same 100-element array, so callers write weights into it directly.
	/// </summary>
	private readonly float[] weights = new float[100];

	/// <summary>
	/// Fixed at 32 slots, all null until callers fill them through GetBands.
	/// </summary>
	private readonly Jpeg2000Parameters[] bands = new Jpeg2000Parameters[32];

	/// <summary>
	/// Starts with 100 elements, but Reset sets it to null, so GetQuantization can return null
	/// afterwards.
	/// </summary>
	private float[] quantization = new float[100];

	/// <summary>
	/// Starts at 1 while the other counters start at zero, and Reset does not touch it.
	/// </summary>
	private uint scaleExponent = 1u;

	/// <summary>
	/// Starts true, and Reset sets it to false.
	/// </summary>
	private bool isEnabled = true;

	public Jpeg2000EncoderState()
	{
	}

	public uint GetTileIndex()
	{
		return tileIndex;
	}

	public void SetTileIndex(uint a)
	{
		this.tileIndex = a;
	}

	public SelneNo.FileFormats.Jpeg2000.OpenJpeg.ProgressionOrder GetProgressionOrder()
	{
		return progressionOrder;
	}

	public void SetProgressionOrder(SelneNo.FileFormats.Jpeg2000.OpenJpeg.ProgressionOrder A_1)
	{
		this.progressionOrder = A_1;
	}

	public uint GetComponentCount()
	{
		return componentCount;
	}

	public void SetComponentCount(uint a)
	{
		this.componentCount = a;
	}

	public uint GetResolutionCount()
	{
		return resolutionCount;
	}

	public void SetResolutionCount(uint a)
	{
		this.resolutionCount = a;
	}

	public uint GetLayerCount()
	{
		return layerCount;
	}

	public void SetLayerCount(uint a)
	{
		this.layerCount = a;
	}

	public float[] GetWeights()
	{
		return weights;
	}

	public uint GetPrecinctSize()
	{
		return precinctSize;
	}

	public void SetPrecinctSize(uint a)
	{
		this.precinctSize = a;
	}

	public Jpeg2000Parameters[] GetBands()
	{
		return bands;
	}

	public byte[] GetEncodedData()
	{
		return encodedData;
	}

	public void SetEncodedData(byte[] a)
	{
		this.encodedData = a;
	}

	public byte[] GetHeaderData()
	{
		return headerData;
	}

	public void SetHeaderData(byte[] a)
	{
		this.headerData = a;
	}

	public float[] GetQuantization()
	{
		return quantization;
	}

	/// <summary>
	/// This setter is private, so outside this class quantization values change only by writing
	/// into the array from GetQuantization.
	/// </summary>
	private void SetQuantization(float[] a)
	{
		this.quantization = a;
	}

	public CodecState2[] GetTiles()
	{
		return tiles;
	}

	public void SetTiles(CodecState2[] a)
	{
		this.tiles = a;
	}

	public uint GetTileCount()
	{
		return tileCount;
	}

	public void SetTileCount(uint a)
	{
		this.tileCount = a;
	}

	public byte[] GetBuffer()
	{
		return buffer;
	}

	public void SetBuffer(byte[] a)
	{
		this.buffer = a;
	}

	public double[] GetCoefficients()
	{
		return coefficients;
	}

	public void SetCoefficients(double[] A_1)
	{
		this.coefficients = A_1;
	}

	public float[] GetScales()
	{
		return scales;
	}

	public void SetScales(float[] a)
	{
		this.scales = a;
	}

	public float[] GetSteps()
	{
		return steps;
	}

	public void SetSteps(float[] a)
	{
		this.steps = a;
	}

	public CodecState3[] GetCodeblocks()
	{
		return codeblocks;
	}

	public void SetCodeblocks(CodecState3[] a)
	{
		this.codeblocks = a;
	}

	public uint GetCodeblockCount()
	{
		return codeblockCount;
	}

	public void SetCodeblockCount(uint a)
	{
		this.codeblockCount = a;
	}

	public TileLayout[] GetComponents()
	{
		return components;
	}

	public void SetComponents(TileLayout[] A_1)
	{
		this.components = A_1;
	}

	public uint GetPrecinctCount()
	{
		return precinctCount;
	}

	public void SetPrecinctCount(uint a)
	{
		this.precinctCount = a;
	}

	public uint GetScaleExponent()
	{
		return scaleExponent;
	}

	public void SetScaleExponent(uint a)
	{
		this.scaleExponent = a;
	}

	public bool GetIsEnabled()
	{
		return isEnabled;
	}

	public void SetIsEnabled(bool a)
	{
		this.isEnabled = a;
	}

	public uint GetXOffset()
	{
		return xOffset;
	}

	public void SetXOffset(uint a)
	{
		this.xOffset = a;
	}

	public uint GetYOffset()
	{
		return yOffset;
	}

	public void SetYOffset(uint a)
	{
		this.yOffset = a;
	}

	public uint GetTileWidth()
	{
		return tileWidth;
	}

	public void SetTileWidth(uint a)
	{
		this.tileWidth = a;
	}

	public uint GetTileHeight()
	{
		return tileHeight;
	}

	public void SetTileHeight(uint a)
	{
		this.tileHeight = a;
	}

	public uint GetAlignment()
	{
		return alignment;
	}

	public void SetAlignment(uint a)
	{
		this.alignment = a;
	}

	public string[] GetLabels()
	{
		return labels;
	}

	public void SetLabels(string[] a)
	{
		this.labels = a;
	}

	public void Dispose()
	{
		// Alignment is cleared only when a buffer was present, so a second Dispose does nothing.
		if (GetBuffer() != null)
		{
			SetBuffer(null);
			SetAlignment(0u);
		}
	}

	public object GetValue()
	{
		// MemberwiseClone copies fields shallowly, so the copy shares every array with this
		// instance, including weights and bands.
		return MemberwiseClone();
	}

	public void Reset()
	{
		// Fields not listed here keep their values, among them tiles, buffer, component,
		// resolution and tile counts, and scaleExponent.
		SetTileIndex(0u);
		SetAlignment(0u);
		SetQuantization(null);
		SetIsEnabled(false);
		SetPrecinctCount(0u);
		SetCodeblockCount(0u);
		SetTileWidth(0u);
		SetLayerCount(0u);
	}
}
