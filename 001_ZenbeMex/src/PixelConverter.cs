/*
 * Sits in front of an inner counter set and converts rasters between the int kind (3) and the
 * float kind (4) so the two sides agree. A request whose kind matches the cached buffer goes
 * straight through. Otherwise the buffer gets the request's dimensions and is sent instead. If the
 * inner result's kind differs from the caller's, its pixels are copied back into the caller's
 * raster. Int-to-float conversion divides by 2^shift. Float-to-int conversion multiplies by
 * 2^shift and rounds half away from zero. The buffer and shift carry over between calls.
 */
using System;

internal sealed class PixelConverter : ForwardingWrapper, IExtendedCounterSet, ICounterSet
{
	public PixelConverter(IExtendedCounterSet inner, int shift) : base(inner)
	{
		this.inner = inner;
		this.shift = shift;
	}

	public PixelConverter(IExtendedCounterSet inner) : base(inner)
	{
		this.inner = inner;
		this.shift = 0;
	}

	/// <summary>
	/// Returns the shift stored by the last float conversion, or the shift given to the
	/// constructor.
	/// </summary>
	public int Accumulate(int index)
	{
		return this.shift;
	}

	public PixelFormatBase Merge(PixelFormatBase source, int index)
	{
		return this.Convert(source, index, false);
	}

	public void Accumulate()
	{
	}

	public bool Merge(int index)
	{
		return false;
	}

	public PixelFormatBase Accumulate(PixelFormatBase source, int index)
	{
		return this.Convert(source, index, true);
	}

	private PixelFormatBase Convert(PixelFormatBase source, int index, bool accumulate)
	{
		int sourceKind = source.Kind();
		PixelFormatBase request;
		// Same kind as the cached buffer: the caller's raster is forwarded unchanged.
		if (sourceKind == this.buffer.Kind())
		{
			request = source;
		}
		else
		{
			// The cached buffer is reused, taking the caller's Width, Height, Stride and Dpi.
			request = this.buffer;
			request.Width = source.Width;
			request.Height = source.Height;
			request.Stride = source.Stride;
			request.Dpi = source.Dpi;
		}
		if (accumulate)
		{
			this.buffer = this.inner.Accumulate(request, index);
		}
		else
		{
			this.buffer = this.inner.Merge(request, index);
		}
		// When kinds already match, the inner result itself is returned, not source.
		if (this.buffer.Kind() == sourceKind)
		{
			return this.buffer;
		}
		// The copy size is the result's Stride by its Dpi, taken as width and height.
		int width = this.buffer.Stride;
		int height = this.buffer.Dpi;
		int target;
		int src;
		int rowEnd;
		if (sourceKind != 3)
		{
			if (sourceKind != 4)
			{
				// Only kinds 3 and 4 can be converted; any other kind throws.
				throw new ArgumentException(StringTable2.Lookup(-2076508987));
			}
			float[] floats = (float[])source.Payload();
			// A missing or short float payload is replaced and stored on source through
			// Kind(floats).
			if (floats == null || floats.Length < width * height)
			{
				floats = new float[width * height];
				source.Kind(floats);
			}
			// The output is packed: its row step is the width, and it starts at offset 0.
			source.Offset = this.buffer.Stride;
			source.Alignment = 0;
			source.IsCompressed = this.buffer.IsCompressed;
			int[] ints = (int[])this.buffer.Payload();
			// The shift is read fresh from the inner set only in this float-output branch; the
			// int-output branch reuses the stored value.
			this.shift = this.inner.Accumulate(index);
			if (this.shift != 0)
			{
				// For example, shift 2 gives a scale of 0.25, so an int of 10 becomes 2.5.
				float scale = 1f / (float)(1 << this.shift);
				target = width * height - 1;
				// Copying runs backwards from the last pixel. With width 3, Offset 5, Alignment 0
				// and height 2, src visits 7, 6 and 5, then steps back by Offset-width=2 and
				// visits 2, 1 and 0.
				src = this.buffer.Alignment + (height - 1) * this.buffer.Offset + width - 1;
				for (int row = height - 1; row >= 0; row--)
				{
					rowEnd = target - width;
					while (target > rowEnd)
					{
						floats[target] = (float)ints[src] * scale;
						target--;
						src--;
					}
					src -= this.buffer.Offset - width;
				}
			}
			else
			{
				target = width * height - 1;
				src = this.buffer.Alignment + (height - 1) * this.buffer.Offset + width - 1;
				for (int row = height - 1; row >= 0; row--)
				{
					rowEnd = target - width;
					while (target > rowEnd)
					{
						floats[target] = (float)ints[src];
						target--;
						src--;
					}
					src -= this.buffer.Offset - width;
				}
			}
		}
		else
		{
			int[] ints = (int[])source.Payload();
			if (ints == null || ints.Length < width * height)
			{
				ints = new int[width * height];
				source.Kind(ints);
			}
			source.Offset = this.buffer.Stride;
			source.Alignment = 0;
			source.IsCompressed = this.buffer.IsCompressed;
			float[] floats = (float[])this.buffer.Payload();
			if (this.shift != 0)
			{
				float scale = (float)(1 << this.shift);
				target = width * height - 1;
				src = this.buffer.Alignment + (height - 1) * this.buffer.Offset + width - 1;
				for (int row = height - 1; row >= 0; row--)
				{
					rowEnd = target - width;
					while (target > rowEnd)
					{
						if (floats[src] > 0f)
						{
							// With shift 2, 1.3 becomes (int)5.7 = 5 and -1.3 becomes (int)-5.7 =
							// -5. Zero takes the else branch, and -0.5 truncates to 0.
							ints[target] = (int)(floats[src] * scale + 0.5f);
						}
						else
						{
							ints[target] = (int)(floats[src] * scale - 0.5f);
						}
						target--;
						src--;
					}
					src -= this.buffer.Offset - width;
				}
			}
			else
			{
				target = width * height - 1;
				src = this.buffer.Alignment + (height - 1) * this.buffer.Offset + width - 1;
				for (int row = height - 1; row >= 0; row--)
				{
					rowEnd = target - width;
					while (target > rowEnd)
					{
						if (floats[src] > 0f)
						{
							ints[target] = (int)(floats[src] + 0.5f);
						}
						else
						{
							ints[target] = (int)(floats[src] - 0.5f);
						}
						target--;
						src--;
					}
					src -= this.buffer.Offset - width;
				}
			}
		}
		// Here the caller's raster, now holding the converted payload, is returned.
		return source;
	}

	private IExtendedCounterSet inner;

	private int shift;

	private PixelFormatBase buffer = new IntRaster();
}
