/*
 * Base for an elliptic curve over a finite field; subclasses supply field conversion, point
 * construction, decompression and the point at infinity. Point creation runs ImportPoint into
 * ImportPointChecked, which converts both coordinates with ToFieldElement and calls CreatePoint;
 * the CreateValid variants add a brrg check. DecodePoint parses the standard one-byte-prefixed
 * point formats, and EncodePoints packs fixed-width coordinate pairs. A point belongs to the
 * instance its brqt returns, and the check methods reject points from any other instance. The
 * lazily built Table is guarded by a lock on the instance.
 */
using System;
using System.Collections;


internal abstract class FieldContext
{
    protected readonly FiniteField Field;

    /// <summary>
    /// The coefficients are compared by Value() in EqualsCurve and GetHashCode, so two instances
    /// with an equal field and equal coefficients are equal even if their orders or Cofactor
    /// differ.
    /// </summary>
    protected FieldElement2 CoefficientA, CoefficientB;
    protected BigNumber2 Order, SubgroupOrder;
    protected int Cofactor;

    protected Brush2 Precomputed;

    /// <summary>
    /// Table stays null until GetTable builds it; GetParameters passes the field as it is at that
    /// moment, so the value may be null.
    /// </summary>
    protected IProviderFactory Table;

    public abstract int FieldBitLength();
    public abstract FieldElement2 ToFieldElement(BigNumber2 value);
    public abstract bool IsValidCoordinate(BigNumber2 value);
    protected abstract FieldContext CopyCurve();
    protected internal abstract IPoint CreatePoint(FieldElement2 x, FieldElement2 y, bool withCompression);
    protected internal abstract IPoint CreatePointProjective(FieldElement2 x, FieldElement2 y, FieldElement2[] zs,
        bool withCompression);
    public abstract IPoint Infinity();
    protected abstract IPoint DecompressPoint(int yTilde, BigNumber2 x);

    protected FieldContext(FiniteField field)
    {
        this.Field = field;
    }

    public virtual CurveParameters GetParameters()
    {
        return new CurveParameters(this, Cofactor, Precomputed, Table);
    }
        
    /// <summary>
    /// Throws ArgumentException when brrg() is false on the new point; ImportPoint on its own does
    /// no such check.
    /// </summary>
    public virtual IPoint CreateValidPoint(BigNumber2 x, BigNumber2 y)
    {
        var result = ImportPoint(x, y);
        if (!result.brrg())
        {
            throw new System.ArgumentException(StringPool.Lookup(-188357212));
        }
        return result;
    }

    public virtual IPoint CreateValidPointChecked(BigNumber2 x, BigNumber2 y, bool withCompression)
    {
        var result = ImportPointChecked(x, y, withCompression);
        if (!result.brrg())
        {
            throw new System.ArgumentException(StringPool.Lookup(-188357212));
        }
        return result;
    }

    public virtual IPoint ImportPoint(BigNumber2 x, BigNumber2 y)
    {
        return ImportPointChecked(x, y, false);
    }

    public virtual IPoint ImportPointChecked(BigNumber2 x, BigNumber2 y, bool withCompression)
    {
        return CreatePoint(ToFieldElement(x), ToFieldElement(y), withCompression);
    }

    protected virtual IProviderFactory CreateTable()
    {
        // A Precomputed that is a TableSource2 gets a ProjectedTable; anything else, including
        // null, gets an ImageTransformBase.
        var source = (object)Precomputed as TableSource2;
        if (source != null)
        {
            return new ProjectedTable(this, source);
        }
        return new ImageTransformBase();
    }

    public virtual bool IsZero(int value)
    {
        return value == 0;
    }

    public virtual Expression GetCacheEntry(IPoint point, string name)
    {
        IDictionary dictionary = null;
        CheckPoint(point);
        // The point's brqq is read under the point's lock, and the lookup runs under the
        // dictionary's own lock, the same two locks GetOrCreateCacheEntry takes. With no
        // dictionary there is no entry, so the result is null.
        lock (point)
        {
            dictionary = point.brqq;
        }
        if (dictionary == null)
        {
            return null;
        }
        lock (dictionary)
        {
            return (Expression) dictionary[name];
        }
    }

