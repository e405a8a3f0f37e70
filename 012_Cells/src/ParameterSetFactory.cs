/*
 * Defines a fixed parameter set with type code 193 for a base field context. It supplies the
 * constants its base class needs and the factories for elements and points. The constructor builds
 * the constants from pooled strings. CreateEncoder flattens a run of points into one ulong array
 * and wraps it in the nested encoder.
 */
using System;

internal sealed class ParameterSetFactory : BlockCipherBase
{
    protected readonly cal Factory;

    /// <summary>
    /// The base arguments match GetRawCode, GetSlotCount, GetOffset and GetPadding, so a change on
    /// one side must be made on the other. The point built here from two null elements is the one
    /// Engine returns.
    /// </summary>
    public ParameterSetFactory()
        : base(193, 15, 0, 0)
    {
        this.Factory = new cal(this, (FieldElement2)null, (FieldElement2)null);
        // bhhv and bhhw pass through CreateKey and so become dqv elements, while bhhx stays a
        // BigNumber2. bhhz is set to 6, the only id IsSupported accepts.
        this.bhhv = this.CreateKey(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188321404))));
        this.bhhw = this.CreateKey(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188321665))));
        this.bhhx = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188321561)));
        this.bhhy = BigNumber2.anvb;
        this.bhhz = 6;
    }
    private static readonly FieldElement2[] UnitElements = new FieldElement2[] { new dqv(BigNumber2.anva) };

    /// <summary>
    /// Hands the base class a newly built instance rather than this one.
    /// </summary>
    protected override FieldContext CreateInstance ()
    {
        return new ParameterSetFactory();
    }
    public override bool IsSupported(int id)
    {
        int alphaVariable = id;
        if (alphaVariable == 6)
        {
            return true;
        }
        return false;
    }

    public override IPoint Engine()
    {
        return this.Factory;
    }

    public override int TypeCode()
    {
        return 193;
    }

    public override FieldElement2 CreateKey(BigNumber2 a)
    {
        return new dqv(a);
    }

    protected internal override IPoint CreateCipher(FieldElement2 x, FieldElement2 y, bool a)
    {
        return new cal(this, x, y, a);
    }

    protected internal override IPoint CreateCipherWithKeys(FieldElement2 x, FieldElement2 y, FieldElement2[] extra, bool a)
    {
        return new cal(this, x, y, extra, a);
    }

    public override bool IsReadOnly()
    {
        return false;
    }

    public int GetRawCode()
    {
        return 193;
    }

    public bool IsEnabled()
    {
        return true;
    }

    public int GetSlotCount()
    {
        return 15;
    }

    public int GetOffset()
    {
        return 0;
    }

    public int GetPadding()
    {
        return 0;
    }

    /// <summary>
    /// Writes each point's two coordinates as four ulongs apiece, eight per point, so 3 points
    /// taken from offset fill 24 values in order. The casts to dqv throw for elements of any other
    /// type.
    /// </summary>
    public override Buffers CreateEncoder(IPoint[] points, int offset, int count)
    {
        ulong[] values = new ulong[count * 4 * 2];
        int pos = 0;
        for (int k = 0; k < count; k++)
        {
            IPoint point = points[offset + k];
            ArrayHelper2.alpr(((dqv)point.brqz()).apeg, 0, values, pos);
            pos += 4;
            ArrayHelper2.alpr(((dqv)point.brra()).apeg, 0, values, pos);
            pos += 4;
        }
        return new ParameterSetFactory.ParameterSetEncoder(this, values, count);
    }

    /// <summary>
    /// Keeps the owning factory, the packed values and the point count together.
    /// </summary>
    private sealed class ParameterSetEncoder : DataSourceBase
    {
        private readonly ParameterSetFactory owner;

        private readonly ulong[] values;

        private readonly int count;

        internal ParameterSetEncoder(ParameterSetFactory owner, ulong[] values, int count)
        {
            this.owner = owner;
            this.values = values;
            this.count = count;
        }
    }
}
