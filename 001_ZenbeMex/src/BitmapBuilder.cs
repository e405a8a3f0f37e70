/*
 * Turns a bit length and a source into bytes. Load supplies the data directly; otherwise the first
 * ToBytes or ToStream call makes EnsureLoaded build default data from the bit count. Either route
 * goes through the overridable OnLoad, and ToStream wraps whatever GetBytes returns.
 */
using System;

internal class BitmapBuilder
{
	protected internal RandomSource pixelData;

	protected internal int bytesPerLine;

	private int bitCount;

	/// <summary>
	/// Load clears this too, so data passed to Load is never replaced later by the default data
	/// from EnsureLoaded.
	/// </summary>
	private bool needsLoad = true;

	/// <summary>
	/// Leaves the bit count at 0, so ToBytes or ToStream throws InvalidOperationException unless
	/// Load was called first.
	/// </summary>
	public BitmapBuilder()
	{
	}

	internal BitmapBuilder(int bitCount)
	{
		if (bitCount < 1)
		{
			throw new ArgumentException(StringTable.GetString(1246041009), StringTable.GetString(1246040969));
		}
		this.bitCount = bitCount;
	}

	public int GetBitDepth()
	{
		return this.bitCount;
	}

	public void Load(BitmapData2 data)
	{
		if (data == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1246040966));
		}
		this.needsLoad = false;
		this.OnLoad(data);
	}

	protected virtual void OnLoad(BitmapData2 data)
	{
		this.pixelData = data.GetSource();
		// Rounds bits up to whole bytes: 12 bits give (12 + 7) / 8 = 2, 16 bits give 2, and 1 bit
		// gives 1.
		this.bytesPerLine = (data.GetBitLength() + 7) / 8;
	}

	public byte[] ToBytes()
	{
		this.EnsureLoaded();
		return this.GetBytes();
	}

	public KeyMaterial6 ToStream()
	{
		this.EnsureLoaded();
		return this.GetStream();
	}

	protected virtual byte[] GetBytes()
	{
		return RandomSource.ToByteArray(this.pixelData, this.bytesPerLine);
	}

	protected virtual KeyMaterial6 GetStream()
	{
		return new KeyMaterial6(this.GetBytes());
	}

	protected virtual void EnsureLoaded()
	{
		if (this.needsLoad)
		{
			if (this.bitCount < 1)
			{
				throw new InvalidOperationException(StringTable.GetString(1246040947));
			}
			this.needsLoad = false;
			this.OnLoad(new BitmapData2(ObjectFactory.CreateDefault(), this.bitCount));
		}
	}
}
