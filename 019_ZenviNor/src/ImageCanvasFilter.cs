using System;
using ZenviNor;

/// <summary>
/// Applies a frequency-domain deconvolution with a kernel to image pixel data.
/// </summary>
internal abstract class ImageCanvasFilter : PixelRowBuffer
{
	private IPixelBuffer pixelBuffer;
	private int imageWidth;
	private int imageHeight;
	private int[] pixels;
	private int pixelOffset;

	/// <summary>
	/// Builds the kernel.
	/// </summary>
	/// <returns>The kernel.</returns>
	protected abstract Complex[,] BuildKernel();

	/// <summary>
	/// Prepares this instance for processing.
	/// </summary>
	/// <param name="size">The size.</param>
	/// <returns>An optional return value.</returns>
	public override ClipRegion5 BeginImage(Rectangle size)
	{
		SetFinalBlock(true);

		bufferHeight = size.Height;

		if (pixelBuffer != null)
		{
			pixelBuffer.Dispose();
			pixelBuffer = null;
		}

		imageWidth = size.Width;
		imageHeight = size.Height;

		var paddedWidth = FourierTransform.NextPowerOfTwo(size.Width);
		var paddedHeight = FourierTransform.NextPowerOfTwo(size.Height);

		if (paddedWidth * paddedHeight > 33554432)
		{
			throw new NotSupportedException(ResourceStrings2.GetString(-923425322));
		}

		pixels = new int[size.Width * size.Height];
		pixelOffset = 0;

		pixelBuffer = SolidFactory.Create(paddedWidth, paddedHeight, new Complex(255, 0));

		return null;
	}

	/// <summary>
	/// Processes the pixels of a region and returns the result.
	/// </summary>
	/// <param name="region">The region.</param>
	/// <param name="buffer">The buffer.</param>
	/// <param name="size">The size.</param>
	/// <param name="xOffset">The x offset.</param>
	/// <param name="yOffset">The y offset.</param>
	/// <returns>An optional return value.</returns>
	public override ClipRegion5 ComposeResult(Rectangle region, int[] buffer, Rectangle size, int xOffset, int yOffset)
	{
		var kernel = BuildKernel();

		return new ClipRegion5(region, Deconvolve(buffer, kernel));
	}

	/// <summary>
	/// Collects the pixels received so far and processes them once all are there.
	/// </summary>
	/// <param name="region">The region.</param>
	/// <param name="buffer">The buffer.</param>
	/// <param name="final">if set to <c>true</c> [final].</param>
	/// <returns>An optional return value.</returns>
	internal override ClipRegion5 EncodeRegion(Rectangle region, int[] buffer, bool final)
	{
		if (region.Width == imageWidth && region.Height == imageHeight)
		{
			LoadLuminance(buffer, region);

			return ComposeResult(region, buffer, region, 0, 0);
		}

		Array.Copy(buffer, 0, pixels, pixelOffset, buffer.Length);
		pixelOffset += buffer.Length;

		if (final)
		{
			var fullRegion = new Rectangle(0, 0, imageWidth, imageHeight);

			LoadLuminance(pixels, fullRegion);

			return ComposeResult(fullRegion, pixels, fullRegion, 0, 0);
		}

		return null;
	}

	/// <summary>
	/// Divides the transformed image by the transformed kernel.
	/// </summary>
	/// <param name="image">The image.</param>
	/// <param name="kernel">The kernel.</param>
	protected virtual void ApplyDeconvolution(IPixelBuffer image, IPixelBuffer kernel)
	{
		var options = Settings as ScanOptions;
		if (options == null)
			throw new ArgumentException(ResourceStrings2.GetString(-923425360));

		var width = image.GetWidth();
		var height = image.GetHeight();

		kernel.MoveTo(0, 0);

		image.MoveTo(0, 0);

		for (var y = 0; y < height; y++)
		{
			for (var x = 0; x < width; x++)
			{
				var kernelValue = kernel.GetPixel(x, y) * kernel.GetCapacity();
				var result = image.GetPixel(x, y) * (1d / kernelValue.Modulus()) * ((kernelValue * kernelValue) / ((kernelValue * kernelValue).Modulus() + options.GetTolerance()) * options.GetScale());

				image.MoveTo(x, y);
				image.SetValue(x, y, result.Real, result.Imaginary);
			}
		}
	}

