/// <summary>
/// A multi-part key whose equality and hash cover every slot of a fixed-length object array; null
/// slots are allowed. Callers fill the slots through the array returned by GetValues.
/// </summary>
internal sealed class CompositeKey4
{
	private readonly object[] values;

	internal CompositeKey4(int count) => this.values = new object[count];

	public override bool Equals(object obj)
	{
		CompositeKey4 other = obj as CompositeKey4;
		if (other == null)
		{
			return false;
		}
		if (other.values.Length != this.values.Length)
		{
			return false;
		}
		for (int i = 0; i < this.values.Length; i++)
		{
			if (!object.Equals(other.values[i], this.values[i]))
			{
				return false;
			}
		}
		return true;
	}

	public override int GetHashCode()
	{
		int hash = 0;
		for (int i = 0; i < this.values.Length; i++)
		{
			object item = this.values[i];
			int itemHash = (item != null) ? item.GetHashCode() : 0;
			// A base-31 polynomial over the slots in order, with null counting as 0. For example,
			// slots (1, 2) give 31*1+2 = 33. Overflow wraps in the default unchecked context.
			hash = 31 * hash + itemHash;
		}
		return hash;
	}

	/// <summary>
	/// Returns the live array, not a copy. Writing to it changes both Equals and GetHashCode, so
	/// fill it before the key goes into a hashed collection.
	/// </summary>
	internal object[] GetValues()
	{
		return this.values;
	}
}
