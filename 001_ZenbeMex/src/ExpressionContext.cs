/*
 * Base class for an elliptic curve over a field. It stores coefficients a and b, base coordinates,
 * a curve kind, a precomputation table and a lazily built multiplier, and subclasses supply field
 * conversion, point construction, decompression and infinity. Points are decoded from a one-byte
 * prefix followed by coordinates, then checked. Methods that take points first check that the
 * points belong to this curve. Per-point and per-curve dictionaries cache derived values through
 * lock-protected get-or-map calls. Equality and hashing rest on the field and the numeric values
 * of a and b.
 */
using System;
using System.Collections.Generic;

internal abstract class ExpressionContext
{
    protected readonly ICipherInfo field;
    protected FieldElement coefficientA, coefficientB;
    protected BigNumber baseX, baseY;
    /// <summary>
    /// BatchNormalize treats kinds 0 and 5 as needing no scaling and returns early for them.
    /// </summary>
    protected int curveKind;
    protected IResolverHolder precompTable;
    /// <summary>
    /// This is null until the first GetMultiplier call, and GetPrecompContext passes it on as it
    /// is.
    /// </summary>
    protected IShapeTransformer cachedMultiplier;

    /// <summary>
    /// The curve-level cache is created on first use under a lock on this instance.
    /// </summary>
    private IDictionary<string, Cloneable> cachedValues;

    public abstract int GetFieldSize();

    public abstract FieldElement ToFieldElement(BigNumber value);

    public abstract bool IsValidCoordinate(BigNumber value);

    public abstract FieldElement FromInteger(RandomSource3 source);

    public abstract FieldElement FromIntegerChecked(RandomSource3 source);

    protected abstract ExpressionContext CreateSimilarCurve();

    protected internal abstract Expression3 CreatePoint(FieldElement x, FieldElement y);

    protected internal abstract Expression3 CreateProjectivePoint(FieldElement x, FieldElement y, FieldElement[] zs);

    public abstract Expression3 GetInfinity();

    protected abstract Expression3 DecompressPoint(int yTilde, BigNumber x);

    protected ExpressionContext(ICipherInfo fieldInfo)
    {
        field = fieldInfo;
    }

    /// <summary>
    /// Returns a new array on each call, so callers may change it.
    /// </summary>
    public static int[] GetPointTypes()
    {
        return new[]{0, 1, 2, 3, 4, 5, 6, 7};
    }

    public virtual PrecompContext GetPrecompContext()
    {
        return new PrecompContext(this, curveKind, precompTable, cachedMultiplier);
    }

    /// <summary>
    /// Gives bytes per coordinate, rounding bits up: 256 bits give 32 bytes and 521 give 66.
    /// </summary>
    public virtual int GetEncodedCoordinateLength()
    {
        return (GetFieldSize() + 7) / 8;
    }

    /// <summary>
    /// true selects the compressed size (prefix plus x) and false the uncompressed size (prefix
    /// plus x and y): 33 or 65 bytes for 32-byte coordinates.
    /// </summary>
    public virtual int GetEncodedLength(bool encoded)
    {
        int num = GetEncodedCoordinateLength();
        if (!encoded)
        {
            return 1 + num * 2;
        }
        return 1 + num;
    }

    /// <summary>
    /// Builds the point without checks, then throws ArgumentException if IsValid rejects it.
    /// </summary>
    public virtual Expression3 CreateChecked(BigNumber encoding, BigNumber encodingYCoord)
    {
        Expression3 ecDecodePoint = CreateUnchecked(encoding, encodingYCoord);
        if (!ecDecodePoint.IsValid())
        {
            throw new ArgumentException(StringTable2.Lookup(-2077775820));
        }
        return ecDecodePoint;
    }

    public virtual Expression3 CreateUnchecked(BigNumber encoding, BigNumber encodingYCoord)
    {
        return CreatePoint(ToFieldElement(encoding), ToFieldElement(encodingYCoord));
    }

    /// <summary>
    /// A table implementing IExpandableHolder gets hdy bound to it; any other table, null included,
    /// gets drf.
    /// </summary>
    protected virtual IShapeTransformer CreateDefaultMultiplier()
    {
        var holder = precompTable as IExpandableHolder;

        if (holder != null)
        {
            return new hdy(this, holder);
        }
        return new drf();
    }