    public virtual Expression GetOrCreateCacheEntry(IPoint point, string name, NodeVisitor visitor)
    {
        IDictionary dictionary = null;
        CheckPoint(point);
        lock (point)
        {
            var existing = point.brqq;
            if (existing == null)
            {
                // The first use creates a dictionary with capacity 4 and stores it on the point
                // while the point's lock is held, so concurrent callers share one dictionary.
                dictionary = (point.brqq = StreamUtil.CreateDictionaryWithCapacity(4));
            }
            else
            {
                dictionary = existing;
            }
        }
        lock (dictionary)
        {
            var from = (Expression) dictionary[name];
            // kvj receives the current entry, or null when there is none, while the dictionary
            // lock is held. A result that is a different reference replaces the entry, and the
            // result is returned either way.
            var to = visitor.kvj(from);
            if (to != from)
            {
                dictionary[name] = to;
            }
            return to;
        }
    }

    public virtual IPoint ConvertPoint(IPoint point)
    {
        // A point already on this exact instance comes back unchanged; points on the curve at
        // infinity map to this curve's Infinity().
        if (this == point.brqt())
        {
            return point;
        }
        if (point.brre())
        {
            return Infinity();
        }
        // Any other point is taken through brrd() and rebuilt from its brqx/kyj values, with
        // brrf() as the compression flag; ImportPointChecked applies no brrg check.
        point = point.brrd();
        return ImportPointChecked(point.brqx().Value(), point.kyj().Value(), point.brrf());
    }

    public virtual void Normalize(IPoint[] points)
    {
        BatchNormalize(points, 0, points.Length, null);
    }

    public virtual void BatchNormalize(IPoint[] points, int offset, int length, FieldElement2 scale)
    {
        // The range is checked first, so a bad offset or a point from another curve throws even
        // when Cofactor 0 or 5 then returns early.
        CheckPointRange(points, offset, length);

        switch (GetCofactor())
        {
        case 0:
        case 5:
        {
            if (scale != null)
            {
                throw new System.ArgumentException(StringPool.Lookup(-188357244),
                    StringPool.Lookup(-188357523));
            }
            return;
        }
        }

        FieldElement2[] zs = new FieldElement2[length];
        int[] indices = new int[length];
        int count = 0, i;
        for (i = 0; i < length; ++i)
        {
            IPoint point = points[offset + i];
            // Only non-null points are collected, and a point with nvy() true is skipped unless a
            // scale is given. Example: [p0, null, p2] with p2.nvy() true and no scale collects
            // only p0, so count is 1.
            if (point != null && (scale != null || !point.nvy()))
            {
                zs[count] = point.nvx(0);
                indices[count] = (offset + i);
                ++count;
            }
        }
        if (count == 0)
        {
            return;
        }
        // nck works on the first count entries of zs with the scale; each collected point is then
        // replaced by nvx of its own entry, found through indices.
        FieldArithmetic6.nck(zs, 0, count, scale);
        for (int j = 0; j < count; ++j)
        {
            int index = indices[j];
            points[index] = points[index].nvx(zs[j]);
        }
    }

    public virtual FiniteField GetField()
    {
        return this.Field;
    }

    public virtual FieldElement2 GetCoefficientA()
    {
        return this.CoefficientA;
    }

    public virtual FieldElement2 GetCoefficientB()
    {
        return this.CoefficientB;
    }

    public virtual BigNumber2 GetOrder()
    {
        return this.Order;
    }

    public virtual BigNumber2 GetSubgroupOrder()
    {
        return this.SubgroupOrder;
    }

    public virtual int GetCofactor()
    {
        return this.Cofactor;
    }

