using System;

/// <summary>
/// Base for values identified by a numeric code.
/// </summary>
internal abstract class ValueCodeBase
{
    /// <summary>
    /// Equality between instances rests on this code alone.
    /// </summary>
    private short code;

    public abstract string Serialize();

    public abstract void Deserialize(string text);

    #region Constructors

    /// <summary>
    /// Initializes a new instance with the given code.
    /// </summary>
    /// <param name="code">The code.</param>
    protected internal ValueCodeBase(short code)
    {
        this.code = code;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the code.
    /// </summary>
    public short GetCode()
    {
        return code;
    }

    #endregion

    #region Overrides of Object

    /// <summary>
    /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
    /// </summary>
    /// <returns>
    /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
    /// </returns>
    public override string ToString()
    {
        return this.Serialize();
    }

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
    /// </summary>
    /// <returns>
    /// true if the specified object  is equal to the current object; otherwise, false.
    /// </returns>
    /// <param name="obj">The object to compare with the current object. </param><filterpriority>2</filterpriority>
    public override bool Equals(object obj)
    {
        // A non-ValueCodeBase argument becomes null here, and EqualsCode returns false for it.
        return EqualsCode(obj as ValueCodeBase);
    }

    /// <summary>
    /// Serves as a hash function for a particular type. 
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    /// <filterpriority>2</filterpriority>
    public override int GetHashCode()
    {
        // This hash rests on the code, as Equals does, so two equal instances hash alike.
        return code.GetHashCode();
    }

    #endregion

    #region Custom methods
    /// <summary>
    /// Compares the current object with another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>
    /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
    /// </returns>
    protected virtual bool EqualsCode(ValueCodeBase other)
    {
        // A null argument is never equal to this instance.
        if (other == null)
        {
            return false;
        }

        // ReSharper disable once RedundantNameQualifier
        // ReSharper disable once PossibleUnintendedReferenceComparison
        if (this == other)
        {
            return true;
        }

        // Two distinct instances with the same code count as equal, even when they are of
        // different subclasses.
        return this.code == other.code;
    }
    #endregion

}
