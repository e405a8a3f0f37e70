/*
 * Holds one validated set of key-generation values: a modulus, a generator, an optional subgroup
 * order and cofactor, a bit length, an extra-bit count and a seed source. Every shorter
 * constructor fills in defaults and chains to the seven-argument one. That constructor rejects bad
 * combinations before storing anything, so any instance that exists has passed those checks. The
 * fields are readonly and exposed only through getter methods, so they never change after
 * construction. Equality and hashing look only at the modulus, the generator and the subgroup
 * order.
 */
using System;

/// <summary>
/// Holds validated key generation parameters.
/// </summary>
internal sealed class GenerationContext : ICipherParameters2
{
    private readonly BigNumber2 modulus;
    private readonly BigNumber2 generator;
    /// <summary>
    /// May be null; when present, its eugp() must be smaller than the modulus's eugp().
    /// </summary>
    private readonly BigNumber2 subgroupOrder;
    /// <summary>
    /// May be null; when present, it must not compare below BigNumber2.eufr.
    /// </summary>
    private readonly BigNumber2 cofactor;
    /// <summary>
    /// The two-argument, three-argument and cofactor constructors all end up storing 160 here, the
    /// first two through ClampBitLength(0).
    /// </summary>
    private readonly int bitLength;
    /// <summary>
    /// Zero means unset and skips its range checks; otherwise it must be at least bitLength and
    /// below the modulus's eugp().
    /// </summary>
    private readonly int extraBits;
    /// <summary>
    /// May be null and is stored without any check.
    /// </summary>
    private readonly ByteArrayKey seedSource;

    /// <summary>
    /// Creates an instance from a modulus and a generator.
    /// </summary>
    /// <param name="modulus">The modulus.</param>
    /// <param name="generator">The generator.</param>
    public GenerationContext(BigNumber2 modulus, BigNumber2 generator)
        : this(modulus, generator, (BigNumber2)null, 0)
    {
    }

    /// <summary>
    /// Creates an instance from a modulus, a generator and a subgroup order.
    /// </summary>
    /// <param name="modulus">The modulus.</param>
    /// <param name="generator">The generator.</param>
    /// <param name="subgroupOrder">The subgroup order.</param>
    public GenerationContext(BigNumber2 modulus, BigNumber2 generator, BigNumber2 subgroupOrder)
        : this(modulus, generator, subgroupOrder, 0)
    {
    }

    /// <summary>
    /// Creates an instance with a bit length.
    /// </summary>
    /// <param name="modulus">The modulus.</param>
    /// <param name="generator">The generator.</param>
    /// <param name="subgroupOrder">The subgroup order.</param>
    /// <param name="bitLength">The bit length.</param>
    public GenerationContext(BigNumber2 modulus, BigNumber2 generator, BigNumber2 subgroupOrder, int bitLength)
        : this(modulus, generator, subgroupOrder, ClampBitLength(bitLength), bitLength, (BigNumber2)null, (ByteArrayKey)null)
    {
    }

    /// <summary>
    /// Creates an instance with a bit length and extra bits.
    /// </summary>
    /// <param name="modulus">The modulus.</param>
    /// <param name="generator">The generator.</param>
    /// <param name="subgroupOrder">The subgroup order.</param>
    /// <param name="bitLength">The bit length.</param>
    /// <param name="extraBits">The extra bits.</param>
    public GenerationContext(BigNumber2 modulus, BigNumber2 generator, BigNumber2 subgroupOrder, int bitLength, int extraBits)
        : this(modulus, generator, subgroupOrder, bitLength, extraBits, (BigNumber2)null, (ByteArrayKey)null)
    {
    }

    /// <summary>
    /// Creates an instance with a cofactor and a seed source.
    /// </summary>
    /// <param name="modulus">The modulus.</param>
    /// <param name="generator">The generator.</param>
    /// <param name="subgroupOrder">The subgroup order.</param>
    /// <param name="cofactor">The cofactor.</param>
    /// <param name="seedSource">The seed source.</param>
    public GenerationContext(BigNumber2 modulus, BigNumber2 generator, BigNumber2 subgroupOrder, BigNumber2 cofactor, ByteArrayKey seedSource)
        : this(modulus, generator, subgroupOrder, 160, 0, cofactor, seedSource)
    {
    }

