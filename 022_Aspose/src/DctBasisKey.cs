using System;

/// <summary>
/// Represents a dictionary triplet key composed by (N, u, v) parameters. These values
/// identifies a unique cos(•) calculus.
/// </summary>
internal sealed class DctBasisKey : ValueTypeProvider, IEquatable<DctBasisKey>
{
    /// <summary>
    /// The N parameter.
    /// </summary>
    private readonly int n;

    /// <summary>
    /// The u parameter.
    /// </summary>
    private readonly int u;

    /// <summary>
    /// The v parameter.
    /// </summary>
    private readonly int v;

    /// <summary>
    /// The hash code.
    /// </summary>
    private readonly int hash;

    /// <summary>
    /// Initializes a new instance of the <see cref="DctBasisKey"/> class.
    /// </summary>
    /// <param name="n">
    /// The n-size or the total of coefficients.
    /// </param>
    /// <param name="u">
    /// The u parameter.
    /// </param>
    /// <param name="v">
    /// The v parameter.
    /// </param>
    public DctBasisKey(int n, int u, int v)
    {
        this.n = n;
        this.u = u;
        this.v = v;

        // Packs the three values into ten-bit fields; for example n=8, u=3, v=5 gives 8388608 +
        // 3072 + 5 = 8391685. Values of 1024 or more spill into the next field.
        this.hash = (this.n << 20) + (this.u << 10) + this.v;
    }

    /// <inheritdoc/>
    public override ValueType GetValueType()
    {
        // Computes cos(pi * (2u + 1) * v / (2n)); for n=8, u=0, v=0 the result is 1. The product
        // is taken before the division, in double precision.
        return Math.Cos(Math.PI * ((2 * this.u) + 1) * this.v / (2 * this.n));
    }

    public int Size()
    {
        return this.n;
    }

    public int Index()
    {
        return this.u;
    }

    public int Offset()
    {
        return this.v;
    }

    /// <summary>
    /// Serves as a hash function for a particular type.
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    public override int GetHashCode()
    {
        return this.hash;
    }

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="object"/>.
    /// </summary>
    /// <returns>
    /// true if the specified object  is equal to the current object; otherwise, false.
    /// </returns>
    /// <param name="obj">The object to compare with the current object. </param>
    public override bool Equals(object obj)
    {
        return this.Equals(obj as DctBasisKey);
    }

    public bool Equals(DctBasisKey other)
    {
        if (ReferenceEquals(other, null))
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (this.GetType() != other.GetType())
        {
            return false;
        }

        // Equality rests on the packed hash alone, so keys that share a hash are treated as equal.
        return this.GetHashCode() == other.GetHashCode();
    }
}
