/// <summary>
/// A DecorationKey tagged PointKey over two ints, whose equality is left to the base class.
/// </summary>
internal sealed class PointKey : DecorationKey, System.IEquatable<PointKey>
{
	public PointKey(int first, int second)
		: base(SignatureTag.PointKey, first, second)
	{
	}

	public bool Equals(PointKey other)
	{
		return base.Equals(other);
	}
}
