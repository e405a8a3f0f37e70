using System;
using System.Collections.Generic;

/// <summary>
/// Converts pixels through a color profile transform, optionally caching the results.
/// </summary>
internal class CachingColorConverter : ChannelConverterBase
{
	/// <summary>
	/// Keys are compared by their values and not by reference, so equal sample tuples share one
	/// cached result.
	/// </summary>
	private Dictionary<double[], double[]> _transformCache = new Dictionary<double[], double[]>(new DoubleArrayComparer());
	private bool _enableCache = true;
	private ColorTransformPipeline _cmsDecoder;
	private TransformDelegate<double[], double[]> _cacheTransform;

	/// <summary>
	/// Initializes a new instance of the <see cref="CachingColorConverter" /> class.
	/// </summary>
	public CachingColorConverter()
	{
	}

	/// <summary>
	/// Gets a value indicating whether use caching.
	/// </summary>
	/// <returns>_enableCache</returns>
	public bool IsCacheEnabled()
	{
		bool tmp_enableCache = this._enableCache;
		return tmp_enableCache;
	}

	/// <summary>
	/// Sets a value indicating whether use caching.
	/// </summary>
	/// <param name="value"><c>true</c> if [use caching]; otherwise, <c>false</c>.</param>
	public void SetCacheEnabled(bool value)
	{
		bool val = value;
		if (val)
		{
			this.SetCacheTransform(new TransformDelegate<double[], double[]>(this.CachedTransform));
		}
		else
		{
			// _cmsDecoder must already exist; LoadProfiles has to run before caching is turned
			// off.
			this.SetCacheTransform(new TransformDelegate<double[], double[]>(this._cmsDecoder.Transform));
		}

		this._enableCache = value;
	}

	/// <summary>
	/// Gets the transform.
	/// </summary>
	/// <returns>The transform.</returns>
	protected TransformDelegate<double[], double[]> GetTransform()
	{
		return this._cacheTransform;
	}

	/// <summary>
	/// Sets the transform.
	/// </summary>
	/// <param name="value">The value.</param>
	private void SetCacheTransform(TransformDelegate<double[], double[]> value) { this._cacheTransform = value; }

	/// <summary>
	/// Loads the color profiles, falling back to the default profiles.
	/// </summary>
	/// <param name="rgbSource">The first profile source.</param>
	/// <param name="cmykSource">The second profile source.</param>
	/// <param name="useBpC">The first pipeline option.</param>
	/// <param name="useAdI">The second pipeline option.</param>
	public void LoadProfiles(ZenviNor.StreamContainer rgbSource, ZenviNor.StreamContainer cmykSource, bool useBpC, bool useAdI)
	{
		this._cmsDecoder = new ColorTransformPipeline(true, useBpC, useAdI);
		this._transformCache.Clear();

		try
		{
			// If a profile fails to load, the matching default profile is added instead, so the
			// pipeline always holds two profiles.
			this._cmsDecoder.AddProfile(rgbSource.Stream);
		}
		catch (ProfileException)
		{
			this._cmsDecoder.AddProfile(DefaultProfiles.GetDefaultSourceProfile().Stream);
		}

		try
		{
			this._cmsDecoder.AddProfile(cmykSource.Stream);
		}
		catch (ProfileException)
		{
			this._cmsDecoder.AddProfile(DefaultProfiles.GetDefaultTargetProfile().Stream);
		}

		// Turning the cache on also sets the delegate, so it must be called after the pipeline has
		// been created.
		this.SetCacheEnabled(true);
	}

	/// <inheritdoc />
	protected override void ConvertPixels(byte[] buffer, int startOffset, int bitOffset, int width, int height, byte[] destination, int destinationStartOffset, int destinationStride)
	{
		double[] outputBuffer;
		double[] samples;
		int inputCount, outputCount;

		if (this._cmsDecoder == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(1778400153));
		}

		inputCount = InputSize.GetCount();
		outputCount = OutputSize.GetCount();
		samples = new double[inputCount];
		outputBuffer = new double[outputCount];

