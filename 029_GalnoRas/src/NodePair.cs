using System;

/// <summary>
/// Pair of two optional references.
/// </summary>
internal struct NodePair : ICssValue, IEquatable<NodePair>
{
    /// <summary>
    /// The static instance of an empty pair.
    /// </summary>
    public static readonly NodePair Empty;

    /// <summary>
    /// The first and second values.
    /// </summary>
    private readonly OptionalReference first, second;

    /// <summary>
    /// Equality operator.
    /// </summary>
    public static bool operator ==(NodePair pair1, NodePair pair2) => pair1.Equals(pair2);

    /// <summary>
    /// Inequality operator.
    /// </summary>
    public static bool operator !=(NodePair pair1, NodePair pair2) => !pair1.Equals(pair2);

    /// <summary>
    /// Initializes a new instance of the <see cref="NodePair"/> struct.
    /// </summary>
    private NodePair(OptionalReference first, OptionalReference second)
    {
        // Only the Create overloads call this constructor.
        this.first = first;
        this.second = second;
    }

    /// <summary>
    /// Gets the property this value belongs to.
    /// </summary>
    public CssProperty Property => CssProperty.ZIndex;

    /// <summary>
    /// Gets a value indicating whether both values are empty.
    /// </summary>
    public bool IsEmpty => this.first.IsEmpty() && this.second.IsEmpty();

    /// <summary>
    /// Gets the first value.
    /// </summary>
    public OptionalReference GetFirst() => this.first;

    /// <summary>
    /// Gets the second value.
    /// </summary>
    public OptionalReference GetSecond() => this.second;

    /// <summary>
    /// Gets the text representation of the current pair.
    /// </summary>
    public string Text
    {
        // A pair whose parts are equal prints once, so (a,a) gives "a". Otherwise the text is
        // first, separator, second.
        get
        {
            if (this.IsEmpty)
            {
                return Resources.Strings.NodePair_Empty;
            }
            if (this.first == this.second)
            {
                return this.first.GetText();
            }
            return string.Concat(this.first.GetText(), Resources.Strings.NodePair_Separator, this.second.GetText());
        }
    }

    /// <summary>
    /// Determines whether the specified pair has the same values as the current instance.
    /// </summary>
    public bool Equals(NodePair other) => this.first == other.first && this.second == other.second;

    /// <summary>
    /// Determines whether the specified object is equal to the current instance.
    /// </summary>
    public override bool Equals(object obj) => !Validation.IsNull(obj) && obj is NodePair && Equals((NodePair)obj);

    /// <summary>
    /// Gets the hash code of the current object instance.
    /// </summary>
    public override int GetHashCode() => this.first.GetHashCode() ^ this.second.GetHashCode();

    /// <summary>
    /// Creates a <see cref="NodePair"/> with the same length for both values.
    /// </summary>
    public static NodePair Create(CssLength2 value)
    {
        // Both sides wrap the same length. Because of that, Text prints it only once.
        return new NodePair(OptionalReference.FromReference(value), OptionalReference.FromReference(value));
    }

    /// <summary>
    /// Creates a <see cref="NodePair"/> with the same reference for both values.
    /// </summary>
    public static NodePair Create(OptionalReference value)
    {
        // Both sides hold the same reference. The hash of such a pair is x ^ x, which is 0, and
        // (a,b) hashes the same as (b,a).
        return new NodePair(value, value);
    }

    /// <summary>
    /// Creates a <see cref="NodePair"/> from two lengths.
    /// </summary>
    public static NodePair Create(CssLength2 first, CssLength2 second)
    {
        return new NodePair(OptionalReference.FromReference(first), OptionalReference.FromReference(second));
    }

    /// <summary>
    /// Creates a <see cref="NodePair"/> from two references.
    /// </summary>
    public static NodePair Create(OptionalReference first, OptionalReference second)
    {
        return new NodePair(first, second);
    }
}
