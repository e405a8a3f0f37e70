/// <summary>
/// Weight is 0 at or past the limit, otherwise 1 plus a third per step before it; limit 4 gives
/// about 2.0, 1.67, 1.33 and 1.0 for distances 0 to 3.
/// </summary>
internal sealed class DecayWeightModel : wfw
{
    public DecayWeightModel()
    {
    }

    public override double ComputeWeight(string name, int distance, int limit)
    {
        if (distance >= limit)
        {
            return 0.0;
        }
        return 1.0 + (limit - 1 - distance) * 0.3333333f;
    }

    public override double MaxWeight()
    {
        return (double) 1.0f;
    }

    public override double MinWeight()
    {
        return (double) 0.0f;
    }

    public override string ModelName()
    {
        return StringTable2.Lookup(-2077842990);
    }
}
