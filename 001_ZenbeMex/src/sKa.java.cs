/// <summary>
/// Abstract MGa base that passes its name, false and fixed type lists to MGa.
/// </summary>
internal abstract class sKa : MGa
{
    protected sKa(string name) : base(name, false, MIa.g, mMa.m(new JLa[] {mMa.n(MIa.l), mMa.byr, mMa.byq}))
    {
    }

    internal static double a(RGa argument)
    {
        double value = lMa.i(argument);
        // a returns zero whenever Fs.C holds for the value against double.MinValue.
        if (Fs.C(value, double.MinValue))
        {
            value = 0D;
        }

        return value;
    }
}
