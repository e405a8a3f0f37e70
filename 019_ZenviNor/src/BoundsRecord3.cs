/// <summary>
/// Holds four independent bounds; no ordering between left and right or top and bottom is enforced.
/// </summary>
internal sealed class BoundsRecord3 : CounterBase {
	private int left;
	private int top;
	private int right;
	private int bottom;

	/// <summary>
	/// Gets the left bound.
	/// </summary>
	/// <returns>The left bound.</returns>
	public int GetLeft() {
		return left;
	}

	/// <summary>
	/// Sets the left bound.
	/// </summary>
	/// <param name="value">The left bound.</param>
	public void SetLeft(int value) {
		left = value;
	}

	/// <summary>
	/// Gets the top bound.
	/// </summary>
	/// <returns>The top bound.</returns>
	public int GetTop() {
		return top;
	}

	/// <summary>
	/// Sets the top bound.
	/// </summary>
	/// <param name="value">The top bound.</param>
	public void SetTop(int value) {
		top = value;
	}

	/// <summary>
	/// Gets the right bound.
	/// </summary>
	/// <returns>The right bound.</returns>
	public int GetRight() {
		return right;
	}

	/// <summary>
	/// Sets the right bound.
	/// </summary>
	/// <param name="value">The right bound.</param>
	public void SetRight(int value) {
		right = value;
	}

	/// <summary>
	/// Gets the bottom bound.
	/// </summary>
	/// <returns>The bottom bound.</returns>
	public int GetBottom() {
		return bottom;
	}

	/// <summary>
	/// Sets the bottom bound.
	/// </summary>
	/// <param name="value">The bottom bound.</param>
	public void SetBottom(int value) {
		bottom = value;
	}
}
