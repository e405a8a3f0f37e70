/// <summary>
/// Base for named nUA functions. GetNumberOrZero converts an argument with SC3.m and replaces any
/// result that YJ.w matches against double.MinValue with zero.
/// </summary>
internal abstract class NumericArgumentFunction : nUA
{
    internal static double GetNumberOrZero(TUw argument)
    {
        double value = SC3.m(argument);
        if (YJ.w(value,double.MinValue))
        {
            value = 0;
        }
        return value;
    }

    protected NumericArgumentFunction(string name) : base(name,false,VU9.O,RC3.M(new eC3[]{RC3.T(VU9.M),RC3.clo,RC3.cln}))
    {
    }
}
