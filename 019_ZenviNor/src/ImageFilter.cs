/// <summary>
/// Blurs an image with a symmetric integer-weighted kernel applied as separate passes along rows
/// and columns. BuildKernel derives the weights from the radius and caches every weight-times-byte
/// product, so Apply only adds looked-up values and divides once by the kernel sum. Apply splits
/// the canvas pixels into four channel arrays and runs the row pass unless the mode is Vertical.
/// Horizontal mode then returns the row result, and every other mode runs a column pass over either
/// the source (Vertical) or the row result. At each edge the nearest pixel in the same row or
/// column is repeated.
/// </summary>
internal sealed class ImageFilter
{
	/// <summary>
	/// Sum of all weights; dividing each weighted total by it keeps the outputs within 0..255.
	/// </summary>
	private int kernelSum;
	private int[,] weightTable = null;
	private float radius;
	private FilterMode filterMode;
	private int[] kernel = null;

	public ImageFilter(float radius, FilterMode mode)
	{
		this.radius = radius;
		this.filterMode = mode;
		BuildKernel();
	}

	public FilterMode FilterMode()
	{
		return filterMode;
	}

	public void SetFilterMode(FilterMode mode)
	{
		this.filterMode = mode;
	}

	/// <summary>
	/// The stored float radius is truncated.
	/// </summary>
	public int Radius()
	{
		return (int)radius;
	}

	/// <summary>
	/// kernel, weightTable and kernelSum all depend on the radius, so they are rebuilt here; the
	/// filter mode does not affect them.
	/// </summary>
	public void SetRadius(int value)
	{
		radius = value;
		BuildKernel();
	}

	private void BuildKernel()
	{
		int value, offset;
		int left, right;
		kernelSum = 0;
		// The kernel has 2*radius+1 taps, centered at index radius.
		double size = radius * 2 + 1;
		kernel = new int[(int)size];
		weightTable = new int[(int)size, 256];
		for (offset = 1; offset <= radius; offset++)
		{
			left = (int)radius - offset;
			right = (int)radius + offset;
			// The weight is the square of the tap's distance from the outer edge plus one: for
			// radius 2 the taps are 1, 4, 9, 4, 1 and kernelSum is 19.
			kernel[right] = kernel[left] = (left + 1) * (left + 1);
			kernelSum += kernel[right] + kernel[left];
			for (value = 0; value < 256; value++)
			{
				// weightTable[tap, v] caches weight*v for every byte value, so the passes replace
				// multiplication with a lookup.
				weightTable[left, value] = weightTable[right, value] = kernel[right] * value;
			}
		}

		kernel[(int)radius] = (int)((radius + 1) * (radius + 1));
		kernelSum += kernel[(int)radius];
		for (value = 0; value < 256; value++)
		{
			weightTable[(int)radius, value] = kernel[(int)radius] * value;
		}
	}

