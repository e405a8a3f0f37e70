/// <summary>
/// Holds a long count and a bool flag, both set only by the constructor.
/// </summary>
internal sealed class LengthFlag {
	private long count;
	private bool enabled;

	public LengthFlag(long count, bool enabled) {
		this.count = count;
		this.enabled = enabled;
	}

	public long GetCount() {
		return count;
	}

	public bool IsEnabled() {
		return enabled;
	}
}