    /// <summary>
    /// Creates an instance from all parameters.
    /// </summary>
    /// <param name="modulus">The modulus.</param>
    /// <param name="generator">The generator.</param>
    /// <param name="subgroupOrder">The subgroup order.</param>
    /// <param name="bitLength">The bit length.</param>
    /// <param name="extraBits">The extra bits.</param>
    /// <param name="cofactor">The cofactor.</param>
    /// <param name="seedSource">The seed source.</param>
    public GenerationContext(BigNumber2 modulus, BigNumber2 generator, BigNumber2 subgroupOrder, int bitLength, int extraBits, BigNumber2 cofactor, ByteArrayKey seedSource)
    {
        // Both required values are checked for null first, because every later check calls methods
        // on them.
        if (modulus == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246152042));
        }

        if (generator == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1246152039));
        }

        // The modulus must satisfy eugr(0), otherwise an ArgumentException naming a parameter is
        // thrown.
        if (!modulus.eugr(0))
        {
            throw new ArgumentException(StringTable.cgza(1246152028), StringTable.cgza(1246151987));
        }

        // The generator must lie in the closed range from BigNumber2.eufr to
        // modulus.euhc(BigNumber2.eufr); both bounds themselves are accepted, since only strict
        // comparisons reject.
        if (generator.CompareTo(BigNumber2.eufr) < 0 || generator.CompareTo(modulus.euhc(BigNumber2.eufr)) > 0)
        {
            throw new ArgumentException(StringTable.cgza(1246151976), StringTable.cgza(1246151931));
        }

        if (subgroupOrder != null && subgroupOrder.eugp() >= modulus.eugp())
        {
            throw new ArgumentException(StringTable.cgza(1246151920), StringTable.cgza(1246151880));
        }

        // bitLength must be strictly below modulus.eugp(), so the default of 160 needs a modulus
        // whose eugp() exceeds 160.
        if (bitLength >= modulus.eugp())
        {
            throw new ArgumentException(StringTable.cgza(1246151877), StringTable.cgza(1246151838));
        }

        // An extraBits of zero skips both checks below.
        if (extraBits != 0)
        {
            if (extraBits >= modulus.eugp())
            {
                throw new ArgumentException(StringTable.cgza(1246151819), StringTable.cgza(1246151755));
            }

            // A nonzero extraBits may equal bitLength but not be smaller; the four-argument
            // constructor given 256 stores bitLength 160 and extraBits 256, which passes.
            if (extraBits < bitLength)
            {
                throw new ArgumentException(StringTable.cgza(1246151744), StringTable.cgza(1246151682));
            }
        }

        if (cofactor != null && cofactor.CompareTo(BigNumber2.eufr) < 0)
        {
            throw new ArgumentException(StringTable.cgza(1246149631), StringTable.cgza(1246149596));
        }

        // Fields are assigned only after every check has passed.
        this.modulus = modulus;
        this.generator = generator;
        this.subgroupOrder = subgroupOrder;
        this.bitLength = bitLength;
        this.extraBits = extraBits;
        this.cofactor = cofactor;
        this.seedSource = seedSource;
    }

    /// <summary>
    /// Turns the caller's bit length into the stored one: zero becomes 160 and larger values are
    /// capped at 160, so 0 gives 160, 128 stays 128 and 256 gives 160. The four-argument
    /// constructor passes the raw value on as extraBits, so a capped request still records the
    /// larger figure.
    /// </summary>
    private static int ClampBitLength(int bitLength)
    {
        if (bitLength == 0)
        {
            return 160;
        }
        return System.Math.Min(bitLength, 160);
    }

    /// <summary>
    /// Gets the modulus.
    /// </summary>
    /// <returns>The modulus.</returns>
    public BigNumber2 Modulus()
    {
        return this.modulus;
    }

    /// <summary>
    /// Gets the generator.
    /// </summary>
    /// <returns>The generator.</returns>
    public BigNumber2 Generator()
    {
        return this.generator;
    }

    /// <summary>
    /// Gets the subgroup order.
    /// </summary>
    /// <returns>The subgroup order.</returns>
    public BigNumber2 SubgroupOrder()
    {
        return this.subgroupOrder;
    }

    /// <summary>
    /// Gets the cofactor.
    /// </summary>
    /// <returns>The cofactor.</returns>
    public BigNumber2 Cofactor()
    {
        return this.cofactor;
    }

    /// <summary>
    /// Gets the bit length.
    /// </summary>
    /// <returns>The bit length.</returns>
    public int BitLength()
    {
        return this.bitLength;
    }

    /// <summary>
    /// Gets the extra bits.
    /// </summary>
    /// <returns>The extra bits.</returns>
    public int ExtraBits()
    {
        return this.extraBits;
    }

    /// <summary>
    /// Gets the seed source.
    /// </summary>
    /// <returns>The seed source.</returns>
    public ByteArrayKey SeedSource()
    {
        return this.seedSource;
    }

    /// <summary>
    /// Comparison
    /// </summary>
    /// <param name="obj">Argument</param>
    /// <returns>Result</returns>
    public override bool Equals(object obj)
    {
        // Reference equality skips the field comparison.
        if (obj == this)
        {
            return true;
        }

        // Any other type, and null, compare unequal.
        GenerationContext other = obj as GenerationContext;
        if (other == null)
        {
            return false;
        }

        return this.ParametersMatch(other);
    }

    /// <summary>
    /// Compares the modulus, generator and subgroup order.
    /// </summary>
    /// <param name="other">Argument</param>
    /// <returns>Result</returns>
    protected bool ParametersMatch(GenerationContext other)
    {
        // bitLength, extraBits, cofactor and seed source take no part, so two instances that
        // differ only in those are equal; object.Equals treats two null subgroup orders as equal.
        return this.modulus.Equals(other.modulus) && this.generator.Equals(other.generator) && object.Equals((object)this.subgroupOrder, (object)other.subgroupOrder);
    }

    /// <summary>
    /// Gets hash code
    /// </summary>
    /// <returns>Returns the hash code</returns>
    public override int GetHashCode()
    {
        // Built from the same three values that ParametersMatch compares, so equal instances get
        // equal hashes; a null subgroup order simply adds nothing to the XOR.
        int hash = this.modulus.GetHashCode() ^ this.generator.GetHashCode();
        if (this.subgroupOrder != null)
        {
            hash ^= this.subgroupOrder.GetHashCode();
        }

        return hash;
    }
}
