using System;

internal sealed partial class PaddingRightValue : PaddingPropertyValue, IEquatable<PaddingRightValue>
{
    /// <summary>
    /// The name.
    /// </summary>
    public const string Name = "padding-right";
#pragma warning disable CS1591
    /// <summary>
    /// The four shared instances differ only by the integer 0 to 3 handed to the constructor; the
    /// attributes hide them from the debugger only.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PaddingRightValue None = new PaddingRightValue(0);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PaddingRightValue Zero = new PaddingRightValue(1);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PaddingRightValue Pixel = new PaddingRightValue(2);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly PaddingRightValue Percent = new PaddingRightValue(3);
#pragma warning restore CS1591
    /// <summary>
    /// Gets the name of the property
    /// </summary>
    /// <returns>
    /// Name of the property
    /// </returns>
    public override string GetPropertyName()
    {
        return Name;
    }
    /// <summary>
    /// Determines whether the specified <see cref="PaddingRightValue" />, is equal to this instance.
    /// </summary>
    /// <param name="other">The <see cref="PaddingRightValue" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="PaddingRightValue" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(PaddingRightValue other)
    {
        // Equals and both operators all go through AreEqual, so they always agree; keep any change
        // to equality inside AreEqual.
        return PaddingPropertyValue.AreEqual(this, other);
    }
    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode()
    {
        const int seed = 777;
        // The product wraps on overflow in the default unchecked context rather than throwing,
        // e.g. a base hash of 3000000 gives 2331000000, stored as -1963967296.
        return seed * base.GetHashCode();
    }
    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="lhs">The LHS.</param>
    /// <param name="rhs">The RHS.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator ==(PaddingRightValue lhs, PaddingRightValue rhs)
    {
        return PaddingPropertyValue.AreEqual(lhs, rhs);
    }
    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="lhs">The LHS.</param>
    /// <param name="rhs">The RHS.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator !=(PaddingRightValue lhs, PaddingRightValue rhs)
    {
        return !PaddingPropertyValue.AreEqual(lhs, rhs);
    }
    /// <summary>
    /// Parses the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>An instance of <see cref="PaddingRightValue" />.</returns>
    public static PaddingRightValue CreateFromTerm(CssLength2 data)
    {
        // The term is turned into a Measure3 first, so both factories end at the same constructor.
        return new PaddingRightValue(Measure3.Create(data));
    }
    /// <summary>
    /// Parses the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>An instance of <see cref="PaddingRightValue" />.</returns>
    public static PaddingRightValue CreateFromValue(Measure3 data)
    {
        return new PaddingRightValue(data);
    }
}
