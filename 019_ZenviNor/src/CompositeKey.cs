/// <summary>
/// Groups an AffineTransform3, a FloatArrayKey and a Coordinate2 into one key that compares by
/// value and reports a combined kind. Equality needs the exact runtime type plus object.Equals on
/// each part, and neither equality nor the hash consults the base class.
/// </summary>
internal sealed class CompositeKey : ChangeNotifier3
{
    private AffineTransform3 first;

    private FloatArrayKey second;

    private Coordinate2 third;

    public AffineTransform3 GetFirst()
    {
        AffineTransform3 result = first;
        return result;
    }

    public void SetFirst(AffineTransform3 newValue)
    {
        this.first = newValue;
    }

    public FloatArrayKey GetSecond()
    {
        FloatArrayKey result = second;
        return result;
    }

    public void SetSecond(FloatArrayKey newValue)
    {
        this.second = newValue;
    }

    public Coordinate2 GetThird()
    {
        Coordinate2 result = third;
        return result;
    }

    public void SetThird(Coordinate2 newValue)
    {
        this.third = newValue;
    }

    protected bool EqualsCore(CompositeKey other)
    {
        return Equals(first, other.first) && Equals(second, other.second) && Equals(third, other.third);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsCore((CompositeKey)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Null parts add 0; for example, part hashes 1, 2 and 3 give (1 * 397 ^ 2) * 397 ^ 3 =
            // 399 * 397 ^ 3 = 158403 ^ 3 = 158400.
            return ((first != null ? first.GetHashCode() : 0) * 397 ^ (second != null ? second.GetHashCode() : 0)) * 397 ^ (third != null ? third.GetHashCode() : 0);
        }
    }

    /// <summary>
    /// Adds the GetKind values of whichever parts are non-null, so all three null gives 0, and the
    /// order of the additions does not affect the sum.
    /// </summary>
    internal override int GetKind()
    {
        int n = 0;
        if (first != null)
        {
            n = n + first.GetKind();
        }

        if (third != null)
        {
            n = n + third.GetKind();
        }

        if (GetSecond() != null)
        {
            n = n + second.GetKind();
        }

        return n;
    }

    public override string ToString()
    {
        // The three parts are passed in order as arguments of a resource format string, and null
        // parts format as empty text.
        return string.Format(ResourceStrings2.GetString(-923733909), first, second, third);
    }
}
