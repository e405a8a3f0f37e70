/*
 * Presents a byte segment as an array of floats, each element made of strided components. The
 * indexers turn an element index, and optionally a component index, into a byte offset. They then
 * call the getter or setter delegate, which holds one of the conversion methods. The normalized
 * variants map the stored integers to the 0..1 range for unsigned types and the -1..1 range for
 * signed types.
 */
using System;

internal partial struct NormalizedBufferView
{
	private delegate void ElementSetter(int offset, float value);

	private delegate float ElementGetter(int offset);

	private System.ArraySegment<byte> buffer;

	/// <summary>
	/// The element stride and component stride are byte distances. An element starts at
	/// arrayIndex*elementStride and its components follow at componentStride apart.
	/// </summary>
	private int elementStride;

	private int componentStride;

	private int elementCount;

	private ElementGetter getter;

	private ElementSetter setter;

	/// <summary>
	/// These casts truncate toward zero, so 2.9 becomes 2.
	/// </summary>
	private void WriteByte(int offset, float value)
	{
		Write(offset, (byte)value);
	}

	private void WriteSByte(int offset, float value)
	{
		Write(offset, (sbyte)value);
	}

	private void WriteUInt16(int offset, float value)
	{
		Write(offset, (ushort)value);
	}

	private void WriteInt16(int offset, float value)
	{
		Write(offset, (short)value);
	}

	private void WriteUInt32(int offset, float value)
	{
		Write(offset, (uint)value);
	}

	private float ReadNormalizedByte(int offset)
	{
		// An unsigned byte is divided by its maximum, so 255 maps to 1 and 0 maps to 0.
		return ReadByte(offset) / 255f;
	}

	private void WriteNormalizedByte(int offset, float value)
	{
		// This rounds down by truncation: 0.5*255 = 127.5 is stored as 127.
		WriteByte(offset, value * 255f);
	}

	/// <summary>
	/// Dividing by 127 turns -128 into about -1.008, and Math.Max clamps that to -1 so the range
	/// stays -1..1.
	/// </summary>
	private float ReadNormalizedSByte(int offset)
	{
		return Math.Max(ReadSByte(offset) / 127f, -1f);
	}

	private void WriteNormalizedSByte(int offset, float value)
	{
		// Signed values are rounded before truncation: 0.5*127 = 63.5 rounds to 64, since
		// Math.Round sends halves to the even neighbour.
		WriteSByte(offset, (float)Math.Round((double)(value * 127f)));
	}

	private float ReadNormalizedUInt16(int offset)
	{
		return ReadUInt16(offset) / 65535f;
	}

	private void WriteNormalizedUInt16(int offset, float value)
	{
		WriteUInt16(offset, value * 65535f);
	}

	private float ReadNormalizedInt16(int offset)
	{
		return Math.Max(ReadInt16(offset) / 32767f, -1f);
	}

	private void WriteNormalizedInt16(int offset, float value)
	{
		WriteInt16(offset, (float)Math.Round((double)(value * 32767f)));
	}

	private void Write<T>(int offset, T value) where T : struct
	{
		// The offset is relative to the segment, so the segment's own start in the backing array
		// is added here.
		ByteWriter.WriteStruct<T>(buffer.Array, buffer.Offset + offset, value);
	}

	/// <summary>
	/// Returns the segment length in bytes, not the number of elements.
	/// </summary>
	public int GetLength()
	{
		return buffer.Count;
	}

	public int GetElementCount()
	{
		return elementCount;
	}

	public float this[int arrayIndex]
	{
		get
		{
			return getter(arrayIndex * elementStride);
		}
		set
		{
			// NaN and infinities are rejected before any byte is written, so a failed set leaves
			// the buffer unchanged.
			if (!FloatChecker.IsFinite(value))
			{
				throw new NotFiniteNumberException(ResourceStrings2.GetString(-923334613), value);
			}
			setter(arrayIndex * elementStride, value);
		}
	}

	public float this[int arrayIndex, int index]
	{
		get
		{
			// With elementStride 12 and componentStride 4, [2,1] reads the component at byte 2*12
			// + 1*4 = 28.
			return getter(arrayIndex * elementStride + index * componentStride);
		}
		set
		{
			if (!FloatChecker.IsFinite(value))
			{
				throw new NotFiniteNumberException(ResourceStrings2.GetString(-923334613), value);
			}
			setter(arrayIndex * elementStride + index * componentStride, value);
		}
	}
}
