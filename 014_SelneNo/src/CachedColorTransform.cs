/*
 * Converts colours through a ColorTransformChain held in uuf, optionally behind a cache of earlier
 * results. InitializeProfiles builds the chain, drops cached entries and enables the cache;
 * SetCacheEnabled points the delegate uug at either the caching wrapper or uuf.bxae directly.
 * Every conversion method goes through uug, which nothing else assigns, so one of these two
 * methods must run before any conversion.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal partial class CachedColorTransform : RowConverterBase
{
	/// <summary>
	/// Compares only the first channels, at most four, so a short input array matches the longer
	/// array stored as a key.
	/// </summary>
	private sealed class ColorArrayComparer : IEqualityComparer<float[]>
	{
		public bool Equals(float[] first, float[] second)
		{
			int count = Math.Min(4, Math.Min(first.Length, second.Length));
			ReadOnlySpan<float> firstSpan = first.AsSpan(0, count);
			ReadOnlySpan<float> secondSpan = second.AsSpan(0, count);
			return firstSpan.SequenceEqual(secondSpan);
		}

		/// <summary>
		/// Each component times 255, truncated, fills one byte from the top down: {1, 0.5} gives
		/// 255 &lt;&lt; 24 | 127 &lt;&lt; 16.
		/// </summary>
		public int GetHashCode(float[] values)
		{
			int component;
			int count = Math.Min(values.Length, 4);
			ReadOnlySpan<float> span = values.AsSpan(0, count);
			int hash = 0;
			int shift = 24;
			for (int i = 0; i < count; i++)
			{
				component = (int)(255f * span[i]);
				hash |= component << shift;
				shift -= 8;
			}
			return hash;
		}
	}

	public CachedColorTransform()
	{
		this.uua = new float[3];
		this.uub = new byte[3];
		this.uuc = new BoundedCache<float>(int.MaxValue, int.MaxValue);
		this.uud = new Dictionary<float[], float[]>(512, new ColorArrayComparer());
		this.uue = true;
	}

	public bool IsCacheEnabled()
	{
		return this.uue;
	}

	public void SetCacheEnabled(bool enabled)
	{
		if (enabled)
		{
			this.uug = new TransformDelegate<float[], float[]>(delegate(float[] input, float[] output)
			{
				Dictionary<float[], float[]> dictionary = this.uud;
				// Past 262144 entries, every key array is handed to uuc.oll and the dictionary is
				// emptied at once rather than entry by entry.
				if (dictionary.Count > 262144)
				{
					using (IEnumerator<float[]> enumerator = this.uud.Keys.GetEnumerator())
					{
						while (enumerator.MoveNext())
						{
							float[] entry = enumerator.Current;
							this.uuc.oll(entry);
						}
					}
					dictionary.Clear();
				}
				// Byte offset 16 is float index 4: a stored array holds the input at indexes 0 to
				// 3 and the output from index 4.
				int outputOffset = 16;
				float[] cached;
				if (this.uud.TryGetValue(input, out cached))
				{
					Buffer.BlockCopy(cached, outputOffset, output, 0, output.Length * 4);
					return;
				}
				this.uuf.bxae(input, output);
				// The stored array is a copy that serves as both key and value, so reusing the
				// caller's input and output arrays does not change the stored key.
				cached = this.uuc.oli(8);
				Buffer.BlockCopy(input, 0, cached, 0, input.Length * 4);
				Buffer.BlockCopy(output, 0, cached, outputOffset, output.Length * 4);
				this.uud[cached] = cached;
			});
		}
		else
		{
			// Binds to the chain held in uuf at this moment.
			this.uug = new TransformDelegate<float[], float[]>(this.uuf.bxae);
		}
		this.uue = enabled;
	}

	public virtual void InitializeProfiles(SelneNo.StreamContainer sourceProfile, SelneNo.StreamContainer destinationProfile, bool sourceOption, bool destinationOption)
	{
		this.InitializeProfiles(sourceProfile.Stream, destinationProfile.Stream, sourceOption, destinationOption);
	}

	public void InitializeProfiles(Stream sourceProfile, Stream destinationProfile, bool sourceOption, bool destinationOption)
	{
		ColorTransformChain chain = new ColorTransformChain(true, sourceOption, destinationOption);
		ProfileStream source = new ProfileStream(sourceProfile);
		chain.bxad(source, new ProfileStream(ProfileLoader.adha().Stream));
		ProfileStream destination = new ProfileStream(destinationProfile);
		chain.bxad(destination, new ProfileStream(ProfileLoader.adhb().Stream));
		this.uuf = chain;
		// Results of the previous chain are dropped, and the cache is re-enabled even if it had
		// been switched off.
		foreach (float[] entry in this.uud.Keys)
		{
			this.uuc.oll(entry);
		}
		this.uud.Clear();
		this.SetCacheEnabled(true);
	}

	/// <summary>
	/// Returns the shared uub, which each call overwrites; values are truncated, so 0.5 becomes
	/// 127.
	/// </summary>
	public byte[] ConvertToBytes(float[] color)
	{
		this.ConvertToBytes(color, this.uub, 0);
		return this.uub;
	}

	public void ConvertToBytes(float[] color, byte[] destination, int offset)
	{
		float[] array = this.uua;
		this.uug(color, array);
		destination[offset] = (byte)(array[0] * 255f);
		destination[++offset] = (byte)(array[1] * 255f);
		destination[++offset] = (byte)(array[2] * 255f);
	}

	public void ConvertToBytesReversed(float[] color, byte[] destination, int offset)
	{
		float[] array = this.uua;
		this.uug(color, array);
		destination[offset] = (byte)(array[2] * 255f);
		destination[++offset] = (byte)(array[1] * 255f);
		destination[++offset] = (byte)(array[0] * 255f);
	}

	/// <summary>
	/// Scales source bytes to 0..1, converts them through uug and truncates back to bytes; source
	/// rows start ckbn bytes apart.
	/// </summary>
	protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		if (this.uuf == null)
		{
			throw new ArgumentNullException(ResourceStrings.wgn(37573342));
		}
		int inputChannels = ckbp.ChannelsCount;
		int outputChannels = ckbh.ChannelsCount;
		float[] input = new float[inputChannels];
		float[] output = new float[outputChannels];
		int rowStart = sourceOffset;
		int outputRowStart = destinationOffset;
		int row = 0;
		while (row < height)
		{
			int inputIndex = rowStart;
			int outputIndex = outputRowStart;
			for (int k = 0; k < width; k++)
			{
				for (int l = 0; l < inputChannels; l++)
				{
					input[l] = (float)source[inputIndex++] / 255f;
				}
				this.uug(input, output);
				for (int m = 0; m < outputChannels; m++)
				{
					destination[outputIndex++] = (byte)(output[m] * 255f);
				}
			}
			rowStart += ckbn;
			outputRowStart += destinationStride;
			row++;
		}
	}
}
