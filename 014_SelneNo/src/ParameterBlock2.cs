/*
 * Views a caller-supplied byte array as five big-endian 16-bit fields at offsets 0, 2, 4, 6 and 8:
 * two lower/upper pairs and a factor stored in hundredths. Setters validate and write into the
 * array in place and raise the changed event only when the stored value actually changes; GetBytes
 * returns that same array. The array needs at least 10 bytes for every accessor to work.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

[Label]
internal sealed class ParameterBlock2
{
	private byte[] data;

	private EventHandler changed;

	internal void AddChangedHandler(EventHandler handler)
	{
		// Adds the handler with a compare-and-swap loop: if another thread changed the delegate
		// between the read and the swap, the loop retries with the newer value.
		EventHandler current = changed;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Combine(previous, handler);
			current = Interlocked.CompareExchange(ref changed, value, previous);
		}
		while (current != previous);
	}

	internal void RemoveChangedHandler(EventHandler handler)
	{
		EventHandler current = changed;
		EventHandler previous;
		do
		{
			previous = current;
			EventHandler value = (EventHandler)Delegate.Remove(previous, handler);
			current = Interlocked.CompareExchange(ref changed, value, previous);
		}
		while (current != previous);
	}

	internal ParameterBlock2(byte[] bytes)
	{
		data = bytes;
	}

	public short GetLowerBound()
	{
		return BigEndianConverter.ReadBigEndianInt16(data, 0);
	}

	public void SetLowerBound(short value)
	{
		// Setting the already stored value returns early, so it neither validates nor raises
		// changed.
		if (value != GetLowerBound())
		{
			ValidateByteRange(value);
			// Lower must sit at least 2 below upper: with upper 100, 98 is the largest allowed
			// lower.
			if (value > GetUpperBound() - 2)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(1522723743) + (GetUpperBound() - 2));
			}
			Array.Copy(BigEndianConverter.GetBytesBigEndianInt16(value), 0, data, 0, 2);
			RaiseChanged();
		}
	}

	public short GetUpperBound()
	{
		return BigEndianConverter.ReadBigEndianInt16(data, 2);
	}

	public void SetUpperBound(short value)
	{
		if (value != GetUpperBound())
		{
			ValidateByteRange(value);
			// Upper must be at least lower + 2: with lower 10, 12 is the smallest allowed upper.
			if (value < GetLowerBound() + 2)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(1522723410) + (GetLowerBound() + 2) + StringTable.GetString(1522723351));
			}
			Array.Copy(BigEndianConverter.GetBytesBigEndianInt16(value), 0, data, 2, 2);
			RaiseChanged();
		}
	}

	public float GetFactor()
	{
		// Raw 125 reads back as 1.25.
		return (float)(int)GetRawFactor() / 100f;
	}

	public void SetFactor(float value)
	{
		if (value < 0.01f || value > 9.99f)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522723333));
		}
		// 1.25 becomes Math.Round(125.0) = 125; the allowed 0.01 to 9.99 maps onto the raw range 1
		// to 999.
		SetRawFactor((short)Math.Round(value * 100f));
	}

	public short GetAltLowerBound()
	{
		return BigEndianConverter.ReadBigEndianInt16(data, 4);
	}

	public void SetAltLowerBound(short value)
	{
		if (value != GetAltLowerBound())
		{
			ValidateByteRange(value);
			if (value > GetAltUpperBound() - 2)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(1522723520) + (GetAltUpperBound() - 2));
			}
			Array.Copy(BigEndianConverter.GetBytesBigEndianInt16(value), 0, data, 4, 2);
			RaiseChanged();
		}
	}

	public short GetAltUpperBound()
	{
		return BigEndianConverter.ReadBigEndianInt16(data, 6);
	}

	public void SetAltUpperBound(short value)
	{
		if (value != GetAltUpperBound())
		{
			ValidateByteRange(value);
			if (value < GetAltLowerBound() + 2)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(1522723462) + (GetAltLowerBound() + 2) + StringTable.GetString(1522723351));
			}
			Array.Copy(BigEndianConverter.GetBytesBigEndianInt16(value), 0, data, 6, 2);
			RaiseChanged();
		}
	}

	internal short GetRawFactor()
	{
		return BigEndianConverter.ReadBigEndianInt16(data, 8);
	}

	internal void SetRawFactor(short value)
	{
		if (value != GetRawFactor())
		{
			// Raw factors outside 1 to 999 throw, matching SetFactor's float range.
			if (value < 1 || value > 999)
			{
				throw new ArgumentOutOfRangeException(StringTable.GetString(1522722138));
			}
			Array.Copy(BigEndianConverter.GetBytesBigEndianInt16(value), 0, data, 8, 2);
			RaiseChanged();
		}
	}

	internal byte[] GetBytes()
	{
		return data;
	}

	private void RaiseChanged()
	{
		changed?.Invoke(this, EventArgs.Empty);
	}

	private void ValidateByteRange(short value)
	{
		// Bounds must fit a byte, 0 to 255, before the pairing rule is checked.
		if (value < 0 || value > 255)
		{
			throw new ArgumentOutOfRangeException(StringTable.GetString(1522722053));
		}
	}
}
