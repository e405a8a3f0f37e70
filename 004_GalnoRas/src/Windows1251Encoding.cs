/// <summary>
/// A charset detector candidate for windows-1251, with ru as its description. Resolve passes the
/// detector to RangeCoder.Encode along with this class's order and model tables. It returns a
/// DetectionResult that carries the value only when the value is non-zero, and null otherwise.
/// </summary>
internal sealed class Windows1251Encoding : RangeCoder
{
    private static int[] orderTable;

    private static byte[] modelTable;

    public override string GetName()
    {
        const string name = "windows-1251";
        return name;
    }

    public override string GetDescription()
    {
        const string language = "ru";
        return language;
    }

    public override DetectionResult Resolve(CharsetDetector2 detector)
    {
        int num = RangeCoder.Encode(detector, orderTable, modelTable);
        if (num != 0)
        {
            return new DetectionResult(this, num);
        }
        return null;
    }
}
