using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// A structure encapsulating a length value or the 'auto' keyword.
/// </summary>
internal struct LengthOrAuto : IEquatable<LengthOrAuto>
{
    /// <summary>
    /// Both states live in this one field. 'auto' is stored as a unitless length of 100, and every
    /// other value is the length itself. Equality and hashing therefore compare only this stored
    /// length.
    /// </summary>
    private readonly Length length;

    private LengthOrAuto(Length length)
    {
        this.length = length;
    }

    /// <summary>
    /// A unitless zero length.
    /// </summary>
    public static readonly LengthOrAuto Zero = new LengthOrAuto(Length.UnitlessZero);

    /// <summary>
    /// The 'auto' value.
    /// </summary>
    public static readonly LengthOrAuto Auto = new LengthOrAuto(Length.FromValueWithUnit(100f, Length.Unit.Unitless));

    /// <summary>
    /// Indicates whether this instance is a unitless zero.
    /// </summary>
    public bool IsZero()
    {
        return length.IsUnitlessZero;
    }

    /// <summary>
    /// Indicates whether this instance is 'auto'.
    /// </summary>
    public bool IsAuto()
    {
        // 'auto' is recognised by its value, not by a flag. FromLength refuses unitless non-zero
        // lengths, so a caller's length can never read back as 'auto'; only the Auto field holds
        // the unitless 100.
        return length.UnitType == Length.Unit.Unitless && ValueHelpers.AreEqual(100f, length.FloatValue);
    }

    /// <summary>
    /// Gets the length of this instance.
    /// </summary>
    /// <returns>The length value.</returns>
    public Length GetLength()
    {
        // Callers test IsAuto first. The internal unitless 100 is never handed out as a real
        // length.
        if (IsAuto())
        {
            throw new InvalidOperationException("Current value is 'auto', but not a length-defined");
        }

        return length;
    }

    /// <summary>
    /// Serializes this instance to text.
    /// </summary>
    /// <returns>"auto" or the serialized length.</returns>
    public string Serialize()
    {
        // This check must run before SerializeDefault, which would otherwise print the internal
        // 100 instead of "auto".
        if (IsAuto())
        {
            return "auto";
        }

        return length.SerializeDefault();
    }

    /// <summary>
    /// Determines whether specified instance equals current instance.
    /// </summary>
    /// <param name="other">Another instance.</param>
    /// <returns><c>true</c> if the current instance equals to the specified; <c>false</c> otherwise.</returns>
    public bool Equals(LengthOrAuto other) => length.Equals(other.length);

    /// <summary>
    /// Determines whether specified object equals this instance.
    /// </summary>
    /// <param name="obj">Another object.</param>
    /// <returns><c>true</c> if the current instance equals to the specified object; <c>false</c> otherwise.</returns>
    public override bool Equals(object obj) => obj is LengthOrAuto && Equals((LengthOrAuto)obj);

    /// <summary>
    /// Gets hash code of this instance.
    /// </summary>
    /// <returns>Hash code of this instance.</returns>
    public override int GetHashCode() => unchecked(1191 * length.GetHashCode());

    /// <summary>
    /// "Equal to" operator.
    /// </summary>
    /// <param name="value1">First instance.</param>
    /// <param name="value2">Second instance</param>
    /// <returns><c>true</c> if the both instances are equal, <c>false</c> otherwise.</returns>
    public static bool operator ==(LengthOrAuto value1, LengthOrAuto value2) => value1.Equals(value2);

    /// <summary>
    /// "Not equal to" operator.
    /// </summary>
    /// <param name="value1">First instance.</param>
    /// <param name="value2">Second instance</param>
    /// <returns><c>true</c> if the both instances are not equal, <c>false</c> otherwise.</returns>
    public static bool operator !=(LengthOrAuto value1, LengthOrAuto value2) => !value1.Equals(value2);

    /// <summary>
    /// Creates an instance from the specified length.
    /// </summary>
    /// <param name="value">The length.</param>
    /// <returns>A new instance.</returns>
    public static LengthOrAuto FromLength(Length value)
    {
        // Among unitless values only zero is accepted, because a unitless 100 would otherwise read
        // back as 'auto'. Lengths with a unit, such as 100px, pass unchanged.
        if (value.IsUnitlessNonZero)
        {
            throw new ArgumentOutOfRangeException("value", value, string.Format("If unitless type, for margin only zero value is permitted, while actually is '{0}'", value.SerializeDefault()));
        }

        return new LengthOrAuto(value);
    }
}
