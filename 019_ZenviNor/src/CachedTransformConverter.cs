/*
 * Converts pixels through an IccTransform built from a source and a target profile, for
 * interleaved rows or for one plane per channel. Each input byte is scaled to 0..1, the current
 * transform delegate runs once per pixel, and its results are scaled back to bytes. The delegate
 * is either TransformCached, which memoizes results in blez keyed by input values under
 * VectorComparer, or blfb.cbia directly. SetCacheEnabled switches between the two and records the
 * choice in blfa. LoadProfiles must run before any conversion: it rebuilds blfb, empties the cache
 * and turns caching on.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal partial class CachedTransformConverter : FloatConverterBase
{
	public CachedTransformConverter()
	{
		// Keys are compared by content, so two distinct arrays holding the same inputs reach the
		// same cache entry.
		this.blez = new Dictionary<double[], double[]>(new VectorComparer());
		this.blfa = true;
	}

	public bool GetCacheEnabled()
	{
		bool enabled = this.blfa;
		return enabled;
	}

	public void SetCacheEnabled(bool enabled)
	{
		bool useCache = enabled;
		if (useCache)
		{
			this.SetTransformDelegate(new TransformDelegate<double[], double[]>(this.TransformCached));
		}
		else
		{
			// Binding to blfb.cbia needs blfb to be set, so caching can only be turned off after
			// LoadProfiles has created the transform.
			this.SetTransformDelegate(new TransformDelegate<double[], double[]>(this.blfb.cbia));
		}
		this.blfa = enabled;
	}

	protected TransformDelegate<double[], double[]> GetTransformDelegate()
	{
		return this.blfc;
	}

	private void SetTransformDelegate(TransformDelegate<double[], double[]> transform)
	{
		this.blfc = transform;
	}

	public void LoadProfiles(StreamContainer sourceProfile, StreamContainer targetProfile, bool firstOption, bool secondOption)
	{
		this.blfb = new IccTransform(true, firstOption, secondOption);
		// Cached results belong to the previous profile pair, so they are discarded before the new
		// profiles are loaded.
		this.blez.Clear();
		try
		{
			// The source profile is loaded first and the target second. If either stream raises
			// ProfileException, a profile from DefaultProfiles is loaded in its place instead of
			// the load ending.
			this.blfb.cbhz(sourceProfile.Stream);
		}
		catch (ProfileException)
		{
			this.blfb.cbhz(DefaultProfiles.bnej().Stream);
		}
		try
		{
			this.blfb.cbhz(targetProfile.Stream);
		}
		catch (ProfileException)
		{
			this.blfb.cbhz(DefaultProfiles.bnek().Stream);
		}
		// Enabling here also installs TransformCached as the delegate that ConvertRows and
		// ConvertPlanarRows call.
		this.SetCacheEnabled(true);
	}

	protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
	{
		int channel;
		double[] input;
		double[] output;
		int src;
		int rowStart;
		int dst;
		int dstRowStart;
		int inputCount;
		int outputCount;
		int row;
		int column;

		// Converting before LoadProfiles has run throws here.
		if (this.blfb == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-933985848));
		}
		inputCount = ChannelCount.GetChannelCount();
		outputCount = OutputChannelCount.dewy();
		// The input and output arrays are reused for every pixel of the call.
		input = new double[inputCount];
		output = new double[outputCount];
		rowStart = sourceOffset;
		dstRowStart = destinationOffset;
		for (row = 0; row < height; row++)
		{
			src = rowStart;
			dst = dstRowStart;
			for (column = 0; column < width; column++)
			{
				for (channel = 0; channel < inputCount; channel++)
				{
					// For example, a byte of 128 becomes about 0.502.
					input[channel] = (double)source[src++] / 255.0;
				}
				this.GetTransformDelegate()(input, output);
				for (channel = 0; channel < outputCount; channel++)
				{
					// The cast truncates, so an output of 0.5 gives 127.
					destination[dst++] = (byte)(output[channel] * 255.0);
				}
			}
			// Source rows advance by bdda bytes and destination rows by destinationStride, so any
			// padding after the width pixels is skipped on both sides.
			rowStart = rowStart + bdda;
			dstRowStart = dstRowStart + destinationStride;
		}
	}

	protected override void ConvertPlanarRows(Rectangle area, byte[][] planes, int planeOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride, int planeStride)
	{
		int channel;
		int x;
		int index;
		int dst;
		double[] input;
		double[] output;
		int rowStart;
		int dstRowStart;
		int row;
		int inputCount;
		int outputCount;
		int plane;

		if (this.blfb == null)
		{
			throw new ArgumentNullException(StringTable.GetString(-933985832));
		}
		inputCount = ChannelCount.GetChannelCount();
		outputCount = OutputChannelCount.dewy();
		input = new double[inputCount];
		output = new double[outputCount];
		// All planes share one layout: channel c of a pixel is read from planes[c] at the same
		// index. Reading starts at row area.Top and runs height rows, each covering columns
		// area.Left to area.Right - 1.
		rowStart = planeOffset + area.Top * planeStride;
		dstRowStart = destinationOffset;
		for (row = 0; row < height; row++)
		{
			dst = dstRowStart;
			x = area.Left;
			while (x < area.Right)
			{
				index = rowStart + x;
				for (plane = 0; plane < inputCount; plane++)
				{
					input[plane] = (double)planes[plane][index] / 255.0;
				}
				this.GetTransformDelegate()(input, output);
				for (channel = 0; channel < outputCount; channel++)
				{
					destination[dst++] = (byte)(output[channel] * 255.0);
				}
				x++;
			}
			rowStart = rowStart + planeStride;
			dstRowStart = dstRowStart + destinationStride;
		}
	}

	protected unsafe void TransformWithCache(double* source, double* target, int sourceCount, int targetCount)
	{
		// With caching off, this pointer overload goes straight to the transform without touching
		// blez.
		if (!this.GetCacheEnabled())
		{
			this.blfb.cbia(source, target, sourceCount, targetCount);
			return;
		}
		// A hit writes targetCount cached values into target. A miss runs the transform and stores
		// targetCount values from target under the key.
		double[] key = VectorUtils.drzu(source, sourceCount);
		double[] cached;
		if (this.blez.TryGetValue(key, out cached))
		{
			VectorUtils.drzu(cached, target, targetCount);
		}
		else
		{
			this.blfb.cbia(source, target, sourceCount, targetCount);
			this.blez[key] = VectorUtils.drzu(target, targetCount);
		}
	}

	private void TransformCached(double[] source, double[] target)
	{
		// On a miss, the key array itself is passed to the transform and then kept as the
		// dictionary key.
		double[] key = VectorUtils.drzu(source);
		double[] cached;
		if (this.blez.TryGetValue(key, out cached))
		{
			Array.Copy(cached, 0, target, 0, cached.Length);
		}
		else
		{
			this.blfb.cbia(key, target);
			this.blez[key] = VectorUtils.drzu(target);
		}
	}

	private sealed class VectorComparer : IEqualityComparer<double[]>
	{
		public VectorComparer()
		{
		}

		public bool Equals(double[] first, double[] second)
		{
			// Arrays of different lengths never match. Arrays of equal length match only if every
			// element matches under double.Equals, which also counts NaN as equal to NaN.
			bool lengthsDiffer = first.Length != second.Length;
			bool equal;
			if (lengthsDiffer)
			{
				equal = false;
			}
			else
			{
				for (int i = 0; i < first.Length; i++)
				{
					// Values are compared directly, so only equal values are treated as equal keys.
					if (!first[i].Equals(second[i]))
					{
						return false;
					}
				}
				equal = true;
			}
			return equal;
		}

		public int GetHashCode(double[] values)
		{
			int hash = 1;
			for (int i = 0; i < values.Length; i++)
			{
				double value = values[i];
				// Elements are folded in order with a multiplier of 31, wrapping on overflow under
				// unchecked arithmetic. An empty array hashes to 1.
				hash = 31 * hash + value.GetHashCode();
			}
			return hash;
		}
	}
}
