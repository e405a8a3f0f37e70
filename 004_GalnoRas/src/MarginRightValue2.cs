using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

/// <summary>
/// CSS 'margin-right' property.
/// </summary>
internal sealed partial class MarginRightValue2 : CssDeclarationValue, IEquatable<MarginRightValue2>
{
    /// <summary>
    /// The name of the CSS property.
    /// </summary>
    public const string Name = "margin-right";

    /// <summary>
    /// Keyword values are built from a byte code. Auto is the only one built from LengthOrAuto.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MarginRightValue2 Initial = new MarginRightValue2((byte)0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MarginRightValue2 Auto = new MarginRightValue2(LengthOrAuto.Auto);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MarginRightValue2 Inherit = new MarginRightValue2((byte)1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MarginRightValue2 Medium = new MarginRightValue2((byte)2);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly MarginRightValue2 UseParentValue = new MarginRightValue2((byte)3);

    /// <summary>
    /// Gets the name of this CSS property.
    /// </summary>
    public override string PropertyName
    {
        get { return Name; }
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns>
    /// Value indicating that margin is same as other object.
    /// </returns>
    public bool Equals(MarginRightValue2 other)
    {
        // Equals, ==, != and Equals(object) all go through CssDeclarationValue helpers, so every
        // form of comparison agrees.
        return CssDeclarationValue.AreEqual(this, other);
    }

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object" /> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
    /// <returns>
    ///   <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        return CssDeclarationValue.EqualsUntyped(this, obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // unchecked lets the product wrap instead of throwing under checked arithmetic. The
            // hash derives only from the base hash, so values the helpers treat as equal must
            // share a base hash.
            return 666 * base.GetHashCode();
        }
    }

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator ==(MarginRightValue2 left, MarginRightValue2 right)
    {
        // This uses the same helper as Equals, so == and Equals give the same result.
        return CssDeclarationValue.AreEqual(left, right);
    }

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="left">The left.</param>
    /// <param name="right">The right.</param>
    /// <returns>
    /// The result of the operator.
    /// </returns>
    public static bool operator !=(MarginRightValue2 left, MarginRightValue2 right)
    {
        return !CssDeclarationValue.AreEqual(left, right);
    }

    /// <summary>
    /// The length is wrapped in LengthOrAuto. Use Auto for the auto keyword.
    /// </summary>
    public static MarginRightValue2 FromLength(Length length)
    {
        var value = length;
        return new MarginRightValue2(LengthOrAuto.FromLength(value));
    }

    /// <summary>
    /// The LengthOrAuto value is used as given, so it may be a length or auto.
    /// </summary>
    public static MarginRightValue2 FromValue(LengthOrAuto marginEdge)
    {
        var value = marginEdge;
        return new MarginRightValue2(value);
    }
}
