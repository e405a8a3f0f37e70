/*
 * Allocates arrays and two-dimensional buffers. After each OutOfMemoryException or breach of a
 * configured limit, it shrinks the request and retries until an allocation succeeds. It also
 * checks whether a byte total can be held all at once in chunks.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadConvert.Converteres.Common;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class MemoryAllocator : IGenericFactory
{
	public T[] CreateArray<T>(long size)
	{
		// Only byte arrays reject a non-positive size up front.
		if (typeof(T) == typeof(byte) && size <= 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923742742), ResourceStrings2.GetString(-923326969));
		}
		long num = size;
		T[] result = null;
		int num2 = 2;
		while (result == null)
		{
			try
			{
				if (MemoryUtility.GetMemoryLimit() > 0 && num > MemoryUtility.GetMemoryLimit())
				{
					throw new OutOfMemoryException();
				}
				result = new T[num];
				continue;
			}
			catch (OutOfMemoryException)
			{
				// The divisor doubles on each retry, so 1000 becomes 500, then 125, then 15. A
				// size smaller than the divisor is clamped to 1 once, and a further failure at 1
				// rethrows.
				long num3 = num / num2;
				if (num > 1 && num3 == 0)
				{
					num3 = 1L;
				}
				num = num3;
				num2 <<= 1;
				if (num == 0L)
				{
					throw;
				}
				continue;
			}
		}
		return result;
	}

	public Buffer2<T> CreateBuffer<T>(int width, int height)
	{
		T[] data = null;
		int num = 2;
		int num2 = width;
		int num3 = height;
		while (data == null)
		{
			try
			{
				long num4 = (long)num2 * num3;
				if (num4 > int.MaxValue
					|| (PixelBufferAllocator.get_MaxPixelCount() > 0 && num4 > PixelBufferAllocator.get_MaxPixelCount()))
				{
					throw new OutOfMemoryException();
				}
				data = new T[num4];
				continue;
			}
			catch (OutOfMemoryException)
			{
				// Height is cut first by the growing divisor. Once height reaches 1, the divisor
				// resets to 1 and is doubled to 2, and width is cut instead. It rethrows when both
				// are 1; the returned buffer carries the reduced dimensions.
				if (num3 > 1)
				{
					num3 /= num;
					if (num3 <= 1)
					{
						num3 = 1;
						num = 1;
					}
				}
				else
				{
					if (num2 <= 1)
					{
						throw;
					}
					num2 /= num;
					if (num2 < 1)
					{
						num2 = 1;
					}
				}
				num <<= 1;
				continue;
			}
		}
		return new Buffer2<T>(num2, num3, data);
	}

	public bool IsAligned(ulong size)
	{
		bool result = false;
		IList<byte[]> list = new List<byte[]>();
		try
		{
			// Returns true only if every chunk could be held at the same time; the entries are
			// nulled afterwards so the arrays become unreachable.
			while (size > 0)
			{
				ulong num = size;
				// Splits the request into chunks of at most 1073741824 bytes, well below the
				// single-array limit.
				ulong num2 = ((num > 1073741824UL) ? 1073741824UL : num);
				size -= num2;
				byte[] item = new byte[num2];
				list.Add(item);
			}
			result = true;
		}
		catch (OutOfMemoryException)
		{
		}
		finally
		{
			for (int num3 = list.Count - 1; num3 >= 0; num3--)
			{
				list[num3] = null;
			}
		}
		return result;
	}
}