    public virtual Buffers EncodePoints(IPoint[] points, int offset, int length)
    {
        // Each coordinate takes the field's bit length rounded up to whole bytes: 256 bits give 32
        // and 521 bits give 66. Each point therefore uses 2 × byteLength bytes, X followed by Y.
        var byteLength = (FieldBitLength() + 7) / 8;
        var result = new byte[length * byteLength * 2];
        int resultOff = 0;
        for (var i = 0; i < length; i++)
        {
            IPoint p = points[offset + i];
            var rawXCoord = p.brqz().Value().anwe();
            var rawYCoord = p.brra().Value().anwe();

            // A raw array one byte longer than the slot loses its first byte, and a shorter array
            // is right-aligned behind zeros. Example with byteLength 32: a 33-byte X is copied
            // from index 1, and a 31-byte Y starts one byte into its slot. Raw arrays must not
            // exceed byteLength + 1 bytes, or the copy's target index goes negative and throws.
            var skipXCoord = (rawXCoord.Length > byteLength ? 1 : 0);
            var skipYCoord = (rawYCoord.Length > byteLength ? 1 : 0);

            var lengthXCoord = rawXCoord.Length - skipXCoord;
            var lengthYCoord = rawYCoord.Length - skipYCoord;

            System.Array.Copy(rawXCoord, skipXCoord, result,
                resultOff + byteLength - lengthXCoord, lengthXCoord);
            resultOff += byteLength;
            System.Array.Copy(rawYCoord, skipYCoord, result,
                resultOff + byteLength - lengthYCoord, lengthYCoord);
            resultOff += byteLength;
        }

        return new CurvePointEncoding(this, result, length);
    }

    protected virtual void CheckPoint(IPoint point)
    {
        if (point == null || this != point.brqt())
        {
            throw new System.ArgumentException(StringPool.Lookup(-188357514),
                StringPool.Lookup(-188357543));
        }
    }

    protected virtual void CheckPoints(IPoint[] points)
    {
        CheckPointRange(points, 0, points.Length);
    }

    protected virtual void CheckPointRange(IPoint[] points, int offset, int length)
    {
        if (points == null)
        {
            throw new System.ArgumentNullException(StringPool.Lookup(-188357598));
        }
        // Writing the test as Length - length means no int sum can overflow. Example: Length 5,
        // offset 3, length 3 gives 3 > 2, which throws. Null entries pass, but every other entry
        // must belong to this instance.
        if (offset < 0 || length < 0 || (offset > (points.Length - length)))
        {
            throw new System.ArgumentException(StringPool.Lookup(-188357577),
            StringPool.Lookup(-188357611));
        }
        for (int i = 0; i < length; ++i)
        {
            IPoint point = points[offset + i];
            if (point != null && this != point.brqt())
            {
                throw new System.ArgumentException(StringPool.Lookup(-188357602),
                    StringPool.Lookup(-188357438));
            }
        }
    }

    public virtual bool EqualsCurve(FieldContext other)
    {
        if (this == other)
        {
            return true;
        }
        if (null == other)
        {
            return false;
        }
        return GetField().Equals(other.GetField()) && GetCoefficientA().Value().Equals(other.GetCoefficientA().Value()) && GetCoefficientB().Value().Equals(other.GetCoefficientB().Value());
    }

    public override bool Equals(object obj)
    {
        return EqualsCurve(obj as FieldContext);
    }

    public override int GetHashCode()
    {
        // It uses the same three parts as EqualsCurve, so equal curves hash alike. Rotating A by 8
        // bits and B by 16 bits keeps equal A and B hashes from cancelling in the XOR.
        return GetField().GetHashCode() ^ BitOps.RotateLeft(GetCoefficientA().Value().GetHashCode(), 8) ^ BitOps.RotateLeft(GetCoefficientB().Value().GetHashCode(), 16);
    }

    /// <summary>
    /// A snapshot built fresh by each GetParameters call from the references current at that
    /// moment.
    /// </summary>
    public sealed class CurveParameters
    {
        FieldContext curve;
        int cofactor;
        Brush2 precomputed;
        IProviderFactory table;

        internal CurveParameters(FieldContext curve, int cofactor, Brush2 precomputed, IProviderFactory table)
        {
            this.curve = curve;
            this.cofactor = cofactor;
            this.precomputed = precomputed;
            this.table = table;
        }
    }