    public virtual bool IsZero(int num)
    {
        return num == 0;
    }

    /// <summary>
    /// Returns null when the point has no cache yet or lacks the key. The dictionary reference is
    /// read under the point's lock and the lookup runs under the dictionary's lock.
    /// </summary>
    public virtual Cloneable GetCachedValue(Expression3 p, string key)
    {
        CheckPointOwnership(p);
        IDictionary<string, Cloneable> dictionary;
        lock (p)
        {
            dictionary = p.bwol;
        }
        if (dictionary == null)
        {
            return null;
        }
        lock (dictionary)
        {
            Cloneable result;
            if (dictionary.TryGetValue(key, out result))
            {
                return result;
            }
            return null;
        }
    }

    /// <summary>
    /// factory.Map gets the current entry, or null if there is none. The result is stored only when
    /// it is a different reference, so returning the same object leaves the dictionary unchanged.
    /// The dictionary lock is held while Map runs.
    /// </summary>
    internal virtual Cloneable GetOrAddCachedValue(string key, ICloner factory)
    {
        IDictionary<string, Cloneable> obj;
        lock (this)
        {
            obj = cachedValues;
            if (obj == null)
            {
                obj = (cachedValues = new Dictionary<string, Cloneable>());
            }
        }
        lock (obj)
        {
            Cloneable value;
            var existing = (!obj.TryGetValue(key, out value)) ? null : value;
            var mapped = factory.Map(existing);
            if (mapped != existing)
            {
                obj[key] = mapped;
            }
            return mapped;
        }
    }

    /// <summary>
    /// Uses the same get-or-map pattern on the point's own dictionary, which is created on demand
    /// under the point's lock.
    /// </summary>
    public virtual Cloneable GetOrAddValue(Expression3 p, string key, ICloner factory)
    {
        CheckPointOwnership(p);
        IDictionary<string, Cloneable> dictionary;
        lock (p)
        {
            dictionary = p.bwol;
            if (dictionary == null)
            {
                dictionary = new Dictionary<string, Cloneable>();
                p.bwol = dictionary;
            }
        }
        lock (dictionary)
        {
            Cloneable value;
            var existing = (!dictionary.TryGetValue(key, out value)) ? null : value;
            var mapped = factory.Map(existing);
            if (mapped != existing)
            {
                dictionary[key] = mapped;
            }
            return mapped;
        }
    }

    /// <summary>
    /// A point already on this curve comes back as it is, without normalizing. A point from another
    /// curve is normalized and rebuilt here from its x and y without a validity check, and infinity
    /// maps to this curve's infinity.
    /// </summary>
    public virtual Expression3 Normalize(Expression3 p)
    {
        if (this == p.GetCurve())
        {
            return p;
        }
        if (p.IsInfinity())
        {
            return GetInfinity();
        }
        p = p.Normalize();
        return CreateUnchecked(p.GetX().GetNumber(), p.GetY().GetNumber());
    }

    public virtual void NormalizeAll(Expression3[] ps)
    {
        BatchNormalize(ps, 0, ps.Length, null);
    }

    /// <summary>
    /// Rewrites entries of ps in place. It collects z coordinates from non-null points that are not
    /// normalized, or from all non-null points when iso is given, passes them to
    /// FieldOperations.asmg together, then replaces each point with ScaleTo of its resulting value.
    /// Kinds 0 and 5 skip this and reject a non-null iso.
    /// </summary>
    public virtual void BatchNormalize(Expression3[] ps, int off, int len, FieldElement iso)
    {
        CheckRangeOwnership(ps, off, len);
        var num = GetCurveKind();
        if (num == 0 || num == 5)
        {
            if (iso != null)
            {
                throw new ArgumentException(StringTable2.Lookup(-2077775788), StringTable2.Lookup(-2077775763));
            }
            return;
        }
        FieldElement[] array = new FieldElement[len];
        int[] array2 = new int[len];
        var num2 = 0;
        for (var i = 0; i < len; i++)
        {
            var ecPoint = ps[off + i];
            if (ecPoint != null)
            {
                if (iso != null || !ecPoint.IsNormalized())
                {
                    array[num2] = ecPoint.GetZCoord(0);
                    array2[num2++] = off + i;
                }
            }
        }
        // Nothing was collected, for example when every point is already normalized.
        if (num2 == 0)
        {
            return;
        }
        FieldOperations.asmg(array, 0, num2, iso);
        for (var j = 0; j < num2; j++)
        {
            var num3 = array2[j];
            ps[num3] = ps[num3].ScaleTo(array[j]);
        }
    }

