/// <summary>
/// Mutable integer value with value equality.
/// </summary>
internal sealed class ValueWrapper : AccessFlag
{
    private int n;

    /// <summary>
    /// Initializes a new instance with the specified value.
    /// </summary>
    public ValueWrapper(int num)
    {
        this.n = num;
    }

    /// <summary>
    /// Shared instance with value 0.
    /// </summary>
    public static ValueWrapper Zero = new ValueWrapper(0);

    /// <summary>
    /// Gets the value.
    /// </summary>
    public int GetValue()
    {
        return this.n;
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    public void SetValue(int num)
    {
        // Changing the value also changes the hash code, so an instance used as a dictionary key
        // or set member must not be changed while stored.
        this.n = num;
    }

    /// <summary>
    /// Returns the string representation of the value.
    /// </summary>
    public override string ToString()
    {
        return this.n.ToString();
    }

    /// <summary>
    /// Determines whether the specified object is equal to this instance.
    /// </summary>
    public override bool Equals(object obj)
    {
        ValueWrapper num = obj as ValueWrapper;
        // Only another ValueWrapper with the same number is equal; a plain int never is.
        return (object)num != null && this.n == num.n;
    }

    /// <summary>
    /// Determines whether two instances are equal.
    /// </summary>
    public static bool operator ==(ValueWrapper num, object obj)
    {
        // Equality is decided by Equals, so a ValueWrapper compared with an object of another type
        // is unequal.
        if ((object)num != null)
        {
            return num.Equals(obj);
        }

        // Two nulls compare equal; null against a non-null object does not.
        if (obj == null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Determines whether two instances are not equal.
    /// </summary>
    public static bool operator !=(ValueWrapper num, object obj)
    {
        if ((object)num != null)
        {
            return !num.Equals(obj);
        }

        if (obj == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    public override int GetHashCode()
    {
        // Based on the same number as Equals, so equal instances give equal hash codes.
        return this.n.GetHashCode();
    }
}
