/// <summary>
/// Decodes one character per call, recording where it started, its combined byte code and whether
/// it is invalid or the input has ended. Bytes 0 to 141 stand alone; lead 143 pulls two more bytes
/// and every other lead one more, and trail bytes below 161 set IsInvalid for the checked leads.
/// The method returns false only once a read comes back negative.
/// </summary>
internal abstract class DoubleByteDecoder : MultiByteDecoderBase
{
    protected DoubleByteDecoder()
    {
    }

    /// <summary>
    /// Specialized implementation of the code to decode EUC-JP.
    /// </summary>
    internal override bool DecodeNext(MultiByteDecoderBase.DecodeState state, IProbeInput input)
    {
        state.CharStart = state.Position;
        state.IsInvalid = false;
        int lead = state.ReadByte(input);
        state.Code = lead;
        switch (lead)
        {
            // A negative read sets IsEnd, which makes the method return false.
            case int value when value < 0:
                state.IsEnd = true;
                break;
            case int value when value >= 0 && value <= 141:
                break;
            default:
                int second = state.ReadByte(input);
                // Each further byte is shifted into Code: lead 164 with trail 177 gives 164 * 256
                // + 177 = 42161.
                state.Code = state.Code << 8 | second;
                switch (lead)
                {
                    case int first when first >= 161 && first <= 254:
                        if (second < 161)
                        {
                            state.IsInvalid = true;
                            break;
                        }

                        break;
                    case 142:
                        if (second < 161)
                        {
                            state.IsInvalid = true;
                            break;
                        }

                        break;
                    // Lead 143 reads a third byte into Code and tests that byte against 161.
                    case 143:
                        int third = state.ReadByte(input);
                        state.Code = state.Code << 8 | third;
                        if (third < 161)
                        {
                            state.IsInvalid = true;
                            break;
                        }

                        break;
                }

                break;
        }

        return !state.IsEnd;
    }
}
