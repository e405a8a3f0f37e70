using System;

/// <summary>
/// Holds a set of five integer parameters with default values
/// </summary>
internal sealed class ParameterSet : IEquatable<ParameterSet>
{
    /// <summary>
    /// Upper bound used when this set is compared by value; the default is 255, and GetDefault
    /// returns this value unless the shared instance is changed.
    /// </summary>
    private int ceiling = 255;

    private int width = 12;

    private int depth = 96;

    private int step = 10;

    /// <summary>
    /// All five fields are mutable, so two sets that are equal now can stop being equal after any
    /// setter call.
    /// </summary>
    private int count = 4;

    /// <summary>
    /// Initializes a new instance of the <see cref="ParameterSet" /> class
    /// </summary>
    public ParameterSet() {}

    /// <summary>
    /// The shared instance holding the default values
    /// </summary>
    private static readonly ParameterSet DefaultInstance = new ParameterSet();

    /// <summary>
    /// Gets the ceiling value
    /// </summary>
    public int Ceiling()
    {
        return ceiling;
    }

    /// <summary>
    /// Sets the ceiling value
    /// </summary>
    /// <param name="value">The ceiling value</param>
    public void Ceiling(int value)
    {
        ceiling = value;
    }

    /// <summary>
    /// Gets the width value
    /// </summary>
    public int Width()
    {
        return width;
    }

    /// <summary>
    /// Sets the width value
    /// </summary>
    /// <param name="value">The width value</param>
    public void Width(int value)
    {
        width = value;
    }

    /// <summary>
    /// Gets the depth value
    /// </summary>
    public int Depth()
    {
        return depth;
    }

    /// <summary>
    /// Sets the depth value
    /// </summary>
    /// <param name="value">The depth value</param>
    public void Depth(int value)
    {
        depth = value;
    }

    /// <summary>
    /// Gets the step value
    /// </summary>
    public int Step()
    {
        return step;
    }

    /// <summary>
    /// Sets the step value
    /// </summary>
    /// <param name="value">The step value</param>
    public void Step(int value)
    {
        step = value;
    }

    /// <summary>
    /// Gets the count value
    /// </summary>
    public int Count()
    {
        return count;
    }

    /// <summary>
    /// Sets the count value
    /// </summary>
    /// <param name="value">The count value</param>
    public void Count(int value)
    {
        count = value;
    }

    /// <summary>
    /// Gets the shared instance holding the default values
    /// </summary>
    /// <returns>The default parameter set</returns>
    public static ParameterSet GetDefault()
    {
        return DefaultInstance;
    }

    /// <summary>
    /// Determines if this instance and another specified object have the same value
    /// </summary>
    /// <param name="obj">The object to compare to this instance</param>
    /// <returns>True if the object is a ParameterSet with the same values; otherwise, false</returns>
    public override bool Equals(object obj)
    {
        return ValuesEqual(this, obj as ParameterSet);
    }

    /// <summary>
    /// Determines whether this instance and another ParameterSet have the same value
    /// </summary>
    /// <param name="other">The ParameterSet to compare to the current one</param>
    /// <returns>True if both hold the same values; otherwise, false</returns>
    public bool Equals(ParameterSet other)
    {
        return ValuesEqual(this, other);
    }

    /// <summary>
    /// Determines whether two specified ParameterSet objects have the same value
    /// </summary>
    /// <param name="first">The first ParameterSet to compare</param>
    /// <param name="second">The second ParameterSet to compare</param>
    /// <returns>True if both hold the same values; otherwise, false</returns>
    public static bool ValuesEqual(ParameterSet first, ParameterSet second)
    {
        // Same reference, or both null, counts as equal; exactly one null counts as unequal.
        if (ReferenceEquals(first, second))
        {
            return true;
        }
        else if (first == null || second == null)
        {
            return false;
        }

        // Equality compares all five values in order, and GetHashCode combines the same five, so a
        // field added here must also be added there.
        return first.Ceiling() == second.Ceiling()
            && first.Width() == second.Width()
            && first.Depth() == second.Depth()
            && first.Step() == second.Step()
            && first.Count() == second.Count();
    }

    /// <summary>
    /// Returns the hash code for this object
    /// </summary>
    /// <returns>A 32-bit signed integer hash code</returns>
    public override int GetHashCode()
    {
        // Hash built from a seed times a fixed multiplier plus each value in turn; unchecked int
        // overflow wraps. Because the fields are mutable, a set used as a dictionary key must not
        // be changed afterwards.
        return ((((-8832819 + this.Ceiling().GetHashCode()) * -1521134295 + this.Width().GetHashCode()) * -1521134295 + this.Depth().GetHashCode()) * -1521134295 + this.Step().GetHashCode()) * -1521134295 + this.Count().GetHashCode();
    }
}
