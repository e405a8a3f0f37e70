/// <summary>
/// Reads a line's two points. A leading bit, when set, skips Z. Each second-point coordinate is
/// read through ReadThickness relative to the matching first-point coordinate.
/// </summary>
internal class ReadPolyPoints : LineEntityConverter
{
    protected override void __nd5a5e03b52c0091d9dfed8bc()
    {
        var num2 = GetStream();
        long num = GetPosition();
        SetPosition(num + 1);
        bool flag = num2[num];
        GetLine().FirstPoint.X = ReadDouble();
        GetLine().SecondPoint.X = ReadThickness(GetLine().FirstPoint.X);
        GetLine().FirstPoint.Y = ReadDouble();
        GetLine().SecondPoint.Y = ReadThickness(GetLine().FirstPoint.Y);
        if (!flag)
        {
            GetLine().FirstPoint.Z = ReadDouble();
            // A Z whose magnitude exceeds 100000 times |X| is reset to 0 before it seeds the
            // second Z.
            if (System.Math.Abs(GetLine().FirstPoint.Z) > System.Math.Abs(GetLine().FirstPoint.X * 100000.0))
            {
                GetLine().FirstPoint.Z = 0.0;
            }
            GetLine().SecondPoint.Z = ReadThickness(GetLine().FirstPoint.Z);
        }
    }
}
