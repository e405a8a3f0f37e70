/*
 * Stores bytes in a list, encoding each through EncodeValue with its position and decoding it on
 * read. ReadBit returns the current count, Align empties the list, and Dispose empties it and then
 * drops it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class ByteList : IBitReader, IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private List<byte> items = new List<byte>();

		public ByteList()
		{
		}

		#region IBitReader Members
		public int ReadBit()
		{
			return items.Count;
		}
		public void Align()
		{
			items.Clear();
		}
		public IBitReader Clone()
		{
			return new ByteList();
		}
		public void Dispose()
		{
			Align();
			items = null;
		}
		public void ReadBits(int index, out byte value)
		{
			value = this.DecodeValue(items[index], index);
		}
		public void WriteBits(int index, ref byte value)
		{
			// Writing past the end first pads every missing position with an encoded zero. For
			// example, with 2 items and index 5, positions 2 to 4 get zeros and then 5 is
			// appended.
			while (items.Count < index)
				items.Add(EncodeValue(0, items.Count));
			if (items.Count == index)
				items.Add(EncodeValue(value, index));
			else
				items[index] = EncodeValue(value, index);
		}
		#endregion
	}
