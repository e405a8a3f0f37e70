/*
 * Represents one cosine term cos(pi * (2 * frequency + 1) * sample / (2 * size)), which Value
 * returns boxed as a double. Hashing and equality both rest on one packed integer key.
 */
using System;

internal sealed class DctBasis : pz, IEquatable<DctBasis>
{

    private readonly int size;

    private readonly int frequency;

    private readonly int sample;

    private readonly int hash;

    public DctBasis(int size, int frequency, int sample)
    {
        this.size = size;
        this.frequency = frequency;
        this.sample = sample;
        // Packs size << 20, frequency << 10 and sample; for example, (8, 3, 5) gives 8388608 +
        // 3072 + 5 = 8391685. Keys stay distinct only while frequency and sample are below 1024.
        this.hash = ((size << 20) + (frequency << 10) + sample);
    }

    public override ValueType Value()
    {
        return Math.Cos(3.141592653589793 * (double)(2 * this.frequency + 1) * (double)this.sample / (double)(2 * this.size));
    }

    public int Size()
    {
        return this.size;
    }

    public int Frequency()
    {
        return this.frequency;
    }

    public int Sample()
    {
        return this.sample;
    }

    public override int GetHashCode()
    {
        return this.hash;
    }

    public override bool Equals(object obj)
    {
        return this.Equals(obj as DctBasis);
    }

    public bool Equals(DctBasis other)
    {
        if (other == null)
        {
            return false;
        }
        if ((object)this == (object)other)
        {
            return true;
        }
        // Two objects are equal when their runtime types match and their packed keys match.
        if (base.GetType() != other.GetType())
        {
            return false;
        }
        int hashCode = this.GetHashCode();
        int hashCode2 = other.GetHashCode();
        return hashCode == hashCode2;
    }
}