    public virtual ICipherInfo GetField()
    {
        return field;
    }

    public virtual FieldElement GetCoefficientA()
    {
        return coefficientA;
    }

    public virtual FieldElement GetCoefficientB()
    {
        return coefficientB;
    }

    public virtual BigNumber GetBaseX()
    {
        return baseX;
    }

    public virtual BigNumber GetBaseY()
    {
        return baseY;
    }

    public virtual int GetCurveKind()
    {
        return curveKind;
    }

    /// <summary>
    /// Writes x then y for each point, size bytes each, into one flat array: three points with
    /// 32-byte coordinates take 192 bytes.
    /// </summary>
    public virtual BatchResult EncodeBatch(Expression3[] ps, int off, int len)
    {
        int size = GetEncodedCoordinateLength();
        var array = new byte[len * size * 2];
        var num = 0;
        for (var i = 0; i < len; i++)
        {
            var ecPoint = ps[off + i];
            ecPoint.GetXUnchecked().CopyTo(array, num);
            num += size;
            ecPoint.GetYUnchecked().CopyTo(array, num);
            num += size;
        }
        return new EncodedPointBatch(this, array, len);
    }

    protected virtual void CheckPointOwnership(Expression3 p)
    {
        if (p == null || this != p.GetCurve())
        {
            throw new ArgumentException(StringTable2.Lookup(-2077775718), StringTable2.Lookup(-2077775695));
        }
    }

    protected virtual void CheckAllOwnership(Expression3[] ps)
    {
        CheckRangeOwnership(ps, 0, ps.Length);
    }

