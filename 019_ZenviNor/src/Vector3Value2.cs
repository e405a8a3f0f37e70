using System;
using System.Text;

/// <summary>
/// Three single-precision components compared by value.
/// </summary>
internal struct Vector3Value2
{
    public float X;
    public float Y;
    public float Z;

    /// <summary>
    /// Compare <see cref="Vector3Value2"/> for inequality.
    /// </summary>
    /// <param name="character1">object to compare with</param>
    /// <param name="character2">object to compare with</param>
    /// <returns>True if objects are not equals</returns>
    public static bool operator != (Vector3Value2 character1, Vector3Value2 character2)
    {
        return ! (character1 == character2);
    }

    /// <summary>
    /// Compare <see cref="Vector3Value2"/> for equality.
    /// </summary>
    /// <param name="character1">object to compare with</param>
    /// <param name="character2">object to compare with</param>
    /// <returns>True if objects are equal</returns>
    public static bool operator == (Vector3Value2 character1, Vector3Value2 character2)
    {
        // Exact float comparison: 0.0 and -0.0 compare equal, while NaN makes a vector unequal
        // even to itself.
        return character1.X == character2.X && character1.Y == character2.Y && character1.Z == character2.Z;
    }

    /// <summary>
    /// Compare <see cref="Vector3Value2"/> for equality.
    /// </summary>
    /// <param name="obj">object to compare with</param>
    /// <returns>True if objects are equal</returns>
    public override bool Equals(object obj)
    {
        // Boxed values of other types, and null, compare unequal.
        return obj is Vector3Value2 && ((Vector3Value2)obj) == this;
    }

    /// <summary>
    /// Provides HashCode
    /// </summary>
    public override int GetHashCode()
    {
        // The hash comes from these fields (float hashes -0.0 as 0.0), so it follows the equality
        // above.
        return this.X.GetHashCode() ^ (this.Y.GetHashCode() << 2) ^ (this.Z.GetHashCode() >> 2);
    }

    /// <summary>
    /// Returns a text representation of the components.
    /// </summary>
    public override string ToString()
    {
        StringBuilder result = new StringBuilder();
        // The three formats are appended in X, Y, Z order with no separator added here.
        result.AppendFormat(ResourceStrings2.GetString(-923704429), this.X);
        result.AppendFormat(ResourceStrings2.GetString(-923704478), this.Y);
        result.AppendFormat(ResourceStrings2.GetString(-923704463), this.Z);
        return result.ToString();
    }
}
