/// <summary>
/// Detects KOI8-R text tagged with the language code "ru". It scores the input with
/// RangeCoder.Encode against two static tables and returns a result carrying that score only when
/// it is nonzero, otherwise null.
/// </summary>
internal sealed class Koi8rEncoding : RangeCoder
{
    private static int[] _latchTable;
    private static byte[] _values;

    public override string GetName()
    {
        return "KOI8-R";
    }

    public override string GetDescription()
    {
        return "ru";
    }

    public override DetectionResult Resolve(CharsetDetector2 array)
    {
        var latch = RangeCoder.Encode(array, _latchTable, _values);
        if (latch != 0)
        {
            return new DetectionResult(this, latch);
        }
        return null;
    }
}