    /// <summary>
    /// Rejects a null array, a negative offset or length, and ranges past the end. The test off
    /// &gt; Length - len cannot overflow once len is non-negative, unlike off + len. Null entries
    /// pass, but points from other curves do not.
    /// </summary>
    protected virtual void CheckRangeOwnership(Expression3[] ps, int off, int len)
    {
        if (ps == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077775698));
        }
        if (off < 0 || len < 0 || off > ps.Length - len)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077775653), StringTable2.Lookup(-2077775675));
        }
        for (var i = 0; i < len; i++)
        {
            var ecPoint = ps[off + i];
            if (ecPoint != null && this != ecPoint.GetCurve())
            {
                throw new ArgumentException(StringTable2.Lookup(-2077775630), StringTable2.Lookup(-2077775090));
            }
        }
    }

    /// <summary>
    /// Compares the field and the values of a and b only; the base point and kind are ignored.
    /// </summary>
    public virtual bool IsSameCurve(ExpressionContext other)
    {
        if (this == other)
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        return GetField().Equals(other.GetField()) && GetCoefficientA().GetNumber().Equals(other.GetCoefficientA().GetNumber()) &&
               GetCoefficientB().GetNumber().Equals(other.GetCoefficientB().GetNumber());
    }

    public override bool Equals(object other)
    {
        return IsSameCurve(other as ExpressionContext);
    }

    /// <summary>
    /// Hashes the same three values Equals compares, rotated by 8 and 16 bits so equal a and b
    /// values don't cancel out.
    /// </summary>
    public override int GetHashCode()
    {
        return GetField().GetHashCode() ^
               BitOperations.RotateLeft(GetCoefficientA().GetNumber().GetHashCode(), 8) ^
               BitOperations.RotateLeft(GetCoefficientB().GetNumber().GetHashCode(), 16);
    }

    public virtual IResolverHolder GetPrecompTable()
    {
        return precompTable;
    }

    /// <summary>
    /// Creates the default multiplier once and reuses it afterwards.
    /// </summary>
    public virtual IShapeTransformer GetMultiplier()
    {
        if (cachedMultiplier == null)
        {
            cachedMultiplier = CreateDefaultMultiplier();
        }
        return cachedMultiplier;
    }

    /// <summary>
    /// Dispatches on the first byte. 0 is infinity and must be the only byte. 2 or 3 carry x only,
    /// with the prefix's bit 0 choosing y. 4 carries x and y. 6 or 7 carry both, and y's bit 0 must
    /// match the prefix. For 32-byte coordinates this means 33 or 65 bytes; any other prefix is a
    /// FormatException.
    /// </summary>
    public virtual Expression3 DecodePoint(byte[] bs)
    {
        var length = GetEncodedCoordinateLength();
        Expression3 ecPoint;
        var b = bs[0];
        BigNumber encoding;
        switch (b)
        {
            case 0:
                if (bs.Length != 1)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077775045), StringTable2.Lookup(-2077775018));
                }
                ecPoint = GetInfinity();
                break;
            case 2:
            case 3:
                if (bs.Length != length + 1)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077775037), StringTable2.Lookup(-2077774948));
                }
                var ybit = b & 1;
                var x = new BigNumber(1, bs, 1, length);
                ecPoint = DecompressPoint(ybit, x);
                // Decompressed points get their validity check here, because this path does not go
                // through CreateChecked.
                if (!ecPoint.CheckValidity(true, true))
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077775457));
                }
                break;
            case 4:
                if (bs.Length != 2 * length + 1)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077774967), StringTable2.Lookup(-2077774888));
                }
                var x2 = new BigNumber(1, bs, 1, length);
                encoding = new BigNumber(1, bs, 1 + length, length);
                ecPoint = CreateChecked(x2, encoding);
                break;
            case 6:
            case 7:
                if (bs.Length != 2 * length + 1)
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077774891), StringTable2.Lookup(-2077774878));
                }
                var x3 = new BigNumber(1, bs, 1, length);
                var encoding2 = new BigNumber(1, bs, 1 + length, length);
                // axje(0) is compared with the prefix: 7 needs it true and 6 needs it false.
                if (encoding2.axje(0) != (b == 7))
                {
                    throw new ArgumentException(StringTable2.Lookup(-2077775329), StringTable2.Lookup(-2077775316));
                }
                ecPoint = CreateChecked(x3, encoding2);
                break;
            default:
                throw new FormatException(StringTable2.Lookup(-2077775271) + b);
        }
        // Only prefix 0 may decode to infinity; any other form that yields it is rejected.
        if (b != 0 && ecPoint.IsInfinity())
        {
            throw new ArgumentException(StringTable2.Lookup(-2077775237), StringTable2.Lookup(-2077775205));
        }
        return ecPoint;
    }

    /// <summary>
    /// Returns defaultValue whenever int.TryParse fails on the text akeo returns.
    /// </summary>
    internal static int ParseIntOrDefault(string s, int defaultValue)
    {
        if (!int.TryParse(TypeNameFormatter2.akeo(s), out var result))
            return defaultValue;
        return result;
    }

    /// <summary>
    /// Takes a snapshot of the curve, kind, table and multiplier when GetPrecompContext runs; later
    /// reassignment of those fields is not seen here.
    /// </summary>
    public sealed class PrecompContext
    {
        protected ExpressionContext curve;
        protected int kind;
        protected IResolverHolder table;
        protected IShapeTransformer multiplier;

        internal PrecompContext(ExpressionContext ecCurve, int curveKind, IResolverHolder precompTable, IShapeTransformer curveMultiplier)
        {
            curve = ecCurve;
            kind = curveKind;
            table = precompTable;
            multiplier = curveMultiplier;
        }
    }

    /// <summary>
    /// Holds the flat coordinate array from EncodeBatch, with its curve and point count.
    /// </summary>
    private sealed class EncodedPointBatch : ItemListBase
    {
        private readonly ExpressionContext curve;
        private readonly byte[] table;
        private readonly int count;

        internal EncodedPointBatch(ExpressionContext ecCurve, byte[] encodedTable, int tableSize)
        {
            curve = ecCurve;
            table = encodedTable;
            count = tableSize;
        }
    }
}
