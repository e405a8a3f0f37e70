/*
 * Turns a vCard property into a typed record. CreateRecord asks VCardRecordFactory for the
 * candidate content types of the type string and tries them in order. Each value is decoded
 * through the reader context and passed to the matching factory in the dictionary, and the first
 * non-null record is returned. If no factory produces a record, or any exception is thrown along
 * the way, a custom record is built instead. The date-time and binary factories themselves fall
 * back to text records when their input does not fit.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Formats.BusinessCard;

internal static class VCardRecordFactory2
{
    /// <summary>
    /// The Agent entry always returns null, so CreateRecord skips it and moves on to the next
    /// candidate content type.
    /// </summary>
    private static readonly Dictionary<VCardContentType, RecordFactory> recordFactories =
        new Dictionary<VCardContentType, RecordFactory>
        {
            { VCardContentType.Text, CreateTextRecord },
            { VCardContentType.DateTime, CreateDateTimeRecord },
            { VCardContentType.Binary, CreateBinaryRecord },
            { VCardContentType.Agent, (value, state) => null },
            { VCardContentType.Custom, CreateCustomRecord },
        };
    /// <summary>
    /// TryParseExact accepts a value matching any of these formats: basic and extended date-time
    /// forms with an offset or Z, plus two date-only forms.
    /// </summary>
    private static readonly string[] dateFormats = new[] { "yyyyMMddTHHmmsszzz", "yyyyMMddTHHmmssz", "yyyyMMddTHHmmssZ", "yyyy-MM-ddTHH:mm:sszzz", "yyyy-MM-ddTHH:mm:ssz", "yyyy-MM-ddTHH:mm:ssZ", "yyyy-MM-dd", "yyyyMMdd" };

    public static VCardAgentRecord CreateAgentRecord(string name, VCardCard card)
    {
        return new VCardAgentRecord(name, card);
    }

    public static VCardRecord CreateRecord(string type, string name, VCardReader3 context)
    {
        try
        {
            foreach (var typeCurrent in VCardRecordFactory.GetContentTypes(type))
            {
                if (recordFactories.TryGetValue(typeCurrent, out var method))
                {
                    var record = method(context.DecodeValue(type, typeCurrent, name), context.State);
                    if (record != null)
                        return record;
                }
            }
        }
        catch
        {
            // Any exception from decoding or from a factory, such as invalid Base64 in
            // FromBase64String, is swallowed here after the warning.
            GalnoRas.Metadata.Logging.Logging.LogWarning("Don't create VCardRecord");
        }

        // In this fallback the property name argument, not a decoded value, becomes the custom
        // record's content.
        return CreateCustomRecord(name, context.State);
    }

    private static VCardRecord CreateCustomRecord(string name, VCardReader3.ParseState context)
    {
        return new VCardCustomRecord(context.GetPropertyName(), name);
    }

    private static VCardRecord CreateTextRecord(string value, VCardReader3.ParseState context)
    {
        return new VCardTextRecord(context.GetPropertyName(), value);
    }

    private static VCardRecord CreateDateTimeRecord(string value, VCardReader3.ParseState context)
    {
        // AdjustToUniversal converts any parsed offset to UTC, so a time written with +02:00 is
        // stored two hours earlier.
        if (DateTime.TryParseExact(value, dateFormats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out DateTime time))
            return new VCardDateTimeRecord(context.GetPropertyName(), time);

        return CreateTextRecord(value, context);
    }

    private static VCardRecord CreateBinaryRecord(string value, VCardReader3.ParseState context)
    {
        // Binary content that is not marked as base64 is kept as text rather than decoded.
        if (!context.IsBase64()) return CreateTextRecord(value, context);

        var data = Convert.FromBase64String(value);
        return new VCardBinaryRecord(context.GetPropertyName(), data);
    }

    private delegate VCardRecord RecordFactory(string value, VCardReader3.ParseState state);
}
