using System;

/// <summary>
/// Represents 32-bit float converter.
/// </summary>
internal sealed class ByteToFloatConverter : PixelConverterBase
{
	protected override void ConvertRow(byte[] source, int sourcePosition, int sourceStep, int components, int bytesPerSample,
		byte[] destination, int destinationPosition, int destinationStep)
	{
		int destinationOffset = destinationPosition;

		// Every byte of the source from sourcePosition on becomes one 4-byte float, written from
		// destinationPosition, so the destination must hold four times that many bytes.
		for (int i = sourcePosition; i < source.Length; i++)
		{
			Buffer.BlockCopy(BitConverter.GetBytes((float) source[i]), 0, destination, destinationOffset, 4);
			destinationOffset += 4;
		}
	}
}
