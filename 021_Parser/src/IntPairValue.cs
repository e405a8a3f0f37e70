/// <summary>
/// Represents a pair of integer values.
/// </summary>
internal sealed class IntPairValue : ReaderBase
{
	/// <summary>
	/// The first value.
	/// </summary>
	private int first;

	/// <summary>
	/// The second value.
	/// </summary>
	private int second;

	/// <summary>
	/// Initializes a new instance of the IntPairValue class.
	/// </summary>
	/// <param name="first">The first value.</param>
	/// <param name="second">The second value.</param>
	public IntPairValue(int first, int second) : base(ItemKind.Int32)
	{
		// The setters are private, so both values are fixed once constructed.
		this.SetFirst(first);
		this.SetSecond(second);
	}

	/// <summary>
	/// Gets the first value.
	/// </summary>
	/// <returns>The first value.</returns>
	public int GetFirst()
	{ 
		return first;
	}

	/// <summary>
	/// Sets the first value.
	/// </summary>
	/// <param name="value">Value being set.</param>
	private void SetFirst(int value)
	{ 
		first = value;
	}

	 /// <summary>
	 /// Gets the second value.
	 /// </summary>
	 /// <returns>The second value.</returns>
	public int GetSecond()
	{ 
		return second;
	}

	/// <summary>
	/// Sets the second value.
	/// </summary>
	/// <param name="value">Value being set.</param>
	private void SetSecond(int value)
	{ 
		second = value;
	}
}
