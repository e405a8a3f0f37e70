/// <summary>
/// Reads characters of a double-byte encoding and scores input against a table of common codes.
/// ProbeSequence treats bytes 0–127 and 255 as single characters. Any other lead byte takes a trail
/// byte and combines into lead&lt;&lt;8|trail. A trail below 64, or equal to 127 or 255, sets
/// HasError but still returns true. A negative read returns false. For example, lead 0xA4 with
/// trail 0x40 gives CharCode 0xA440 with no error. CreateMatcher returns a ProbeResult for a
/// nonzero CountMatches score, else null.
/// </summary>
internal sealed class DoubleByteProbe : ProbeBase
{
    private static int[] CommonChars = new int[]
    {
        41280, 41281, 41282, 41283, 41287, 41289, 41333, 41334, 42048, 42054,
        42055, 42056, 42065, 42068, 42071, 42084, 42090, 42092, 42103, 42147,
        42148, 42151, 42177, 42190, 42193, 42207, 42216, 42237, 42304, 42312,
        42328, 42345, 42445, 42471, 42583, 42593, 42594, 42600, 42608, 42664,
        42675, 42681, 42707, 42715, 42726, 42738, 42816, 42833, 42841, 42970,
        43171, 43173, 43181, 43217, 43219, 43236, 43260, 43456, 43474, 43507,
        43627, 43706, 43710, 43724, 43772, 44103, 44111, 44208, 44242, 44377,
        44745, 45024, 45290, 45423, 45747, 45764, 45935, 46156, 46158, 46412,
        46501, 46525, 46544, 46552, 46705, 47085, 47207, 47428, 47832, 47940,
        48033, 48593, 49860, 50105, 50240, 50271
    };

    internal override bool ProbeSequence(ProbeBase.ProbeState state, IProbeInput input)
    {
        state.Start = state.Position;
        state.HasError = false;

        int firstByte = state.ReadNext(input);
        state.CharCode = firstByte;
        if (firstByte < 0)
            return false;

        // Single-byte characters.
        if (firstByte <= 127 || firstByte == 255)
            return true;

        int secondByte = state.ReadNext(input);
        if (secondByte < 0)
            return false;

        state.CharCode = state.CharCode << 8 | secondByte;
        if (secondByte < 64 || secondByte == 127 || secondByte == 255)
            state.HasError = true;

        return true;
    }

    public override ProbeResult CreateMatcher(IProbeInput input)
    {
        int confidence = CountMatches(input, CommonChars);
        if (confidence != 0)
            return new ProbeResult(this, confidence);

        return null;
    }

    public override string GetDisplayName()
    {
        return StringTable.GetString(1247039355);
    }

    public override string GetDescriptionText()
    {
        return StringTable.GetString(1247039344);
    }
}
