/// <summary>
/// Holds the byte parts of a key and hands out copies of them
/// </summary>
internal sealed class KeyParameters3 : AsymmetricKeyBase  {
	private readonly byte[] fourth;
	
	private readonly byte[] first;
	
	private readonly byte[] second;
	private readonly byte[] third;

	/// <summary>
	/// The base is given true, and every part is copied on entry, so later changes to the caller's
	/// arrays do not reach this key.
	/// </summary>
	public KeyParameters3(KeyAlgorithm2 algorithm, byte[] firstPart, byte[] secondPart, byte[] thirdPart, byte[] fourthPart) : base(true, algorithm)
	{
		this.first = ByteArrayHelper.achy(firstPart);
		this.second = ByteArrayHelper.achy(secondPart);
		this.third = ByteArrayHelper.achy(thirdPart);
		this.fourth = ByteArrayHelper.achy(fourthPart);
	}
  
	/// <summary>
	/// Returns the first, second and third parts joined together
	/// </summary>
	public byte[] GetAllParts()
	{
		// The fourth part is left out of the joined result; it is only handed out through
		// GetFourth.
		return ByteArrayHelper.achx(new byte[][]
		{
			this.first,
			this.second,
			this.third
		});
	}

	/// <summary>
	/// Returns a copy of the fourth part
	/// </summary>
	public byte[] GetFourth()
	{
		// Each getter returns a fresh copy, so callers cannot alter the stored parts.
		return ByteArrayHelper.achy(this.fourth);
	}

	/// <summary>
	/// Returns a copy of the first part
	/// </summary>
	public byte[] GetFirst()
	{
		return ByteArrayHelper.achy(this.first);
	}

  /// <summary>
  /// Returns a copy of the second part
  /// </summary>
	public byte[] GetSecond()
	{
		return ByteArrayHelper.achy(this.second);
	}

  /// <summary>
  /// Returns a copy of the third part
  /// </summary>
	public byte[] GetThird()
	{
		return ByteArrayHelper.achy(this.third);
	}
}
