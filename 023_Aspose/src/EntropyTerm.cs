/*
 * Computes one entropy term, -p·log2(p) with p = count/total, and rejects a ratio above 1.
 * Instances compare equal when count and total both match, and the hash is built from the same two
 * fields to match that equality.
 */
using System;

internal sealed class EntropyTerm : Measure, IEquatable<EntropyTerm>
{
    private readonly int count;
    private readonly int total;
    private readonly int hash;
    /// <summary>
    /// Dividing a natural log by ln 2 gives a base-2 log, so the result is in bits.
    /// </summary>
    private readonly double ln2 = Math.Log(2);

    public EntropyTerm(int count, int total)
    {
        this.count = count;
        this.total = total;
        // Total sits 12 bits above count; equality compares count and total.
        this.hash = (this.total << 12) + this.count;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueType ComputeEntropy()
    {
        // When total is 0, a positive count gives Infinity and throws below, while a count of 0
        // gives NaN and returns 0.
        var score = (double)this.count / this.total;
        if (score > 1.0)
            throw new DecodeException2(string.Format(ResourceCache.Lookup(596830032), this.count, this.total));
        // With count 1 and total 4, p = 0.25 and log2(p) = -2, so the result is 0.5.
        return score > 0 ? -score * (Math.Log(score) / this.ln2) : 0;
    }

    public override int GetHashCode()
    {
        return hash;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as EntropyTerm);
    }

    public bool Equals(EntropyTerm other)
    {
        if (other == null)
            return false;
        if (ReferenceEquals(this, other))
            return true;
        if (GetType() != other.GetType())
            return false;
        return this.count == other.count && this.total == other.total;
    }

}
