/*
 * Growable byte list that stores each byte through EncodeByte and reads it back through
 * DecodeByte, both given the byte's index.
 */
using System;
using System.Collections.Generic;
internal sealed partial class ByteBuffer : IByteBuffer, System.IDisposable {
	private System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
	public ByteBuffer() {
	}
	public int GetCount() {
		return bytes.Count;
	}
	public void Clear() {
		bytes.Clear();
	}
	public IByteBuffer CreateNew() {
		return new ByteBuffer();
	}
	#region Destructors
	public void Dispose() {
		Clear();
		bytes = null;
	}
	#endregion
	public void TryReadByte(int index, out byte value) {
		// An index at or past the count makes the List indexer throw ArgumentOutOfRangeException.
		value = DecodeByte(bytes[index], index);
	}
	public void WriteByte(int index, ref byte value) {
		int count = bytes.Count;
		// A write past the end pads with encoded zeros: with count 2 and index 4, zeros go at 2
		// and 3, then the value is appended at 4.
		while (true) {
			if (count > index) {
				bytes[index] = EncodeByte(value, index);
				return;
			} 
			if (count == index) {
				bytes.Add(EncodeByte(value, count));
				return;
			} 
			bytes.Add(EncodeByte(0, count));
			count++;
		}
	}
}
