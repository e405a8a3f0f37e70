/*
 * Key for a cached DCT cosine, cos(pi*(2v+1)*x/(2n)), which CreateValue computes from size n,
 * position v and frequency x. Hashing and equality both rely on a single packed integer.
 */
using System;

/// <summary>
/// Represents the key of the precalculated cosines for DCT
/// </summary>
internal sealed class PackedTriple : ValueProvider2, IEquatable<PackedTriple>
{
    private readonly int size;
    private readonly int position;
    private readonly int frequency;
    private readonly int hash;

    public PackedTriple(int n, int v, int x)
    {
        this.size = n;
        this.position = v;
        this.frequency = x;
        // Packs the three values into 10-bit fields. For example, (8, 3, 5) gives 8*2^20 + 3*2^10
        // + 5 = 8391685. The fields stay distinct only while position and frequency are below
        // 1024.
        this.hash = (this.size << 20) + (this.position << 10) + this.frequency;
    }

    public override ValueType CreateValue() =>
        Math.Cos((Math.PI * (double)((this.position * 2) + 1) * (double)this.frequency) / (double)(this.size * 2));

    public int GetFirst() => this.size;

    public int GetSecond() => this.position;

    public int GetThird() => this.frequency;

    public override int GetHashCode() => this.hash;

    public override bool Equals(object obj) => this.Equals(obj as PackedTriple);

    public bool Equals(PackedTriple obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }

        if (this.GetType() != obj.GetType())
        {
            return false;
        }

        // Two keys of the same type are equal when their packed hashes match, which within those
        // ranges means all three fields match.
        return this.GetHashCode() == obj.GetHashCode();
    }
}