	/// <summary>
	/// Writes the processed image into the target pixels.
	/// </summary>
	/// <param name="image">The image.</param>
	/// <param name="size">The size.</param>
	/// <param name="target">The target.</param>
	private void WriteResult(IPixelBuffer image, Size size, int[] target)
	{
		var options = Settings as ScanOptions;
		if (options == null)
			throw new ArgumentException(ResourceStrings2.GetString(-923425360));

		for (var i = 0; i < size.Width; i++)
		{
			var row = image.GetRow(i);

			for (var u = 0; u < size.Height; u++)
			{
				var value = row[u];
				byte r, g, b;

				if (options.GetIsEnabled())
				{
					var level = (byte)Math.Min(Math.Round(Math.Abs(value.Modulus())), 255d);

					r = level;
					g = level;
					b = level;
				}
				else
				{
					var rgb = target[u * size.Width + i];

					r = (byte)(rgb >> 16);
					g = (byte)(rgb >> 8);
					b = (byte)(rgb);

					var c = (byte)((r + g + b) / 3);

					if (c == 0)
					{
						r = g = b = c = 1;
					}

					var g2 = value.Modulus() / c;

					r = (byte)Math.Min(r * g2, 255);
					g = (byte)Math.Min(g * g2, 255);
					b = (byte)Math.Min(b * g2, 255);
				}

				target[u * size.Width + i] = unchecked((int)0xff000000) | (r << 16) | (g << 8) | (b);
			}
		}
	}

	/// <summary>
	/// Performs the deconvolution.
	/// </summary>
	/// <returns>The argb.</returns>
	protected virtual int[] Deconvolve(int[] argb, Complex[,] kernel)
	{
		FourierTransform.Transform2D(pixelBuffer, FftDirection.Forward);

		bool retry;
		var memoryFlag = AllocationMode.Any;

		do
		{
			retry = false;

			try
			{
				using (var kernelBuffer = CreatePaddedBuffer(kernel, new Size(pixelBuffer.GetWidth(), pixelBuffer.GetHeight()), memoryFlag))
				{
					FourierTransform.Transform2D(kernelBuffer, FftDirection.Forward);

					ApplyDeconvolution(pixelBuffer, kernelBuffer);

					FourierTransform.Transform2D(pixelBuffer, FftDirection.Backward);

					WriteResult(pixelBuffer, new Size(imageWidth, imageHeight), argb);

					pixelBuffer.Dispose();
				}
			}
			catch (OutOfMemoryException)
			{
				if (memoryFlag != AllocationMode.Slow)
				{
					// retry
					memoryFlag = AllocationMode.Slow;
					retry = true;
				}
				else
				{
					throw;
				}
			}
		}
		while (retry);

		return argb;
	}

	private void LoadLuminance(int[] source, Rectangle region)
	{
		for (int v = region.Y; v < region.Height; v++)
		{
			for (int x = region.X; x < region.Width; x++)
			{
				var argb = v >= region.Height || x >= region.Width ? -1 : source[v * region.Width + x];
				var red = (byte)((argb) >> 16);
				var green = (byte)(argb >> 8);
				var blue = (byte)argb;
				var gray = (byte)((red + green + blue) / 3);

				pixelBuffer.Fill(x, v, gray, 0d);
			}
		}

		pixelBuffer.Flush();
	}

	/// <summary>
	/// Creates a buffer of the container size with the kernel placed in its center.
	/// </summary>
	/// <param name="scene">The kernel.</param>
	/// <param name="container">The container.</param>
	/// <param name="flag">The flag.</param>
	/// <returns>The buffer.</returns>
	private static IPixelBuffer CreatePaddedBuffer(Complex[,] scene, Size container, AllocationMode flag)
	{
		var zero = new Complex(0, 0);

		// Center of container

		var result = SolidFactory.Create(container.Width, container.Height, zero, flag);

		var sceneWidth = scene.GetLength(0);
		var sceneHeight = scene.GetLength(1);

		var x = (container.Width - sceneWidth) / 2;
		var y = (container.Height - sceneHeight) / 2;

		for (var v = 0; v < sceneHeight; v++)
		{
			result.MoveTo(x + 1, v + y + 1);

			for (var u = 0; u < sceneWidth; u++)
			{
				var value = scene[u, v];
				result.SetValue(u + x + 1, v + y + 1, value.Real, value.Imaginary);
			}
		}

		return result;
	}
}
