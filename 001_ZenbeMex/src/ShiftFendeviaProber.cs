/// <summary>
/// Scores bytes for one multibyte character set. ProbeSequence reads one code per call through
/// state.ernv: a negative read sets ernu and returns false, and a first byte up to 128 is a
/// single-byte code. A first byte of 129 to 254 followed by 64 to 126 or 128 to 254 forms a
/// two-byte code. A second byte of 48 to 57, then 129 to 254, then 48 to 57 forms a four-byte code,
/// and all four bytes are packed into ernq. Other sequences starting at 129 to 254 set ernt. Probe
/// scores the reader with ernp against 100 frequent codes and returns null on 0.
/// </summary>
internal sealed class ShiftFendeviaProber : wam
{
    public ShiftFendeviaProber()
    {
    }

    private static readonly int[] _frequentCodes = new int[]
    {
        41377, 41378, 41379, 41380, 41392, 41393, 41457, 41459, 41889, 41900,
        41914, 45480, 45496, 45502, 45755, 46025, 46070, 46323, 46525, 46532,
        46563, 46767, 46804, 46816, 47010, 47016, 47037, 47062, 47069, 47284,
        47327, 47350, 47531, 47561, 47576, 47610, 47613, 47821, 48039, 48086,
        48097, 48122, 48316, 48347, 48382, 48588, 48845, 48861, 49076, 49094,
        49097, 49332, 49389, 49611, 49883, 50119, 50396, 50410, 50636, 50935,
        51192, 51371, 51403, 51413, 51431, 51663, 51706, 51889, 51893, 51911,
        51920, 51926, 51957, 51965, 52460, 52728, 52906, 52932, 52946, 52965,
        53173, 53186, 53206, 53442, 53445, 53456, 53460, 53671, 53930, 53938,
        53941, 53947, 53972, 54211, 54224, 54269, 54466, 54490, 54754, 54992
    };

    internal override bool ProbeSequence(wam.wan state, ByteSource4 reader)
    {
        state.ernr = state.erns;
        state.ernt = false;
        int first = state.ernq = state.ernv(reader);
        if (first < 0)
        {
            state.ernu = true;
            return !state.ernu;
        }

        if (first <= 128)
        {
            return !state.ernu;
        }

        int second = state.ernv(reader);
        state.ernq = (state.ernq << 8) | second;
        if (first >= 129 && first <= 254)
        {
            if ((second >= 64 && second <= 126) || (second >= 128 && second <= 254))
            {
                return !state.ernu;
            }

            if (second >= 48 && second <= 57)
            {
                int third = state.ernv(reader);
                if (third >= 129 && third <= 254)
                {
                    int fourth = state.ernv(reader);
                    if (fourth >= 48 && fourth <= 57)
                    {
                        state.ernq = (state.ernq << 16) | (third << 8) | fourth;
                        return !state.ernu;
                    }
                }
            }

            state.ernt = true;
            return !state.ernu;
        }

        return !state.ernu;
    }

    public override string CharsetName()
    {
        return StringTable2.Lookup(-2076873253);
    }

    public override DetectionResult Probe(ByteSource4 reader)
    {
        int num = ernp(reader, _frequentCodes);
        if (num != 0)
        {
            return new DetectionResult(this, num);
        }

        return null;
    }

    public override string LanguageName()
    {
        return StringTable2.Lookup(-2076873328);
    }
}
