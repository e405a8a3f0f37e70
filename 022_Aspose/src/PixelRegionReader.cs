/*
 * Copies a rectangle of pixels from planar or interleaved source data through the converter into
 * an array rented from the pool. The array is sized height times width times channel count and is
 * returned to the caller without being given back to the pool.
 */
using System;

internal sealed class PixelRegionReader
{
	private readonly PixelConverterBase converter;

	private readonly int bytesPerChannel;

	private readonly int numberOfChannels;

	private readonly IBufferPool<byte> bufferPool;

	public PixelRegionReader(PixelConverterBase boundsAwarePixelLoadingSource, int numberOfChannels, int bytesPerChannel, IBufferPool<byte> pool)
	{
		converter = boundsAwarePixelLoadingSource;
		this.numberOfChannels = numberOfChannels;
		this.bytesPerChannel = bytesPerChannel;
		bufferPool = pool;
	}

	public byte[] ReadPlanarPixels(byte[][] sourceData, Aspose.PSD.Rectangle boundsToProcess)
	{
		byte[] array;
		try
		{
			// For 100 by 50 pixels with 4 channels this requests 20000 bytes; bytesPerChannel
			// plays no part in the size.
			array = bufferPool.Rent(boundsToProcess.Height * boundsToProcess.Width * numberOfChannels);
		}
		catch (System.OverflowException)
		{
			// An overflow while sizing or renting the buffer is reported as out-of-memory, so
			// callers see one error type for an oversized request.
			throw new System.OutOfMemoryException();
		}
		converter.ReadPlanarPixels(boundsToProcess, sourceData, 0, array, 0, bytesPerChannel);
		return array;
	}

	public byte[] ReadPixels(byte[] sourceData, Aspose.PSD.Rectangle boundsToProcess)
	{
		byte[] array;
		try
		{
			array = bufferPool.Rent(boundsToProcess.Height * boundsToProcess.Width * numberOfChannels);
		}
		catch (System.OverflowException)
		{
			throw new System.OutOfMemoryException();
		}
		converter.ReadPixels(boundsToProcess, sourceData, 0, array, 0);
		return array;
	}
}
