/// <summary>
/// Value key over an int array. The constructor and GetValuesCopy pass arrays through
/// ByteArrayHelper.achy, and Equals and GetHashCode both compare contents through achx.
/// </summary>
sealed class IntSequenceKey : IIntArrays
{
	protected readonly int[] values;

	internal IntSequenceKey(int[] values)
	{
		this.values = ByteArrayHelper.achy(values);
	}

	public int GetLastValue()
	{
		// An empty array makes this throw IndexOutOfRangeException.
		return this.values[this.values.Length - 1];
	}

	public int[] GetValuesCopy()
	{
		return ByteArrayHelper.achy(this.values);
	}

	#region Overrides

	public override bool Equals(object obj)
	{
		if (this == obj)
			return true;
		IntSequenceKey other = obj as IntSequenceKey;
		if (other == null)
			return false;
		return ByteArrayHelper.achx(this.values, other.values);
	}

	public override int GetHashCode()
	{
		return ByteArrayHelper.achx(this.values);
	}

	#endregion
}
