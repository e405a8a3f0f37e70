/*
 * Holds a salt, an iteration count, an optional key length and an optional PRF algorithm. These
 * are either parsed from a sequence of two to four elements or built from raw values, and written
 * back as a DER sequence in that order. An absent PRF reads as DefaultPrf, and a PRF equal to it
 * is omitted on output.
 */
using System;
using System.Linq;

internal sealed class DerivedKeyInfo : SerializableBase
{
    private readonly BlobValue salt;
    private readonly Header iterationCount;
    private readonly Header keyLength;
    private readonly Algorithm prf;

    public DerivedKeyInfo(ElementSet seq)
    {
        // A sequence with fewer than two or more than four elements is rejected before any cast is
        // tried.
        if (seq.Count() < 2 || seq.Count() > 4)
        {
            throw new ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188349367));
        }

        salt = (BlobValue)seq[0];
        iterationCount = (Header)seq[1];

        SerializableBase p2 = null;
        SerializableBase p3 = null;

        if (seq.Count() > 3)
        {
            p2 = seq[2];
            p3 = seq[3];
        }
        else if (seq.Count() > 2)
        {
            // With exactly three elements, the type of the third decides: a Header becomes the key
            // length, and anything else is parsed as the PRF.
            if (seq[2] is Header)
                p2 = seq[2];
            else
                p3 = seq[2];
        }

        if (p2 != null)
        {
            keyLength = (Header)p2;
        }

        if (p3 != null)
        {
            prf = Algorithm.CreateFromObject(p3);
        }
    }

    public DerivedKeyInfo(byte[] saltBytes, int iterations)
    {
        this.salt = new AsnOctetString(saltBytes);
        this.iterationCount = new Header(iterations);
    }

    public DerivedKeyInfo(byte[] saltBytes, int iterations, int keyLengthValue)
        : this(saltBytes, iterations)
    {
        this.keyLength = new Header(keyLengthValue);
    }

    public DerivedKeyInfo(byte[] saltBytes, int iterations, int keyLengthValue, Algorithm prfAlgorithm)
        : this(saltBytes, iterations, keyLengthValue)
    {
        this.prf = prfAlgorithm;
    }
    public DerivedKeyInfo(byte[] saltBytes, int iterations, Algorithm prfAlgorithm)
        : this(saltBytes, iterations)
    {
        this.prf = prfAlgorithm;
    }

    /// <summary>
    /// GetPrf returns this when no PRF is set, and IsDefaultPrf compares against it.
    /// </summary>
    private static Algorithm DefaultPrf = new Algorithm(
        ResourceKeys.DefaultPrfOid, Defaults.NullValue);

    /// <summary>
    /// Null returns null and an existing instance is returned unchanged. An ElementSet is parsed,
    /// and any other type throws with its type name in the message.
    /// </summary>
    public static DerivedKeyInfo GetInstance(Object obj)
    {
        if (obj == null || obj is DerivedKeyInfo)
        {
            return (DerivedKeyInfo)obj;
        }
        else if (obj is ElementSet)
        {
            return new DerivedKeyInfo((ElementSet)obj);
        }

        throw new ArgumentException(StringPool.Lookup(-188232898) + StreamUtil.GetTypeName(obj), StringPool.Lookup(-188349358));
    }

    /// <summary>
    /// Returns the salt's octets, not a derived key.
    /// </summary>
    public byte[] GetKeyBytes()
    {
        return salt.GetOctets();
    }

    public BigNumber2 GetIterations()
    {
        return iterationCount.ToBigInteger();
    }

    /// <summary>
    /// Returns null when no key length was given, so callers must check before use.
    /// </summary>
    public BigNumber2 GetKeyLength()
    {
        if (keyLength == null)
        {
            return null;
        }

        return keyLength.ToBigInteger();
    }

    public Boolean IsDefaultPrf()
    {
        return prf == null || prf.Equals(DefaultPrf);
    }

    public Algorithm GetPrf()
    {
        if (prf == null)
        {
            return DefaultPrf;
        }

        return prf;
    }

    public override Asn1Object GetIdentity()
    {
        // The key length goes through AddOptional because it may be null. A PRF equal to
        // DefaultPrf is dropped here, and GetPrf restores it on reading.
        ElementCollection v = new ElementCollection(new SerializableBase[] { salt, iterationCount });
        v.AddOptional(new SerializableBase[] { keyLength });
        if (!IsDefaultPrf())
            v.Add(prf);
        return new DerSequence(v);
    }
}
