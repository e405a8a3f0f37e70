/*
 * Builds one report string from the records in the collection. A decoded opening comes first, then
 * one block per record with each field wrapped in decoded pieces, then a decoded closing. Label,
 * title and description are written only when they are not null. The active flag, end ticks,
 * amount and start ticks are written for every record. XmlConvert.ToString renders those
 * non-string values in a culture-independent form, for example a bool as "true" or "false".
 */
using System.Collections.ObjectModel;
using System.Text;
using System.Xml;

internal sealed class EntryCollection3 : Collection<TimingRecord>
{
    public string BuildReport()
    {
        var sb = new StringBuilder(StringDecoder.DecodeString(312649995));
        sb.Append(StringDecoder.DecodeString(312650044));
        foreach (var record in this)
        {
            sb.Append(StringDecoder.DecodeString(312649915));
            // A null label omits its whole piece, including the surrounding decoded text, rather
            // than writing an empty value.
            if (record.GetLabel() != null)
            {
                sb.Append(StringDecoder.DecodeString(312649792) + record.GetLabel() + StringDecoder.DecodeString(312649830));
            }
            sb.Append(StringDecoder.DecodeString(312649741) + XmlConvert.ToString(record.GetIsActive()) + StringDecoder.DecodeString(312649775));
            if (record.GetTitle() != null)
            {
                sb.Append(StringDecoder.DecodeString(312650702) + record.GetTitle() + StringDecoder.DecodeString(312650691));
            }
            sb.Append(StringDecoder.DecodeString(312650709) + XmlConvert.ToString(record.GetEndTicks()) + StringDecoder.DecodeString(312650751));
            sb.Append(StringDecoder.DecodeString(312650630) + XmlConvert.ToString(record.GetAmount()) + StringDecoder.DecodeString(312650647));
            sb.Append(StringDecoder.DecodeString(312650661) + XmlConvert.ToString(record.GetStartTicks()) + StringDecoder.DecodeString(312650572));
            if (record.GetDescription() != null)
            {
                sb.Append(StringDecoder.DecodeString(312650580) + record.GetDescription() + StringDecoder.DecodeString(312650597));
            }
            // Two decoded pieces close each record's block before the next record starts.
            sb.Append(StringDecoder.DecodeString(312650611));
            sb.Append(StringDecoder.DecodeString(312650520));
        }
        // The closing is appended even when the collection is empty, so an empty collection yields
        // only the opening and closing pieces.
        sb.Append(StringDecoder.DecodeString(312650558));
        return sb.ToString();
    }
}
