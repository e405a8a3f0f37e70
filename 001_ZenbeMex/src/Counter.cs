/// <summary>
/// Holds one integer, zero until SetValue replaces it; GetValue reads it.
/// </summary>
internal sealed class Counter {
	private int value;
	public Counter() {
	}

	public int GetValue() {
		return value;
	}

	public void SetValue(int newValue) {
		value = newValue;
	}
}
