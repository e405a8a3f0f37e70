/*
 * Keeps a short byte tag that names one of the EffectKind values in the static table, and writes
 * it as a resource body. One constructor encodes the kind's name with a named encoding, and the
 * other takes raw bytes, which must be four long. DetectEncoding reverses the first constructor:
 * it decodes the bytes with the same encoding and looks the text up among the table's values.
 * GetThirdCode reports the byte count, and WriteBody writes the default header and then the bytes.
 */
using Newtonsoft.Json;
using System;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class EncodingPreamble : ResourceBase
{
    /// <summary>
    /// Maps each named kind to its text; Unknown has no entry, so it cannot be encoded and is what
    /// DetectEncoding returns when nothing matches.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<EffectKind, string> names =
        new System.Collections.Generic.Dictionary<EffectKind, string>()
        {
            {
                EffectKind.Primary,
                StringDecoder.DecodeString(312886347)},
            {
                EffectKind.Secondary,
                StringDecoder.DecodeString(312886366)},
            {
                EffectKind.Tertiary,
                StringDecoder.DecodeString(312886357)},
            {
                EffectKind.Quaternary,
                StringDecoder.DecodeString(312886376)}};
    [JsonProperty]
    private byte[] data;

    public EncodingPreamble(EffectKind val)
    {
        // Unknown is rejected first because names has no key for it; any other kind missing from
        // names would make the dictionary indexer throw KeyNotFoundException.
        if (val == EffectKind.Unknown)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312886499));
        }
        data = EncodingHelper
            .GetEncodingByName(StringDecoder.DecodeString(312534038))
            .GetBytes(names[val]);
    }

    public EncodingPreamble(byte[] data)
    {
        // Only the length is checked; the bytes are not matched against names, so DetectEncoding
        // may later return Unknown for them.
        if (data.Length != 4)
        {
            throw new System.Exception(StringDecoder.DecodeString(312886445));
        }
        this.data = data;
    }

    public override int GetFirstCode()
    {
        return 943868237;
    }

    public override int GetSecondCode()
    {
        return 1819177842;
    }

    public byte[] GetData()
    {
        return
            data;
    }

    public EffectKind DetectEncoding()
    {
        string
            text = EncodingHelper
                .GetEncodingByName(StringDecoder.DecodeString(312534038))
                    .GetString(
                        data,
                        0,
                        data
                            .Length
                    );
        foreach (System.Collections.Generic.KeyValuePair<EffectKind, string>
            entry in names
        )
        {
            // Ordinal string equality, so the decoded text must match a table entry exactly,
            // including case.
            if (!(entry.Value == text))
            {
                continue;
            }
            return entry.Key;
        }
        return
            EffectKind.Unknown;
    }

    public override int GetThirdCode()
    {
        int
            size = 0;
        // A null data array counts as size 0.
        if (data != null)
        {
            size += data
                .Length;
        }
        return
            size;
    }

    public override int GetFourthCode()
    {
        return 6;
    }

    public override void
        WriteBody(
            SelneNo.StreamContainer container,
            int version)
    {
        WriteDefaultHeader(container);
        container.Write(
            data
        );
    }
}
