/// <summary>
/// Holds a fixed-length integer array for indexed reads and writes, zeroing, and copying between
/// buffers.
/// </summary>
internal sealed class IntBuffer {
	private int length;
	private int[] values;
	public IntBuffer(int size) {
		length = size;
		values = new int[size];
	}
	public void Clear() {
		for (int i = 0; i < length; i++) {
			values[i] = 0;
		}
	}
	public void SetShiftedValue(int index, int shift, int value) {
		// Stores twice shift plus value, so shift 3 and value 1 give 7.
		values[index] = (shift << 1) + value;
	}
	public int GetValue(int index) {
		return values[index];
	}
	public void SetValue(int index, int value) {
		values[index] = value;
	}
	public int GetLength() {
		return length;
	}
	public void CopyFrom(IntBuffer source) {
		// Copies this buffer's length, so a shorter source makes Array.Copy throw.
		global::System.Array.Copy(source.values, 0, values, 0, length);
	}
	public IntBuffer Clone() {
		IntBuffer copy = new IntBuffer(length);
		global::System.Array.Copy(values, 0, copy.values, 0, length);
		return copy;
	}
}
