using System;

internal sealed class PacketHeader13 : RecordBase3
{
    internal PacketHeader13(ConditionalRule rule, bool extended)
    {
        // The record type is 1050 for the extended form and 471 otherwise.
        cagp = extended ? 1050 : 471;

        ExtendedData extData = null;
        byte[] data = null;
        if (rule.IsNonNumeric())
        {
            data = rule.GetTokens();
        }
        // The fixed part is 24 bytes, starting at p: result type (4), number (8), recalc flags at
        // +12 and +16, and token length at +20.
        int s = 24;
        int p = 0;
        if (extended)
        {
            extData = new ExtendedData(rule);
            s += extData.GetSerializedSize();
            // The extended header comes first, and p points just past it. Tokens are not appended,
            // only their length.
            cago = new byte[s];
            p = extData.Serialize(cago, 0);
        }
        else
        {
            if (data != null)
            {
                // Tokens follow at offset 24. For example, 10 token bytes give a 34-byte record.
                s += data.Length;
            }
            cago = new byte[s];
        }

        Array.Copy(BitConverter.GetBytes(BitCodec.camj(rule.GetResultType())), 0, cago, p, 4);
        Array.Copy(BitConverter.GetBytes((double)rule.GetNumber()), 0, cago, p + 4, 8);
        if (rule.IsRecalcPending())
        {
            cago[p + 12] = 1;
            cago[p + 16] = 1;
        }
        if (data != null)
        {
            Array.Copy(BitConverter.GetBytes(data.Length), 0, cago, p + 20, 4);
            if (!extended)
            {
                Array.Copy(data, 0, cago, 24, data.Length);
            }
        }
    }
}
