internal sealed class CountValue : Element5 {
	private readonly CountSource source;
	private int count;

	/// <summary>
	/// Initializes a new instance of the <see cref="CountValue"/> class.
	/// </summary>
	/// <param name="info">The source of the count.</param>
	public CountValue(CountSource info) {
		this.source = info;
	}

	/// <summary>
	/// Gets the count, taken from the source when there is one.
	/// </summary>
	/// <returns>The count.</returns>
	public int GetCount() {
		if (source != null) {
			return source.dput();
		}
		return count;
	}

	/// <summary>
	/// Sets the count used when there is no source.
	/// </summary>
	/// <param name="value">The count.</param>
	public void SetCount(int value) {
		this.count = value;
	}
}
