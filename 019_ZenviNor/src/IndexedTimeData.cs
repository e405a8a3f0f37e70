/// <summary>
/// Keeps a count, an index array and a timestamp array with plain accessors, and reports its kind
/// as the byte for 'n' (110). The setters keep the arrays by reference.
/// </summary>
internal sealed class IndexedTimeData : StyledElement {
	private int _count;
	private int[] _indices;
	private long[] _timestamps;
	internal int GetCount() {
		return _count;
	}
	internal void SetCount(int count) {
		_count = count;
	}
	internal int[] GetIndices() {
		return _indices;
	}
	internal void SetIndices(int[] indices) {
		_indices = indices;
	}
	internal long[] GetTimestamps() {
		return _timestamps;
	}
	internal void SetTimestamps(long[] timestamps) {
		_timestamps = timestamps;
	}
	internal override byte GetKind() {
		return System.Convert.ToByte('n');
	}
}
