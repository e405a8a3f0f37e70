/// <summary>
/// Holds nine independent double values, each starting at zero and read or written only through its
/// paired get and set methods. The class does no computation and checks no ranges, so any value,
/// including a negative number or NaN, is kept exactly as given. The values carry no meaning inside
/// this class and are interpreted by whatever code fills them. ToString builds multi-line text in
/// which each line is a label fetched through StringResolver followed by a measure. The measures
/// are formatted with the current culture's default double formatting and appended in measure
/// order.
/// </summary>
internal sealed class Measurements
{
    private double measure1;
    private double measure2;
    private double measure3;
    private double measure4;
    private double measure5;
    private double measure6;
    private double measure7;
    private double measure8;
    private double measure9;

    public Measurements()
    {
    }

    public double GetMeasure1() { return measure1; }
    public void SetMeasure1(double value) { measure1 = value; }
    public double GetMeasure2() { return measure2; }
    public void SetMeasure2(double value) { measure2 = value; }
    public double GetMeasure3() { return measure3; }
    public void SetMeasure3(double value) { measure3 = value; }
    public double GetMeasure4() { return measure4; }
    public void SetMeasure4(double value) { measure4 = value; }
    public double GetMeasure5() { return measure5; }
    public void SetMeasure5(double value) { measure5 = value; }
    public double GetMeasure6() { return measure6; }
    public void SetMeasure6(double value) { measure6 = value; }
    public double GetMeasure7() { return measure7; }
    public void SetMeasure7(double value) { measure7 = value; }
    public double GetMeasure8() { return measure8; }
    public void SetMeasure8(double value) { measure8 = value; }
    public double GetMeasure9() { return measure9; }
    public void SetMeasure9(double value) { measure9 = value; }
    public override string ToString()
    {
        System.Text.StringBuilder builder = new();
        builder.AppendLine(StringResolver.Lookup(-1098471698) + GetMeasure1().ToString());
        builder.AppendLine(StringResolver.Lookup(-1098471684) + GetMeasure2().ToString());
        builder.AppendLine(StringResolver.Lookup(-1098471742) + GetMeasure3().ToString());
        builder.AppendLine(StringResolver.Lookup(-1098471728) + GetMeasure4().ToString());
        builder.AppendLine(StringResolver.Lookup(-1098472154) + GetMeasure5().ToString());
        builder.AppendLine(StringResolver.Lookup(-1098472140) + GetMeasure6().ToString());
        builder.AppendLine(StringResolver.Lookup(-1098472134) + GetMeasure7().ToString());
        builder.AppendLine(StringResolver.Lookup(-1098472184) + GetMeasure8().ToString());
        return builder.ToString();
    }
}
