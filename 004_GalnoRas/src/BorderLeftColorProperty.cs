using System;
using System.Diagnostics;

/// <summary>
/// Represents the standard CSS property border-left-color.
/// Use the border-left-color property to set the border's color.
/// </summary>
internal sealed partial class BorderLeftColorProperty
    : BorderSideColor, IEquatable<BorderLeftColorProperty>
{
    /// <summary>
    /// The standard name of this property in CSS.
    /// </summary>
    public const string Name = "border-left-color";

    /// <summary>
    /// Initial standard value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderLeftColorProperty InitialKeyword = new BorderLeftColorProperty(BorderColor.Initial);

    /// <summary>
    /// Inherit standard value.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderLeftColorProperty InheritKeyword = new BorderLeftColorProperty(BorderColor.Inherit);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderLeftColorProperty ByteOne = new BorderLeftColorProperty((byte)1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderLeftColorProperty ByteTwo = new BorderLeftColorProperty((byte)2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly BorderLeftColorProperty ByteThree = new BorderLeftColorProperty((byte)3);

    /// <summary>
    /// Returns the standard name of this property.
    /// </summary>
    /// <returns>The standard name of this property.</returns>
    public override string Version()
    {
        // Returns the CSS property name, not a version number.
        return Name;
    }

    /// <summary>
    /// Determines whether the specified Object is equal to the current Object.
    /// </summary>
    /// <param name="value">The Object to compare with the current Object.</param>
    /// <returns>
    /// true if the specified Object is equal to the current Object; otherwise, false.
    /// </returns>
    public bool Equals(BorderLeftColorProperty value)
    {
        // Compares by value through the shared base helper, so distinct instances holding the same
        // color are equal; the operators below use the same helper and agree with this.
        return BorderSideColor.ValueEquals(this, value);
    }

    /// <summary>
    /// Determines whether the specified Object is equal to the current Object.
    /// </summary>
    /// <param name="value">The Object to compare with the current Object.</param>
    /// <returns>
    /// true if the specified Object is equal to the current Object; otherwise, false.
    /// </returns>
    public override bool Equals(object value)
    {
        return BorderSideColor.ObjectEquals(this, value);
    }

    /// <summary>
    /// Serves as a Hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current Object.
    /// </returns>
    public override int GetHashCode()
    {
        // The base hash must follow the value compared by ValueEquals, or equal instances would
        // hash differently. In the default unchecked context the multiplication wraps on overflow
        // instead of throwing.
        int hashcode = 444;
        return base.GetHashCode() * hashcode;
    }

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <returns>True if both specified instances are equal, otherwise - false.</returns>
    public static bool operator ==(BorderLeftColorProperty value1, BorderLeftColorProperty value2)
    {
        // Calling the helper rather than == on the operands keeps this operator from invoking
        // itself recursively.
        return BorderSideColor.ValueEquals(value1, value2);
    }

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <returns>False if both specified instances are equal, otherwise - true.</returns>
    public static bool operator !=(BorderLeftColorProperty value1, BorderLeftColorProperty value2)
    {
        return !BorderSideColor.ValueEquals(value1, value2);
    }

    /// <summary>
    /// Creates a <see cref="BorderLeftColorProperty"/> from a <see cref="BorderColor"/> value.
    /// </summary>
    public static BorderLeftColorProperty FromColorValue(BorderColor value)
    {
        // Always allocates a new instance, even for the initial and inherit values, so reference
        // comparison with InitialKeyword or InheritKeyword fails.
        return new BorderLeftColorProperty(value);
    }
}
