/// <summary>
/// Immutable holder for an integer and a boolean set once at construction.
/// </summary>
internal sealed class NumberedFlag {
	protected readonly int number;
	protected readonly bool flag;
	public NumberedFlag(int numberValue, bool flagValue) {
				this.number = numberValue;
		this.flag = flagValue;
	}
	public int GetNumber() {
				return this.number;
	}
	public bool GetFlag() {
				return this.flag;
	}
}
