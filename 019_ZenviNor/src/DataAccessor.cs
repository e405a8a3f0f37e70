/*
 * Reads and writes fixed-stride elements in a byte buffer, such as vertex attributes or index
 * triples. Element i starts at Order() + Depth() * i, where Order() is the start offset and
 * Depth() is the stride set in the constructor or by Allocate. An optional index map sends logical
 * indices to stored elements: MapIndex returns the index unchanged when there is no map.
 * Deduplicate builds or rewrites this map after compacting repeated elements, so the map and count
 * must be kept in step with the buffer.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Text;

internal sealed class DataAccessor : ShapeStyleState
{
	/// <summary>
	/// Null means no map; ResizeIndexMap fills new slots with -1 until they are set.
	/// </summary>
	private int[] indexMap;
	private int count;
	/// <summary>
	/// Shared byte storage; ReadElements, WriteElement and the Write…Elements methods work directly
	/// on its backing array.
	/// </summary>
	private ByteBuffer9 buffer;
	private TrackedValueStore owner;
	public DataAccessor(VertexAttribute2 attribute, ArrayElementType elementType, int componentCount, bool flag, int stride = -1, int offset = 0, ByteBuffer9 data = null)
	{
		SetAttribute(attribute);
		SetIndex(componentCount);
		SetElementType(elementType);
		SetFlag(flag);
		SetOrder(offset);
		buffer = data;
		// A stride of -1 means packed elements: element size times component count. For example, 3
		// components of a 4-byte type give a stride of 12.
		if (stride == -1)
		{
			SetDepth(NumericHelpers.GetElementSize(elementType) * componentCount);
		}
		else
		{
			SetDepth(stride);
		}
		if (data != null)
		{
			// Integer division drops a trailing partial element, and without data the count stays
			// 0.
			count = data.Length() / Depth();
		}
	}

	public ByteBuffer9 GetBuffer()
	{
		return buffer;
	}

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	/// <summary>
	/// Copies Depth() bytes of the element into target, which must hold at least a full stride.
	/// </summary>
	public void WriteElementBytes(int index, byte[] target)
	{
		int position = Order() + Depth() * index;
		buffer.Read(position, target, Depth());
	}

	public int ElementOffset(int index)
	{
		return Order() + Depth() * index;
	}

	/// <summary>
	/// Reads target.Length consecutive 2-byte values from the start of the element, regardless of
	/// stride, so target must fit within the element.
	/// </summary>
	public void ReadElements(int index, ushort[] target)
	{
		int position = Order() + Depth() * index;
		byte[] bytes = buffer.GetBuffer();
		for (int i = 0; i < target.Length; i++)
		{
			target[i] = ByteConverter2.ReadUInt16(bytes, position);
			position += 2;
		}
	}

	public void ReadElements(int index, uint[] target)
	{
		int position = Order() + Depth() * index;
		byte[] bytes = buffer.GetBuffer();
		for (int i = 0; i < target.Length; i++)
		{
			target[i] = ByteConverter2.ReadUInt32(bytes, position);
			position += 4;
		}
	}

	public void ReadElements(int index, float[] target)
	{
		int position = Order() + Depth() * index;
		for (int i = 0; i < target.Length; i++)
		{
			target[i] = buffer.ReadSingle(position);
			position += 4;
		}
	}

	public void ReadElements(int index, Span<float> target)
	{
		int position = Order() + Depth() * index;
		for (int i = 0; i < target.Length; i++)
		{
			target[i] = buffer.ReadSingle(position);
			position += 4;
		}
	}

	/// <summary>
	/// Reads three consecutive floats at byte offsets 0, 4 and 8 of the element.
	/// </summary>
	public System.Numerics.Vector3 ReadVector3(int index)
	{
		int position = Order() + Depth() * index;
		System.Numerics.Vector3 result = default(System.Numerics.Vector3);
		result.X = buffer.ReadSingle(position);
		position += 4;
		result.Y = buffer.ReadSingle(position);
		position += 4;
		result.Z = buffer.ReadSingle(position);
		return result;
	}

	/// <summary>
	/// Reserves elementCount packed elements and resets the stride to Owner() size times Index()
	/// and the offset to 0, so any interleaved layout is dropped. It always returns true.
	/// </summary>
	public bool Allocate(int elementCount)
	{
		if (buffer == null)
		{
			buffer = new ByteBuffer9();
		}
		int elementSize = NumericHelpers.GetElementSize(Owner()) * Index();
		buffer.Reserve(elementCount * elementSize);
		SetDepth(elementSize);
		SetOrder(0);
		count = elementCount;
		return true;
	}

	public int MapIndex(int index)
	{
		if (indexMap == null)
		{
			return index;
		}
		return indexMap[index];
	}

	public void SetVertexCount(int value)
	{
		count = value;
	}

	public bool HasNoIndexMap()
	{
		return indexMap == null;
	}

	/// <summary>
	/// Passing true removes the map; passing false creates an empty map only when none exists,
	/// keeping an existing map as it is.
	/// </summary>
	public void SetIndexMapEnabled(bool disabled)
	{
		if (disabled)
		{
			indexMap = null;
		}
		else if (indexMap == null)
		{
			indexMap = new int[0];
		}
	}

	public int[] GetIndexMap()
	{
		return indexMap;
	}

	internal TrackedValueStore GetOwner()
	{
		return owner;
	}

	internal void SetOwner(TrackedValueStore value)
	{
		owner = value;
	}

	/// <summary>
	/// Existing entries are kept and only slots past the old length are set to -1; shrinking keeps
	/// the leading entries.
	/// </summary>
	public void ResizeIndexMap(int size)
	{
		int start = 0;
		if (indexMap == null)
		{
			indexMap = new int[size];
		}
		else
		{
			start = indexMap.Length;
			Array.Resize(ref indexMap, size);
		}
		for (int i = start; i < size; i++)
		{
			indexMap[i] = -1;
		}
	}

	public void SetMappedIndex(int index, int value)
	{
		indexMap[index] = value;
	}

	public void ReadInt32(int index, out int value)
	{
		int position = Order() + Depth() * index;
		value = buffer.ReadInt32(position);
	}

	/// <summary>
	/// The three 4-byte values at offsets 0, 4 and 8 are widened to long; for the unsigned type
	/// they are read as uint first, so 0xFFFFFFFF becomes 4294967295 rather than -1. Other element
	/// types throw.
	/// </summary>
	internal Range2 ReadTriple(int index)
	{
		int position = Order() + Depth() * index;
		if (Owner() == ArrayElementType.Int32 || Owner() == ArrayElementType.UInt32)
		{
			bool unsigned = Owner() == ArrayElementType.UINT32;
			long first = unsigned ? (long)(uint)buffer.ReadInt32(position) : buffer.ReadInt32(position);
			long second = unsigned ? (long)(uint)buffer.ReadInt32(position + 4) : buffer.ReadInt32(position + 4);
			long third = unsigned ? (long)(uint)buffer.ReadInt32(position + 8) : buffer.ReadInt32(position + 8);
			return new Range2(first, second, third);
		}
		throw new NotImplementedException("Return values other then int32 and uint32 are not supported yet!");
	}

	/// <summary>
	/// Compacts equal elements in place and keeps references valid through the index map. For
	/// example, elements A, B, A become A, B with map [0, 1, 0] and count 2.
	/// </summary>
	public void Deduplicate()
	{
		Dictionary<VertexKey, int> keys = new Dictionary<VertexKey, int>();
		Dictionary<int, int> remap = new Dictionary<int, int>();
		int uniqueCount = 0;
		// Keys read from this snapshot, so writing unique elements down into the live buffer
		// cannot change bytes that have not been compared yet.
		byte[] snapshot = buffer.ToArray();
		for (int i = 0; i < GetCount(); i++)
		{
			VertexKey key = new VertexKey(this, snapshot, i);
			if (!keys.TryGetValue(key, out var value))
			{
				// The first copy of each distinct element moves to the next free slot; this slot
				// is never after its source, so the compaction stays in order.
				WriteElement(uniqueCount, GetBuffer().GetBuffer(), key.GetOffset());
				value = uniqueCount++;
				keys.Add(key, value);
			}
			remap[i] = value;
		}
		if (uniqueCount != count)
		{
			// With no map, a new one covering every old index is created; with an existing map,
			// each entry is sent through the remap instead.
			if (HasNoIndexMap())
			{
				ResizeIndexMap(count);
				for (int j = 0; j < count; j++)
				{
					SetMappedIndex(j, remap[j]);
				}
			}
			else
			{
				for (int k = 0; k < indexMap.Length; k++)
				{
					SetMappedIndex(k, remap[indexMap[k]]);
				}
			}
			count = uniqueCount;
		}
	}

	/// <summary>
	/// Copies exactly Depth() bytes from source at sourceOffset into the element slot.
	/// </summary>
	public void WriteElement(int index, byte[] source, int sourceOffset)
	{
		int position = Order() + Depth() * index;
		byte[] bytes = buffer.GetBuffer();
		Array.Copy(source, sourceOffset, bytes, position, Depth());
	}

	internal void WriteUInt32Elements(int index, uint[] values)
	{
		int position = Order() + Depth() * index;
		byte[] bytes = buffer.GetBuffer();
		for (int i = 0; i < values.Length; i++)
		{
			ByteConverter2.WriteUInt32(bytes, position, values[i]);
			position += 4;
		}
	}

	internal void WriteUInt16Elements(int index, ushort[] values)
	{
		int position = Order() + Depth() * index;
		byte[] bytes = buffer.GetBuffer();
		for (int i = 0; i < values.Length; i++)
		{
			ByteConverter2.WriteUInt16(bytes, position, values[i]);
			position += 2;
		}
	}

	/// <summary>
	/// A missing buffer is created empty, with stride and offset reset, before the base copy runs.
	/// </summary>
	public override void CopyFrom(ShapeStyleState other)
	{
		if (buffer == null)
		{
			buffer = new ByteBuffer9();
			SetDepth(0);
			SetOrder(0);
		}
		base.CopyFrom(other);
		DataAccessor source = (DataAccessor)other;
		count = source.count;
		if (source.indexMap != null)
		{
			// The map is cloned so the two accessors do not share it; a null source map leaves
			// this accessor's own map in place.
			indexMap = (int[])source.indexMap.Clone();
		}
	}

	/// <summary>
	/// Keys one stored element by its bytes over one stride, with a precomputed 64-bit hash for
	/// dictionary lookups.
	/// </summary>
	private struct VertexKey : IComparable<VertexKey>
	{
		private byte[] data;
		private int offset;
		private int length;
		private readonly long hash;

		public VertexKey(DataAccessor accessor, byte[] bytes, int index)
		{
			length = accessor.Depth();
			offset = accessor.Order() + accessor.Depth() * index;
			data = bytes;
			hash = NumericHelpers.ComputeHash(bytes, offset, length);
		}

		public int GetOffset()
		{
			return offset;
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			// Formats the first three floats of the element with resource format strings.
			builder.AppendFormat(ResourceStrings2.GetString(-923424460), BitConverter.ToSingle(data, offset));
			builder.AppendFormat(ResourceStrings2.GetString(-923424460), BitConverter.ToSingle(data, offset + 4));
			builder.AppendFormat(ResourceStrings2.GetString(-923306875), BitConverter.ToSingle(data, offset + 8));
			return builder.ToString();
		}

		public override int GetHashCode()
		{
			// The 64-bit hash is cut to its low 32 bits.
			return (int)hash;
		}

		public override bool Equals(object obj)
		{
			if (!(obj is VertexKey))
			{
				return false;
			}
			return CompareTo((VertexKey)obj) == 0;
		}

		/// <summary>
		/// Keys are equal only when their hashes match, their offsets differ and their bytes
		/// compare equal over the stride.
		/// </summary>
		public int CompareTo(VertexKey other)
		{
			if (other.hash != hash)
			{
				return -1;
			}
			if (other.offset == offset)
			{
				return -1;
			}
			return NumericHelpers.CompareBytes(data, offset, data, other.offset, length);
		}
	}
}
