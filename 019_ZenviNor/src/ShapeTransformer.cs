internal sealed class ShapeTransformer : DirectionClassifier
{
    public override void SetCount(int count)
    {
    }

    public override bool Accepts(ByteReader reader)
    {
        {
            if (!reader.Read(out int prime))
                return false;
            if (!reader.Read(out int _))
                return false;
            if (!TryAddPrime(prime))
                return false;
        }
        {
            if (GetSieveLimit() < 2)
                return false;
            if (GetSieveLimit() > 30)
                return false;
        }
        return true;
    }

    public override void Add(IntView a, int ind1, IntView b, int ind2, IntView ret, int ind3)
    {
        {
            var s = new IntOffset(a[ind1], a[ind1 + 1]);
            {
                var e = new IntOffset(b[ind2], b[ind2 + 1]);
                var z = Add(s, e);
                ret[ind3] = z.ffem;
                ret[ind3 + 1] = z.ffen;
            }
        }
    }

    /// <summary>
    /// Shifts the vector by the centre, optionally maps it, rotates it into a canonical quadrant,
    /// adds b there, then undoes the rotation and the shift in reverse order.
    /// </summary>
    private IntOffset Add(IntOffset a, IntOffset b)
    {
        var center = new IntOffset(GetSieveCount(), GetSieveCount());
        a.ffem -= center.ffem;
        a.ffen -= center.ffen;
        var e = HasPrimePair(a.ffem, a.ffen);
        if (!e)
            sieveBuffer.auvv(ref a);
        var x = IsZeroVector(a);
        var z = ClassifyVector(a);
        if (!x)
            RotateVector(ref a, z);
        var of = default(IntOffset);
        of.ffem = GetPrimeCount(a.ffem + b.ffem);
        of.ffen = GetPrimeCount(a.ffen + b.ffen);
        if (!x)
        {
            // This gives the inverse rotation; for example, z = 1 gives r = 3, so four quarter
            // turns restore the original orientation.
            var r = (4 - z) % 4;
            RotateVector(ref of, r);
        }
        if (!e)
            sieveBuffer.auvv(ref of);
        of.ffem += center.ffem;
        of.ffen += center.ffen;
        return of;
    }

    public override bool Accepts(BitWriter9 writer)
    {
        writer.Write(sieveBuffer.auwa());
        writer.Write(sieveBuffer.auwc());
        return true;
    }

    /// <summary>
    /// Two elements are used from each given index, and count is added to the result index, as in
    /// VectorOps.Subtract.
    /// </summary>
    public override void Subtract(IntView a, int ind1, IntView b, int ind2, IntView ret, int ind3, int count)
    {
        var value = new IntOffset(a[ind1] - GetSieveCount(), a[ind1 + 1] - GetSieveCount());
        var prediction = new IntOffset(b[ind2] - GetSieveCount(), b[ind2 + 1] - GetSieveCount());
        // Both vectors must receive the same mapping and rotation, otherwise the difference is not
        // the inverse of Add.
        if (!HasPrimePair(prediction.ffem, prediction.ffen))
        {
            sieveBuffer.auvv(ref value);
            sieveBuffer.auvv(ref prediction);
        }
        if (!IsZeroVector(prediction))
        {
            var quadrant = ClassifyVector(prediction);
            RotateVector(ref value, quadrant);
            RotateVector(ref prediction, quadrant);
        }
        ret[ind3 + count] = GetPrimeAt(value.ffem - prediction.ffem);
        ret[ind3 + count + 1] = GetPrimeAt(value.ffen - prediction.ffen);
    }
}
