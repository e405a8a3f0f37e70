/*
 * Pairs a validated name with an optional integer index, where int.MinValue in the index field
 * means no index is set. Both constructors and the Name setter run ValidateName, which rejects
 * empty names, four reserved words, quotes, whitespace and a few rules tied to character position.
 * Equality compares names ordinally and indexes exactly. ToString appends the index after a space
 * when one is present.
 */
using System;

internal sealed class QualifiedName : IEquatable<QualifiedName>
{
    private string name;
    private int index;

    public QualifiedName(string name)
    {
        if (!ValidateName(name))
            throw new ArgumentException(string.Format("\"{0}\" is not a valid literal.", name), "name");
        this.name = name;
        // This form stores int.MinValue, so HasIndex returns true and the Index getter throws
        // until an index is assigned.
        index = int.MinValue;
    }

    public QualifiedName(string name, int index)
    {
        // This form reports null with ArgumentNullException before validation. Passing
        // int.MinValue as the index gives the same unset state as the other constructor.
        if (name == null)
            throw new System.ArgumentNullException("name");
        if (!ValidateName(name))
            throw new ArgumentException(string.Format("\"{0}\" is not a valid literal.", name), "name");
        this.name = name;
        this.index = index;
    }

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            if (!ValidateName(value))
                throw new ArgumentException(string.Format("\"{0}\" is not a valid literal.", value), "name");
            name = value;
        }
    }

    /// <summary>
    /// Returns true when the field holds int.MinValue, that is, when no index has been stored.
    /// </summary>
    public bool HasIndex()
    {
        return index == Int32.MinValue;
    }

    public int Index
    {
        get
        {
            if (HasIndex())
                throw new InvalidOperationException("Value of property is unknown.");
            return index;
        }
        set
        {
            // Refusing int.MinValue means the unset state can only come from a constructor.
            if (value == Int32.MinValue)
                throw new System.ArgumentOutOfRangeException("Value cannot be the minimum value of 32bit signed integer.");
            index = value;
        }
    }

    public override string ToString()
    {
        if (HasIndex())
            return name;
        return name + " " + index;
    }

    public bool Equals(QualifiedName other)
    {
        if (ReferenceEquals(this, other)) return true;

        if (other == null) return false;

        // The comparison is ordinal, so "Row" and "row" are unequal. Two equal names without an
        // index match, since both hold int.MinValue.
        return name.Equals(other.name, StringComparison.Ordinal)
               && index == other.index;
    }

    private static bool ValidateName(string name)
    {
        if (TextFlow.IsNullOrEmpty(name))
            return false;

        if (name.Equals("unknown", StringComparison.OrdinalIgnoreCase) ||
            name.Equals("zip", StringComparison.OrdinalIgnoreCase) ||
            name.Equals("mit", StringComparison.OrdinalIgnoreCase) ||
            name.Equals("all rights reserved", StringComparison.OrdinalIgnoreCase))
            return false;

        if (name.IndexOf('\'') >= 0 || name.IndexOf('"') >= 0)
            return false;

        // Worked cases: "7" fails here, "a1" fails at position 1 because of the digit, "-a-" fails
        // at position 2, and "1a" passes.
        if (name.Length == 1 && !Char.IsLetter(name[0]))
            return false;
        for (int i = 0; i < name.Length; i++)
        {
            char c = name[i];

            if ((i == 1) && Char.IsDigit(c))
                return false;

            if ((i == 2) && (c == '-') && (name[0] == '-'))
                return false;

            if (Char.IsWhiteSpace(c))
                return false;
        }
        return true;
    }
}
