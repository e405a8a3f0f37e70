/*
 * Turns an image stream into the rasters that recognition reads: a decoded Bitmap, an 8-bit gray
 * matrix, a copy rescaled in powers of two toward a height between 1000 and 1800 pixels, an
 * adaptive-threshold raster, and a final raster that is either that threshold result or a separate
 * binarization. Each scaling step doubles or halves both axes, with a row pass followed by a
 * column pass. Working buffers come from the byte pool of the PoolFactory given to the
 * constructor. ToBitmap turns a gray matrix back into a 24-bit Bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Aspose.OMR.Buffers;
using CommunityToolkit.HighPerformance.Buffers;

internal sealed class ImageLoader
{
	/// <summary>
	/// Supplies the byte pool that the matrices and row buffers in this class are rented from.
	/// </summary>
	private PoolFactory _pools;

	/// <summary>
	/// Chooses where rasterD comes from in LoadPage and LoadSheet: when set, from a separate
	/// ApplyBinarization pass; when clear, rasterD reuses the thresholded rasterC.
	/// </summary>
	private bool _doNotCalcSkew;

	internal ImageLoader(PoolFactory data, bool doNotCalcSkew)
	{
		_pools = data;
		_doNotCalcSkew = doNotCalcSkew;
	}

	/// <summary>
	/// Runs the full load pipeline for a page: decode, gray conversion, scaling, adaptive
	/// thresholding and the final raster choice. The out argument from ScaleToTarget lands in
	/// width, so that field holds the scale factor (2.0 after one upsampling step), not a pixel
	/// width.
	/// </summary>
	internal PageResources LoadPage(Stream imageStream)
	{
		PageResources result = new PageResources();
		Bitmap bitmap = new Bitmap(imageStream);
		result.bitmap = bitmap;
		result.rasterA = ToGrayImage(bitmap);
		// When no scaling is needed, ScaleToTarget returns its input, so rasterA and rasterB then
		// refer to one matrix.
		result.rasterB = ScaleToTarget(result.rasterA, out result.width);
		AdaptiveThresholder thresholder = new AdaptiveThresholder(_pools);
		result.rasterC = thresholder.ApplyAdaptiveThreshold(result.rasterB, 8);
		if (_doNotCalcSkew)
		{
			result.rasterD = new ScanImageProcessor(_pools).ApplyBinarization(result);
		}
		else
		{
			result.rasterD = result.rasterC;
		}
		result.SetTimestamp(imageStream.Length);
		result.imageStream = imageStream;
		// Rewinding leaves the stored stream at its start for whoever reads it next, whatever
		// position decoding left it at.
		result.imageStream.Seek(0L, SeekOrigin.Begin);
		return result;
	}

	/// <summary>
	/// Same pipeline as LoadPage, filling a PdfFormHolder instead of PageResources.
	/// </summary>
	internal PdfFormHolder LoadSheet(Stream imageStream)
	{
		PdfFormHolder sheet = new PdfFormHolder();
		Bitmap bitmap = new Bitmap(imageStream);
		sheet.bitmap = bitmap;
		sheet.rasterA = ToGrayImage(bitmap);
		sheet.rasterB = ScaleToTarget(sheet.rasterA, out sheet.width);
		AdaptiveThresholder thresholder = new AdaptiveThresholder(_pools);
		sheet.rasterC = thresholder.ApplyAdaptiveThreshold(sheet.rasterB, 8);
		if (_doNotCalcSkew)
		{
			sheet.rasterD = new ScanImageProcessor(_pools).ApplyBinarization(sheet);
		}
		else
		{
			sheet.rasterD = sheet.rasterC;
		}
		sheet.SetTimestamp(imageStream.Length);
		sheet.imageStream = imageStream;
		sheet.imageStream.Seek(0L, SeekOrigin.Begin);
		return sheet;
	}

	/// <summary>
	/// Expands each gray byte into three equal channel bytes of a 24-bit RGB bitmap, one row at a
	/// time, through a pooled buffer of Width * 3 bytes.
	/// </summary>
	internal Bitmap ToBitmap(PooledByteMatrix grayImage)
	{
		int num2 = 3;
		int num3 = grayImage.Width * num2;
		MemoryOwner<byte> memoryOwner = MemoryOwner<byte>.Allocate(num3, _pools.bytePool, AllocationMode.Default);
		try
		{
			byte[] array = memoryOwner.DangerousGetArray().Array;
			Bitmap bitmap = new Bitmap(grayImage.Width, grayImage.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, grayImage.Width, grayImage.Height), ImageLockMode.ReadWrite, ((System.Drawing.Image)bitmap).PixelFormat);
			for (int i = 0; i < grayImage.Height; i++)
			{
				Span<byte> span = grayImage.GetRowSpan(i);
				byte b = 0;
				int num4 = 0;
				int num5 = 1;
				int num6 = 2;
				int num7 = 0;
				// num4, num5 and num6 walk the three channel slots of each pixel while num7 walks
				// the source column; with Width 4, num3 is 12 and num6 takes 2, 5, 8 and 11, so
				// all four pixels are written.
				while (num6 < num3)
				{
					b = span[num7];
					array[num4] = b;
					array[num5] = b;
					array[num6] = b;
					num4 += num2;
					num5 += num2;
					num6 += num2;
					num7++;
				}
				// Each row starts at Scan0 plus i times Stride, because Stride can be padded
				// beyond Width * 3; only num3 bytes are copied, so the padding and any extra
				// length of the pooled array are left alone.
				nint destination = bitmapData.Scan0 + i * bitmapData.Stride;
				System.Runtime.InteropServices.Marshal.Copy(array, 0, destination, num3);
			}
			bitmap.UnlockBits(bitmapData);
			return bitmap;
		}
		finally
		{
			((IDisposable)memoryOwner)?.Dispose();
		}
	}

	/// <summary>
	/// Reads each bitmap row into a pooled buffer and lets GrayscaleConverter reduce it to one byte
	/// per pixel in the matching row of the result. Bytes per pixel come from the pixel format
	/// size, so a 32-bit image gives num = 4 and a 1000-pixel row copies 4000 bytes.
	/// </summary>
	internal PooledByteMatrix ToGrayImage(Bitmap image)
	{
		int num = Image.GetPixelFormatSize(image.PixelFormat) / 8;
		int num2 = num * image.Width;
		MemoryOwner<byte> memoryOwner = MemoryOwner<byte>.Allocate(num2, _pools.bytePool, AllocationMode.Default);
		try
		{
			byte[] array = memoryOwner.DangerousGetArray().Array;
			PooledByteMatrix result = PooledByteMatrix.Create(image.Width, image.Height, _pools.bytePool, AllocationMode.Default);
			System.Drawing.Imaging.BitmapData bitmapData = image.LockBits(new Rectangle(default(Point), image.Size), ImageLockMode.ReadOnly, image.PixelFormat);
			GrayscaleConverter converter = new GrayscaleConverter(-1, -1, -1);
			for (int i = 0; i < image.Height; i++)
			{
				nint source = bitmapData.Scan0 + i * bitmapData.Stride;
				System.Runtime.InteropServices.Marshal.Copy(source, array, 0, num2);
				Span<byte> destination = result.GetRowSpan(i);
				// memoryOwner.Span is exactly num2 bytes long, so the converter sees one row even
				// when the pooled array behind it is longer.
				converter.ToGrayscale(memoryOwner.Span, destination, num);
			}
			image.UnlockBits(bitmapData);
			return result;
		}
		finally
		{
			((IDisposable)memoryOwner)?.Dispose();
		}
	}

	/// <summary>
	/// Returns the input itself when no step is needed, otherwise a new matrix from Upsample or
	/// Downsample; imageScale gives the factor applied to the height.
	/// </summary>
	internal PooledByteMatrix ScaleToTarget(PooledByteMatrix input, out double imageScale)
	{
		int num = ComputeIterations(input.Height, out imageScale);
		if (num == 0)
		{
			return input;
		}
		if (num > 0)
		{
			return Upsample(input, num);
		}
		return Downsample(input, num);
	}

	/// <summary>
	/// Doubles the matrix iterations times. Each intermediate matrix is disposed once the next one
	/// is built, but the caller's input is not. With iterations of zero or less it returns null, a
	/// case ScaleToTarget does not reach.
	/// </summary>
	internal PooledByteMatrix Upsample(PooledByteMatrix input, int iterations)
	{
		PooledByteMatrix current = input;
		PooledByteMatrix next = null;
		for (int num = iterations; num > 0; num--)
		{
			next = Upsample(current);
			if (current != input)
			{
				current.Dispose();
			}
			current = next;
		}
		return next;
	}

	/// <summary>
	/// Doubles both axes. Each input row is first spread across the top half of a cleared result;
	/// then each of the 2 * Width columns is spread from its top Height entries to the full 2 *
	/// Height.
	/// </summary>
	private PooledByteMatrix Upsample(PooledByteMatrix input)
	{
		int num = input.Height * 2;
		int num2 = input.Width * 2;
		PooledByteMatrix result = PooledByteMatrix.Create(num2, num, _pools.bytePool, AllocationMode.Clear);
		for (int i = 0; i < input.Height; i++)
		{
			Span<byte> lineFrom = input.GetRowSpan(i);
			Span<byte> lineTo = result.GetRowSpan(i);
			Upsample(lineFrom, lineTo);
		}
		// The separate column buffer keeps the source entries intact while they are still being
		// read, because the upsampled column is written back over the same column of result.
		MemoryOwner<byte> memoryOwner = MemoryOwner<byte>.Allocate(num, _pools.bytePool, AllocationMode.Clear);
		try
		{
			byte[] array = memoryOwner.DangerousGetArray().Array;
			CommunityToolkit.HighPerformance.Memory2D<byte> column = new CommunityToolkit.HighPerformance.Memory2D<byte>(array, num, 1);
			for (int j = 0; j < result.Width; j++)
			{
				CommunityToolkit.HighPerformance.Memory2D<byte> memory2D = result.GetColumn(j);
				CommunityToolkit.HighPerformance.Memory2D<byte> memory2D2 = result.GetColumn(j).Slice(0, 0, input.Height, 1);
				// Cleared for every column because the interpolation adds into target cells rather
				// than assigning them.
				memoryOwner.Span.Clear();
				Upsample(memory2D2, column);
				column.CopyTo(memory2D);
			}
			return result;
		}
		finally
		{
			((IDisposable)memoryOwner)?.Dispose();
		}
	}

	/// <summary>
	/// Places each source sample at an odd target index and builds each even index by adding halves
	/// of its two neighbours, so the target must start cleared and be twice the source length. For
	/// src [100, 200] into four zeros, the loop gives [50, 100, 50, 0] and the edge lines then give
	/// [100, 100, 150, 200].
	/// </summary>
	private void Upsample(Span<byte> src, Span<byte> trg)
	{
		int i = src.Length - 1;
		byte b;
		byte b2;
		for (int j = 0; j < i; j++)
		{
			b = src[j];
			b2 = (byte)((double)b * 0.5);
			trg[j * 2 + 1 - 1] += b2;
			trg[j * 2 + 1] = b;
			trg[j * 2 + 1 + 1] += b2;
		}
		trg[0] = src[0];
		trg[trg.Length - 2] += (byte)((double)src[src.Length - 1] * 0.5);
		trg[trg.Length - 1] = src[src.Length - 1];
	}

	/// <summary>
	/// Column form of the row interpolation: j steps over the odd target rows while num2 walks the
	/// source rows, with the same edge handling at top and bottom.
	/// </summary>
	private void Upsample(CommunityToolkit.HighPerformance.Memory2D<byte> src, CommunityToolkit.HighPerformance.Memory2D<byte> trg)
	{
		int num = trg.Span.Height - 1;
		for (int i = 0; i < src.Span.Width; i++)
		{
			int num2 = 0;
			for (int j = 1; j < num; j += 2)
			{
				byte b = src.Span[num2, i];
				byte b2 = (byte)((double)b * 0.5);
				trg.Span[j - 1, i] += b2;
				trg.Span[j, i] = b;
				trg.Span[j + 1, i] += b2;
				num2++;
			}
			trg.Span[0, i] = src.Span[0, i];
			trg.Span[trg.Span.Height - 2, i] += (byte)((double)src.Span[src.Span.Height - 1, i] * 0.5);
			trg.Span[trg.Span.Height - 1, i] = src.Span[src.Span.Height - 1, i];
		}
	}

	/// <summary>
	/// Halves the matrix once per step, counting iterations up from a negative value toward zero.
	/// Intermediates are disposed as in Upsample, and the input is kept.
	/// </summary>
	internal PooledByteMatrix Downsample(PooledByteMatrix input, int iterations)
	{
		PooledByteMatrix current = input;
		PooledByteMatrix next = null;
		for (int num = iterations; num < 0; num++)
		{
			next = Downsample(current);
			if (current != input)
			{
				current.Dispose();
			}
			current = next;
		}
		return next;
	}

	/// <summary>
	/// Halves the width row by row into a temporary matrix of full height, then halves the height
	/// column by column into the result; the temporary is disposed in the finally block. Odd sizes
	/// round down, so a 5 by 3 input becomes 2 by 1.
	/// </summary>
	private PooledByteMatrix Downsample(PooledByteMatrix input)
	{
		int i = input.Height / 2;
		int num = input.Width / 2;
		PooledByteMatrix halfWidth = PooledByteMatrix.Create(num, input.Height, _pools.bytePool, AllocationMode.Clear);
		try
		{
			for (int j = 0; j < input.Height; j++)
			{
				Span<byte> lineFrom = input.GetRowSpan(j);
				Span<byte> lineTo = halfWidth.GetRowSpan(j);
				Downsample(lineFrom, lineTo);
			}
			PooledByteMatrix result = PooledByteMatrix.Create(num, i, _pools.bytePool, AllocationMode.Default);
			for (int k = 0; k < num; k++)
			{
				CommunityToolkit.HighPerformance.Memory2D<byte> column = halfWidth.GetColumn(k);
				CommunityToolkit.HighPerformance.Memory2D<byte> column2 = result.GetColumn(k);
				Downsample(column, column2);
			}
			return result;
		}
		finally
		{
			halfWidth?.Dispose();
		}
	}

	/// <summary>
	/// Smooths each source triple centred on an odd index with 1-2-1 weights into one target value,
	/// then replaces the first and last target values with edge averages that weight the end sample
	/// three times. For src [40, 80, 120, 160], the loop sets trg[0] to 80 and the edges then give
	/// [50, 150].
	/// </summary>
	private void Downsample(Span<byte> src, Span<byte> trg)
	{
		int num = src.Length - 1;
		int i = 1;
		int num2 = 0;
		while (i < num)
		{
			trg[num2] = GetSpecialAverage(src[i - 1], src[i], src[i + 1]);
			i += 2;
			num2++;
		}
		trg[0] = GetSpecialAverage(src[0], src[0], src[1]);
		trg[trg.Length - 1] = GetSpecialAverage(src[num - 1], src[num], src[num]);
	}

	/// <summary>
	/// Column counterpart of the row smoothing, using the same 1-2-1 weights and edge replacements
	/// on every column.
	/// </summary>
	private void Downsample(CommunityToolkit.HighPerformance.Memory2D<byte> src, CommunityToolkit.HighPerformance.Memory2D<byte> trg)
	{
		CommunityToolkit.HighPerformance.Span2D<byte> span = src.Span;
		CommunityToolkit.HighPerformance.Span2D<byte> span2 = trg.Span;
		int height = span.Height - 1;
		for (int i = 0; i < span.Width; i++)
		{
			int j = 1;
			int num = 0;
			while (j < height)
			{
				span2[num, i] = GetSpecialAverage(span[j - 1, i], span[j, i], span[j + 1, i]);
				j += 2;
				num++;
			}
			span2[0, i] = GetSpecialAverage(span[0, i], span[0, i], span[1, i]);
			span2[span2.Height - 1, i] = GetSpecialAverage(span[height - 1, i], span[height, i], span[height, i]);
		}
	}

	/// <summary>
	/// Returns how many doubling (positive) or halving (negative) steps move the height toward the
	/// 1000 to 1800 range, along with the matching scale factor. Heights strictly between 1000 and
	/// 1800 need no step; 600 gives 1 step with scale 2.0, and 4000 gives -2 with scale 0.25 after
	/// passing 2000 and 1000.
	/// </summary>
	private int ComputeIterations(int imageHeight, out double imageScale)
	{
		int result = 0;
		imageScale = 1.0;
		bool num = (double)imageHeight < 1800.0;
		bool flag = (double)imageHeight > 1000.0;
		if (num && flag)
		{
			return result;
		}
		// 1647 splits the two branches: heights below 1000 grow and heights above 1800 shrink,
		// while 1000 itself and 1800 itself end with zero steps.
		if ((double)imageHeight < 1647.0)
		{
			int num2 = imageHeight;
			while (num2 < 1000.0)
			{
				result++;
				num2 *= 2;
				imageScale *= 2.0;
			}
		}
		else
		{
			int num3 = imageHeight;
			while (num3 > 1800.0)
			{
				result--;
				num3 /= 2;
				imageScale /= 2.0;
			}
		}
		return result;
	}

	/// <summary>
	/// The sum is computed in int, so its maximum of 1020 cannot overflow, and the truncated
	/// quotient always fits a byte.
	/// </summary>
	private byte GetSpecialAverage(byte first, byte second, byte third)
	{
		return (byte)((first + 2 * second + third) / 4);
	}
}
