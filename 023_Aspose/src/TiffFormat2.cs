/*
 * Detects TIFF input by reading an 8-byte header. The first two bytes must be a declared ByteOrder
 * value, and the following 16-bit number, read in that byte order, must equal 42. Up to 32 bytes
 * after the header are then checked against two ASCII markers, and a hit rejects the buffer.
 * Accepted buffers are decoded by a new TiffDecoder.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;

internal sealed class TiffFormat2 : Codec, IImageFormat
{
	public TiffFormat2()
	{
	}

	public ImageFormat2 Format()
	{
		return ImageFormat2.Tiff;
	}

	public bool Matches(ByteBuffer buffer, DecodeOptions3 options)
	{
		if (buffer.sziFv() < 8L)
		{
			return false;
		}
		buffer.sziFd(0L);
		byte[] array;
		array = new byte[8];
		if (buffer.sziFd(array, 0, array.Length) < array.Length)
		{
			return false;
		}
		// The mark is read in machine order and cast without validation, so the Enum.IsDefined
		// test below is what rejects unknown values.
		ByteOrder c = (ByteOrder)(ushort)BitConverter.ToInt16(array, 0);
		// Only the big-endian case goes through ByteConverter.jbm; any other mark is read with
		// BitConverter in machine order.
		short icc = ((c != ByteOrder.BigEndian) ? BitConverter.ToInt16(array, 2) : ByteConverter.jbm(array, 2));
		if ((!Enum.IsDefined(typeof(ByteOrder), c)) || icc != 42)
		{
			return false;
		}
		if (buffer.sziFv() > 8L)
		{
			// For example, a 20-byte buffer gives Math.Min(32, 12) = 12 bytes to read after the
			// header.
			int num = (int)Math.Min(32L, buffer.sziFv() - 8);
			if (num > 0)
			{
				buffer.sziFd(8L);
				byte[] num2;
				int n;
				num2 = new byte[num];
				n = buffer.sziFd(num2, 0, num);
				byte[] needle = Encoding.ASCII.GetBytes(ResourceCache.Lookup(596791016));
				byte[] need = Encoding.ASCII.GetBytes(ResourceCache.Lookup(596791001));
				// Only the n bytes actually read are passed on, so a short read limits what the
				// markers are compared against.
				if (ArrayCloner.d(num2, n, needle) || ArrayCloner.d(num2, n, need))
				{
					return false;
				}
			}
		}
		return true;
	}

	public Document CreateDecoder()
	{
		return new TiffDecoder();
	}
}
