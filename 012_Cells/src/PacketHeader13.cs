/*
 * Builds the body of a record describing a conditional rule, with type code 1050 in extended form
 * and 471 otherwise. The body holds a 24-byte fixed part at offset p: the result type, the rule's
 * number as a double, recalc flags at p+12 and p+16, and the token length at p+20. In extended
 * form, ExtendedData fills the bytes before p.
 */
using System;

internal sealed class PacketHeader13 : RecordBase3
{
    internal PacketHeader13(ConditionalRule rule, bool extended)
    {
        typeCode = extended ? 1050 : 471;

        ExtendedData extData = null;
        byte[] data = null;
        if (rule.IsNonNumeric())
        {
            data = rule.GetTokens();
        }
        int s = 24;
        int p = 0;
        if (extended)
        {
            extData = new ExtendedData(rule);
            s += extData.GetSerializedSize();
            bodyBytes = new byte[s];
            p = extData.Serialize(bodyBytes, 0);
        }
        else
        {
            if (data != null)
            {
                s += data.Length;
            }
            bodyBytes = new byte[s];
        }

        Array.Copy(BitConverter.GetBytes(BitCodec.camj(rule.GetResultType())), 0, bodyBytes, p, 4);
        Array.Copy(BitConverter.GetBytes((double)rule.GetNumber()), 0, bodyBytes, p + 4, 8);
        if (rule.IsRecalcPending())
        {
            bodyBytes[p + 12] = 1;
            bodyBytes[p + 16] = 1;
        }
        if (data != null)
        {
            Array.Copy(BitConverter.GetBytes(data.Length), 0, bodyBytes, p + 20, 4);
            if (!extended)
            {
                // Only the plain form appends the tokens, placed after the fixed part at offset
                // 24, so ten token bytes make a 34-byte body.
                Array.Copy(data, 0, bodyBytes, 24, data.Length);
            }
        }
    }
}
