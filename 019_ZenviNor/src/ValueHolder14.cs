using System;

/// <summary>
/// Defines the <see cref="ValueHolder14" />
/// </summary>
internal sealed class ValueHolder14 : ValueBase3
{
    #region Fields

    /// <summary>
    /// Defines the value
    /// </summary>
    private PairSize value;

    #endregion

    #region Methods

    internal PairSize GetValue()
    {
        return value;
    }

    internal void SetValue(PairSize a)
    {
        value = a;
    }

    /// <summary>
    /// The ToString
    /// </summary>
    /// <returns>The <see cref="string"/></returns>
    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923736807),
            base.ToString(), GetValue());
    }

    /// <summary>
    /// The AreEqual
    /// </summary>
    /// <param name="a">The <see cref="ValueHolder14"/></param>
    /// <returns>The <see cref="bool"/></returns>
    protected bool AreEqual(ValueHolder14 a)
    {
        // object.Equals makes two null values equal.
        if (ctad(a))
            return object.Equals(value, a.value);
        else
            return false;
    }

    /// <summary>
    /// The Equals
    /// </summary>
    /// <param name="a">The <see cref="object"/></param>
    /// <returns>The <see cref="bool"/></returns>
    public override bool Equals(Object a)
    {
        if (a == null) return false;
        if ((object)this == a) return true;

        // Requires the exact runtime type, so an object of any other type never compares equal.
        if (a.GetType() != GetType())
            return false;

        return AreEqual((ValueHolder14)a);
    }

    /// <summary>
    /// The GetHashCode
    /// </summary>
    /// <returns>The <see cref="int"/></returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // unchecked lets the multiply wrap on overflow instead of throwing; * binds before ^,
            // so the base hash is scaled by 397 first, and a null value contributes 0.
            return base.GetHashCode() * 397 ^ (value != null ? value.GetHashCode() : 0);
        }
    }

    #endregion
}
