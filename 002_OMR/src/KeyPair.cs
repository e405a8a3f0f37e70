/// <summary>
/// Pairs an int with a byte tag, but equality, ==, hashing and ToString use only the int. Pairs
/// with equal values and different tags therefore compare equal and hash alike. The value can
/// change through SetValue, while the tag is fixed at construction.
/// </summary>
internal struct KeyPair
{
    private int value;

    private readonly byte tag;

    public KeyPair(int value, byte tag)
    {
        SetValue(value);
        this.tag = tag;
    }

    [Tracked]
    public int Value() => value;

    public void SetValue(int newValue)
    {
        value = newValue;
    }

    [Tracked]
    public byte Tag() => tag;

    public override bool Equals(object obj)
    {
        if (obj is KeyPair other)
        {
            return EqualsKey(other);
        }

        return false;
    }

    public bool EqualsKey(KeyPair other) => other.Value() == Value();

    public static bool operator ==(KeyPair left, KeyPair right) => left.EqualsKey(right);

    public static bool operator !=(KeyPair left, KeyPair right) => !(left == right);

    public override int GetHashCode() => Value().GetHashCode();

    public override string ToString() => Value().ToString();
}
