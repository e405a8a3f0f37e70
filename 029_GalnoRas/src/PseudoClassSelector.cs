/*
 * Models selector pseudo-classes as shared instances, one per PseudoKind, each built by the
 * private constructor. Equality goes through the inherited AreEqual helper. The hash is just the
 * kind's byte value, from 0 for Root up to 7 for OnlyOfType.
 */
#nullable disable
using System;

internal sealed partial class PseudoClassSelector : ComponentValueBase, IEquatable<PseudoClassSelector>
{
    private readonly PseudoClassSelector.PseudoKind kind;
    private PseudoClassSelector(PseudoClassSelector.PseudoKind kind)
    {
        this.kind = kind;
    }
    public static readonly PseudoClassSelector RootSelector = new PseudoClassSelector(PseudoClassSelector.PseudoKind.Root);
    public static readonly PseudoClassSelector EmptySelector = new PseudoClassSelector(PseudoClassSelector.PseudoKind.Empty);
    public static readonly PseudoClassSelector FirstChildSelector = new PseudoClassSelector(PseudoClassSelector.PseudoKind.FirstChild);
    public static readonly PseudoClassSelector LastChildSelector = new PseudoClassSelector(PseudoClassSelector.PseudoKind.LastChild);
    public static readonly PseudoClassSelector OnlyChildSelector = new PseudoClassSelector(PseudoClassSelector.PseudoKind.OnlyChild);
    public static readonly PseudoClassSelector FirstOfTypeSelector = new PseudoClassSelector(PseudoClassSelector.PseudoKind.FirstOfType);
    public static readonly PseudoClassSelector LastOfTypeSelector = new PseudoClassSelector(PseudoClassSelector.PseudoKind.LastOfType);
    public static readonly PseudoClassSelector OnlyOfTypeSelector = new PseudoClassSelector(PseudoClassSelector.PseudoKind.OnlyOfType);
    public bool Equals(PseudoClassSelector other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // The same reference returns true without calling AreEqual.
        if ((object)this == obj)
        {
            return true;
        }
        // An object of any other type gives false.
        return obj is PseudoClassSelector && Equals((PseudoClassSelector)obj);
    }

    public static bool operator ==(PseudoClassSelector left, PseudoClassSelector right)
    {
        return AreEqual(left, right);
    }

    public static bool operator !=(PseudoClassSelector left, PseudoClassSelector right)
    {
        return !AreEqual(left, right);
    }

    public override int GetHashCode()
    {
        // Gives 0 to 7, one value per kind, so the hash depends on nothing but the kind.
        return (byte)kind;
    }

    /// <summary>
    /// The byte values double as hash codes, so renumbering a member changes GetHashCode results.
    /// </summary>
    private enum PseudoKind : byte
    {
        Root = 0,
        Empty = 1,
        FirstChild = 2,
        LastChild = 3,
        OnlyChild = 4,
        FirstOfType = 5,
        LastOfType = 6,
        OnlyOfType = 7,
    }
}
