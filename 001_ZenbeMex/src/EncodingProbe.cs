/*
 * Scores a buffer as a run of four-byte code points decoded by the subclass. It counts values
 * inside the accepted range and returns a ProbeResult whose confidence depends on the
 * valid-to-invalid ratio and on whether offset 0 decodes to 0xFEFF. When no rule matches, it
 * returns null.
 */
using System;

internal abstract class EncodingProbe : EncodingProbeBase
{
    public abstract Int32 DecodeCodepoint(Byte[] data, Int32 offset);

    public override ProbeResult Probe(IProbeInput input)
    {
        Byte[] bytes = input.fcbr();

        // Rounds the length down to whole four-byte units, so 10 bytes give a limit of 8 and two
        // code points; under 4 bytes returns null before any decode.
        int limit = (input.fcbs() / 4) * 4;
        int valid = 0;
        int invalid = 0;
        bool hasBom = false;
        int confidence = 0;
        if (limit == 0) return null;

        if (DecodeCodepoint(bytes, 0) == 0xFEFF)
        {
            hasBom = true;
        }
        for (int i = 0; i < limit; i += 4)
        {
            int codepoint = DecodeCodepoint(bytes, i);
            if (codepoint < 0 || codepoint >= 0x10FFFF || (codepoint >= 0xD800 && codepoint <= 0xDFFF))
            {
                invalid++;
            }
            else
            {
                valid++;
            }
        }
        // With no 0xFEFF mark, 20 valid and 1 invalid fail every earlier test but 20 > 10, giving
        // 25; 10 valid and 1 invalid match nothing and return null.
        if (hasBom && invalid == 0)
        {
            confidence = 100;
        }
        else if (hasBom && valid > invalid * 10)
        {
            confidence = 80;
        }
        else if (valid > 3 && invalid == 0)
        {
            confidence = 100;
        }
        else if (valid > 0 && invalid == 0)
        {
            confidence = 80;
        }
        else if (valid > invalid * 10)
        {
            confidence = 25;
        }
        if (confidence != 0)
        {
            return new ProbeResult(this, confidence);
        }
        return null;
    }
}
