/*
 * Builds on a parent record passed to the base class and adds a display mode that takes part in
 * equality and hashing. Equals accepts only objects of exactly this runtime type, then compares
 * base data through d and the mode through object.Equals. GetHashCode mixes the base hash with the
 * mode's hash, so equal instances hash alike.
 */
using System;

/// <summary>
/// Proxy that is compared by its base data and its target display mode.
/// </summary>
internal sealed class EquatableTarget : ProxyBase
{
    // Target display mode
    private DisplayMode target;

    /// <summary>
    /// Initializes a new instance of the <see cref="EquatableTarget"/> class.
    /// </summary>
    /// <param name="parent">Parent record.</param>
    internal EquatableTarget(Record2 parent)
        : base(parent)
    {
    }

    /// <summary>
    /// Gets the target display mode.
    /// </summary>
    /// <returns>Display mode.</returns>
    internal DisplayMode Target()
    {
        // Null until the setter is called, because the constructor leaves it unassigned.
        return this.target;
    }

    /// <summary>
    /// Sets the target display mode.
    /// </summary>
    /// <param name="value">Display mode.</param>
    internal void Target(DisplayMode value)
    {
        // Changing the mode after the instance is used as a set or dictionary key changes its hash
        // code.
        this.target = value;
    }

    /// <summary>
    /// Compares the base data and the target with those of another instance.
    /// </summary>
    /// <param name="other">Other instance.</param>
    /// <returns>Equality evaluation.</returns>
    protected bool EqualsTarget(EquatableTarget other)
    {
        // object.Equals treats two null modes as equal and one null mode as unequal.
        return base.d((Record2)other) && object.Equals(this.target, other.target);
    }

    /// <summary>
    /// Standard check whatever provided object is strictly equal to the current one.
    /// </summary>
    /// <param name="obj">External object.</param>
    /// <returns>Equality evaluation.</returns>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }

        // Exact type comparison keeps equality symmetric; since the class is sealed, only
        // EquatableTarget instances pass.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.EqualsTarget((EquatableTarget)obj);
    }

    /// <summary>
    /// Combines the base hash code with that of the target.
    /// </summary>
    /// <returns>Hash code.</returns>
    public override int GetHashCode()
    {
        unchecked
        {
            // The multiplier spreads the base hash before the XOR, unchecked lets the product wrap
            // on overflow, and a null mode contributes 0.
            return (base.GetHashCode() * 397) ^ (this.target != null ? this.target.GetHashCode() : 0);
        }
    }
}
