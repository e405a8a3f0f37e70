/*
 * The parameterless constructor sets scale to 1 and passes the lists (1, 0), (0, 1) and (0, 0) to
 * azzr, azzt and azzv; the dictionary constructor sets neither.
 */
using System.Collections.Generic;

[Label]
internal sealed partial class BasisVectorSet : ImageOptionsBase2
{
    private int scale;

    public BasisVectorSet(Dictionary<string, object> meta)
        : base(meta)
    {
    }

    public BasisVectorSet()
    {
        SetScale(1);
        azzr(new List<double> { 1.0, 0.0 });
        azzt(new List<double> { 0.0, 1.0 });
        azzv(new List<double> { 0.0, 0.0 });
    }

    public int GetScale()
    {
        return scale;
    }

    private void SetScale(int value)
    {
        scale = value;
    }
}
