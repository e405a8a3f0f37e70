using System;

internal sealed partial class StructuralSelector : PseudoClassSelector, IEquatable<StructuralSelector>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly StructuralPseudoKind kind;

    /// <summary>
    /// The constructor is private, so instances exist only as the eight static fields below, one
    /// per kind.
    /// </summary>
    private StructuralSelector(StructuralPseudoKind kind)
    {
        this.kind = kind;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly StructuralSelector RootPseudo = new StructuralSelector(StructuralPseudoKind.Root);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly StructuralSelector EmptyPseudo = new StructuralSelector(StructuralPseudoKind.Empty);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly StructuralSelector FirstChildPseudo = new StructuralSelector(StructuralPseudoKind.FirstChild);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly StructuralSelector LastChildPseudo = new StructuralSelector(StructuralPseudoKind.LastChild);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly StructuralSelector OnlyChildPseudo = new StructuralSelector(StructuralPseudoKind.OnlyChild);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly StructuralSelector FirstOfTypePseudo = new StructuralSelector(StructuralPseudoKind.FirstOfType);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly StructuralSelector LastOfTypePseudo = new StructuralSelector(StructuralPseudoKind.LastOfType);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly StructuralSelector OnlyOfTypePseudo = new StructuralSelector(StructuralPseudoKind.OnlyOfType);

    /// <summary>
    /// Checks if this selector is equal to another selector.
    /// </summary>
    /// <param name="other">Selector to compare with this one.</param>
    /// <returns>True if the selectors are equal.</returns>
    public bool Equals(StructuralSelector other)
    {
        // Equals and both operators all go through auio, so they agree.
        return auio(this, other);
    }

    /// <summary>
    /// Checks if this selector is equal to an object.
    /// </summary>
    /// <param name="obj">Object to compare with this selector.</param>
    /// <returns>True if the selectors are equal.</returns>
    public override bool Equals(object obj)
    {
        // Null returns false before auio is reached.
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        // Objects of any other type are never equal.
        return obj is StructuralSelector && Equals((StructuralSelector)obj);
    }

    /// <summary>
    /// Checks both arguments for equality.
    /// </summary>
    public static bool operator ==(StructuralSelector first, StructuralSelector second)
    {
        return auio(first, second);
    }

    /// <summary>
    /// Checks both arguments for inequality.
    /// </summary>
    public static bool operator !=(StructuralSelector first, StructuralSelector second)
    {
        return !auio(first, second);
    }

    /// <summary>
    /// Returns a hash code for this selector.
    /// </summary>
    /// <returns>The hash code.</returns>
    public override int GetHashCode()
    {
        // The hash is the kind value from 0 to 7, so each static instance has a distinct hash.
        return (int)kind;
    }

    /// <summary>
    /// Changing these numbers changes every hash code.
    /// </summary>
    private enum StructuralPseudoKind
    {
        Root = 0,
        Empty = 1,
        FirstChild = 2,
        LastChild = 3,
        OnlyChild = 4,
        FirstOfType = 5,
        LastOfType = 6,
        OnlyOfType = 7
    }
}