		int nRead = startOffset;
		int nDestRow = destinationStartOffset;
		int nLine = 0;
		while (nLine < height)
		{
			int tmp_nRead = nRead;
			int nDest = nDestRow;
			int nPixel = 0;
			while (nPixel < width)
			{
				for (int i = 0; i < inputCount; i++)
				{
					// Bytes are scaled into 0..1 for the transform. Results are multiplied back by
					// 255 and truncated, without rounding.
					samples[i] = buffer[tmp_nRead++] / 255.0;
				}

				this.GetTransform().Invoke(samples, outputBuffer);
				for (int i = 0; i < outputCount; i++)
				{
					destination[nDest++] = (byte)(outputBuffer[i] * 255.0);
				}

				nPixel++;
			}

			nRead += this.RowStride;
			nDestRow += destinationStride;
			nLine++;
		}
	}

	/// <summary>
	/// Converts the tiles to the destination buffer.
	/// </summary>
	/// <param name="boundingRectangle">The bounding rectangle.</param>
	/// <param name="buffer">The two-dimensional input buffer.</param>
	/// <param name="startOffset">The start offset.</param>
	/// <param name="bitOffset">The bit offset.</param>
	/// <param name="width">The width.</param>
	/// <param name="height">The height.</param>
	/// <param name="destination">The destination.</param>
	/// <param name="destinationStartOffset">The destination start offset.</param>
	/// <param name="destinationStride">The destination stride.</param>
	/// <param name="planeStride">The plane stride.</param>
	protected override void ConvertTiles(ZenviNor.Rectangle boundingRectangle, byte[][] buffer, int startOffset, int bitOffset, int width, int height, byte[] destination, int destinationStartOffset, int destinationStride, int planeStride)
	{
		double[] outputBuffer;
		double[] samples;
		int tmp_startOffset, tmp_destinationStartOffset;
		int inputCount, outputCount;

		if (this._cmsDecoder == null)
		{
			throw new ArgumentNullException(ResourceStrings.GetString(1778399849));
		}

		inputCount = InputSize.GetCount();
		outputCount = OutputSize.GetCount();
		samples = new double[inputCount];
		outputBuffer = new double[outputCount];
		// The planes are offset by the top row of the rectangle. Within a row, x runs from Left to
		// Right, so width is not used here.
		tmp_startOffset = startOffset + boundingRectangle.Top * planeStride;
		tmp_destinationStartOffset = destinationStartOffset;

		int y = 0;
		while (y < height)
		{
			int nDest = tmp_destinationStartOffset;
			int x = boundingRectangle.Left;
			while (x < boundingRectangle.Right)
			{
				int offset = tmp_startOffset + x;
				for (int i = 0; i < inputCount; i++)
				{
					samples[i] = buffer[i][offset] / 255.0;
				}

				this.GetTransform().Invoke(samples, outputBuffer);
				for (int i = 0; i < outputCount; i++)
				{
					destination[nDest++] = (byte)(outputBuffer[i] * 255.0);
				}

				x++;
			}

			tmp_startOffset += planeStride;
			tmp_destinationStartOffset += destinationStride;
			y++;
		}
	}

	/// <summary>
	/// Transforms the values, using the cache when it is enabled.
	/// </summary>
	/// <param name="input">The input values.</param>
	/// <param name="output">The output values.</param>
	/// <param name="inputCount">The input count.</param>
	/// <param name="outputCount">The output count.</param>
	protected unsafe void TransformCached(double* input, double* output, int inputCount, int outputCount)
	{
		if (!this.IsCacheEnabled())
		{
			this._cmsDecoder.Transform(input, output, inputCount, outputCount);
		}
		else
		{
			// The key is a copy, so later changes to the input buffer cannot alter a stored key.
			double[] key = ArrayUtils.Copy(input, inputCount);
			double[] cached;
			if (this._transformCache.TryGetValue(key, out cached))
			{
				ArrayUtils.Copy(cached, output, outputCount);
			}
			else
			{
				this._cmsDecoder.Transform(input, output, inputCount, outputCount);
				this._transformCache[key] = ArrayUtils.Copy(output, outputCount);
			}
		}
	}

	private void CachedTransform(double[] input, double[] output)
	{
		// The copy is needed because the caller reuses the samples array for every pixel.
		double[] key = ArrayUtils.Copy(input);
		double[] cached;
		if (this._transformCache.TryGetValue(key, out cached))
		{
			Array.Copy(cached, 0, output, 0, cached.Length);
		}
		else
		{
			this._cmsDecoder.Transform(key, output);
			this._transformCache[key] = ArrayUtils.Copy(output);
		}
	}

	private sealed class DoubleArrayComparer : IEqualityComparer<double[]>
	{
		public DoubleArrayComparer()
		{
		}

		public bool Equals(double[] x, double[] y)
		{
			if (x.Length != y.Length)
			{
				return false;
			}

			for (int i = 0; i < x.Length; i++)
			{
				// Elements are compared by their values.
				if (!x[i].Equals(y[i]))
				{
					return false;
				}
			}

			return true;
		}

		public int GetHashCode(double[] obj)
		{
			int hash = 1;
			for (int i = 0; i < obj.Length; i++)
			{
				double value = obj[i];
				hash = 31 * hash + value.GetHashCode();
			}

			return hash;
		}
	}
}