    public virtual Brush2 GetPrecomputed()
    {
        return this.Precomputed;
    }

    public virtual IProviderFactory GetTable()
    {
        // Locking the instance means that concurrent first callers build only one table.
        lock (this)
        {
            if (this.Table == null)
            {
                this.Table = CreateTable();
            }
            return this.Table;
        }
    }

    public virtual IPoint DecodePoint(byte[] encoded)
    {
        // expectedLength is the coordinate width, so a 256-bit field needs 33 bytes in compressed
        // form and 65 bytes in uncompressed form. A null or empty array fails at encoded[0].
        int expectedLength = (FieldBitLength() + 7) / 8;

        IPoint p = null;

        var type = encoded[0];
        switch (type)
        {
        case 0x00:
        {
            if (encoded.Length != 1)
            {
                    throw new System.ArgumentException(StringPool.Lookup(-188357417),
                StringPool.Lookup(-188357446));
            }
            p = Infinity();
            break;
        }
        case 0x02:
        case 0x03:
        {
            if (encoded.Length != (expectedLength + 1))
            {
                throw new System.ArgumentException(StringPool.Lookup(-188357489), StringPool.Lookup(-188356740));
            }
            // The low bit of the type byte is the y choice passed to DecompressPoint: 0x02 gives 0
            // and 0x03 gives 1. The decompressed point must then pass brqr(true, true).
            var yTilde = type & 1;
            var X1 = new BigNumber2(1, encoded, 1, expectedLength);

            p = DecompressPoint(yTilde, X1);
            if (!p.brqr(true, true))
            {
                throw new System.ArgumentException(StringPool.Lookup(-188357261));
            }
            break;
        }
        case 0x04:
            {
                if (encoded.Length != (2 * expectedLength + 1))
                {
                    throw new System.ArgumentException(StringPool.Lookup(-188356799), StringPool.Lookup(-188356816));
                }

                // X is read from the expectedLength bytes after the type byte and Y from the next
                // expectedLength bytes; CreateValidPoint throws when brrg() fails.
                var X = new BigNumber2(1, encoded, 1,  expectedLength);
                var Y = new BigNumber2(1, encoded, 1 + expectedLength, expectedLength);
                p = CreateValidPoint(X, Y);
                break;
            }
        case 0x06:
        case 0x07:
        {
            if (encoded.Length != (2 * expectedLength + 1))
            {
                throw new System.ArgumentException(StringPool.Lookup(-188356859), StringPool.Lookup(-188356626));
            }

            var X = new BigNumber2(1, encoded, 1, expectedLength);
            var Y = new BigNumber2(1, encoded, 1 + expectedLength, expectedLength);
            // On top of the 0x04 checks, anvz(0) of Y must equal the type's low bit: 0x06 needs
            // false and 0x07 needs true.
            if (Y.anvz(0) != ((type & 1) != 0))
            {
                throw new System.ArgumentException(StringPool.Lookup(-188356621), StringPool.Lookup(-188356692));
            }

            p = CreateValidPoint(X, Y);
            break;
        }
        default:
        {
            throw new System.FormatException(StringPool.Lookup(-188356687) + type.ToString());
        }
        }

        // Only 0x00 may yield infinity; any other form that decodes to infinity throws.
        if ((type != 0x00) && p.brre())
        {
            throw new System.ArgumentException(StringPool.Lookup(-188356713), StringPool.Lookup(-188357001));
        }

        return p;
    }

    /// <summary>
    /// Holds the flat buffer that EncodePoints fills, together with the curve and the number of X/Y
    /// pairs in it.
    /// </summary>
    private sealed class CurvePointEncoding : DataSourceBase
    {
        readonly FieldContext curve;
        readonly byte[] data;
        readonly int count;

        internal CurvePointEncoding(FieldContext curve, byte[] data, int count)
        {
            this.curve = curve;
            this.data = data;
            this.count = count;
        }
    }
}