	public RasterImage3 Apply(Canvas2 canvas)
	{
		int pixelCount = 0;
		BitmapPixelBuffer bufferTmp;
		int[] sourceR, sourceG, sourceB, sourceA, rowR, rowG, rowB, rowA;
		int pos;
		using (BitmapPixelBuffer buffer = new BitmapPixelBuffer(new RasterImage3(canvas)))
		{
			using (BitmapPixelBuffer bufferOut = new BitmapPixelBuffer(new RasterImage3(canvas.GetWidth(),
										 canvas.GetHeight())))
			{
				bufferTmp = bufferOut;
				pixelCount = buffer.GetWidth() * buffer.GetHeight();

				sourceR = new int[pixelCount];
				rowR = new int[pixelCount];
				sourceG = new int[pixelCount];
				rowG = new int[pixelCount];
				sourceB = new int[pixelCount];
				rowB = new int[pixelCount];
				sourceA = new int[pixelCount];
				rowA = new int[pixelCount];

				pos = 0;

				// Each pixel takes four consecutive bytes, split here into per-channel arrays in
				// buffer order.
				for (int j = 0; j < pixelCount; j++)
				{
					sourceR[j] = buffer.GetBuffer()[pos];
					sourceG[j] = buffer.GetBuffer()[++pos];
					sourceB[j] = buffer.GetBuffer()[++pos];
					sourceA[j] = buffer.GetBuffer()[++pos];
					pos++;
				}

				int sumR, sumG, sumB, sumA, sample, rowStart, outIndex;

				rowStart = 0;
				outIndex = 0;
				if (filterMode != global::FilterMode.Vertical)
				{
					for (int m = 0; m < pixelCount; m++)
					{
						// rowStart follows the first index of the current row: with width 4, m = 4
						// moves it to 4.
						if (m > 0 && m % buffer.GetWidth() == 0)
						{
							rowStart += buffer.GetWidth();
						}

						sumR = sumG = sumB = sumA = 0;
						sample = m - (int)radius;
						for (int w = 0; w < kernel.Length; w++)
						{
							// Taps before the row start or past its end reuse that row's edge
							// pixel, so a blur never spreads into the neighbouring row.
							if (sample < rowStart)
							{
								pos = rowStart;
							}
							else if (sample > rowStart + buffer.GetWidth() - 1)
							{
								pos = rowStart + buffer.GetWidth() - 1;
							}
							else
							{
								pos = sample;
							}

							sumR += weightTable[w, sourceR[pos]];
							sumG += weightTable[w, sourceG[pos]];
							sumB += weightTable[w, sourceB[pos]];
							sumA += weightTable[w, sourceA[pos]];
							sample++;
						}

						// Integer division truncates; the row arrays become the input of the
						// column pass.
						rowR[m] = sumR / kernelSum;
						rowG[m] = sumG / kernelSum;
						rowB[m] = sumB / kernelSum;
						rowA[m] = sumA / kernelSum;
						// Horizontal mode writes straight to the output, keeping the averaged
						// alpha, and returns just below.
						if (filterMode == global::FilterMode.Horizontal)
						{
							bufferTmp.GetBuffer()[outIndex] = (byte)(sumR / kernelSum);
							bufferTmp.GetBuffer()[++outIndex] = (byte)(sumG / kernelSum);
							bufferTmp.GetBuffer()[++outIndex] = (byte)(sumB / kernelSum);
							bufferTmp.GetBuffer()[++outIndex] = (byte)(sumA / kernelSum);
							outIndex++;
						}
					}
				}

				if (filterMode == global::FilterMode.Horizontal)
				{
					return bufferTmp.CommitPixels();
				}

				outIndex = 0;
				for (int y = 0; y < buffer.GetHeight(); y++)
				{
					// top is the first row under the kernel; for edge rows sample may be negative
					// or past the end, so row is tested before sample is used.
					int top = y - (int)radius;
					rowStart = top * buffer.GetWidth();
					for (int x = 0; x < buffer.GetWidth(); x++)
					{
						sumR = sumG = sumB = sumA = 0;
						sample = rowStart + x;
						int row = top;
						for (int l = 0; l < kernel.Length; l++)
						{
							// Vertical mode filters the source columns; any other mode filters the
							// row-pass output, which gives a two-dimensional blur.
							if (filterMode == global::FilterMode.Vertical)
							{
								if (row < 0)
								{
									pos = x;
								}
								else if (row > buffer.GetHeight() - 1)
								{
									// A row below the image reads the last row in the same column:
									// width 4 and 16 pixels give index 16 - (4 - 1) = 13 for x =
									// 1.
									pos = pixelCount - (buffer.GetWidth() - x);
								}
								else
								{
									pos = sample;
								}

								sumR += weightTable[l, sourceR[pos]];
								sumG += weightTable[l, sourceG[pos]];
								sumB += weightTable[l, sourceB[pos]];
								sumA += weightTable[l, sourceA[pos]];
							}
							else
							{
								if (row < 0)
								{
									pos = x;
								}
								else if (row > buffer.GetHeight() - 1)
								{
									pos = pixelCount - (buffer.GetWidth() - x);
								}
								else
								{
									pos = sample;
								}

								sumR += weightTable[l, rowR[pos]];
								sumG += weightTable[l, rowG[pos]];
								sumB += weightTable[l, rowB[pos]];
								sumA += weightTable[l, rowA[pos]];
							}

							sample += buffer.GetWidth();
							row++;
						}

						bufferTmp.GetBuffer()[outIndex] = (byte)(sumR / kernelSum);
						bufferTmp.GetBuffer()[++outIndex] = (byte)(sumG / kernelSum);
						bufferTmp.GetBuffer()[++outIndex] = (byte)(sumB / kernelSum);
						// The column pass always writes alpha as 255, whatever the averaged alpha
						// was.
						bufferTmp.GetBuffer()[++outIndex] = byte.MaxValue;
						outIndex++;
					}
				}

				// CommitPixels runs inside the using blocks, so it comes before either buffer is
				// disposed.
				return bufferTmp.CommitPixels();
			}
		}
	}
}
