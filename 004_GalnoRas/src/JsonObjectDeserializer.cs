/*
 * Reads one value from a JSON reader, using an XML document serializer when the target type is
 * XmlDocument. Failures go through the converter's error hook: accepted errors yield null, and
 * others are rethrown after the error context is cleared.
 */
using System;
using System.Xml;

internal sealed class JsonObjectDeserializer : JsonConverterBase
{
    /// <summary>
    /// Reads an object of the given type from the JSON reader.
    /// </summary>
    public object ReadJson(JsonWriterBase reader, Type objectType, bool checkAdditionalContent)
    {
        if (reader == null)
            throw new ArgumentNullException(nameof(reader));

        SerializerBase2 serializer = GetSerializer(objectType);
        object result;

        try
        {
            // A reader that is not yet positioned is started first; if that fails there is nothing
            // to read and the result is null.
            if (reader.TokenType == JsonTokenKind.None && !reader.ReadStart(serializer != null))
            {
                result = null;
            }
            else
            {
                var res = Deserialize(serializer, reader, objectType, null);
                if (checkAdditionalContent)
                {
                    // With checkAdditionalContent set, every remaining token must be a comment,
                    // and anything else after the value throws.
                    while (reader.TryAdvance())
                    {
                        if (reader.TokenType != JsonTokenKind.Comment)
                            throw SourceLocationException.FromSource(reader, "Additional text found in JSON string after finishing deserializing object.");
                    }
                }
                result = res;
            }
        }
        catch (Exception ex)
        {
            if (TryAddError(reader as IXmlPosition, reader.Path, ex))
            {
                SkipAfterError(reader, false, 0);
                result = null;
            }
            else
            {
                ClearErrorContext();
                throw;
            }
        }

        return result;
    }

    private SerializerBase2 GetSerializer(Type t)
    {
        if (t == typeof(XmlDocument))
        {
            // The first registered converter is reused and cast to XmlDocumentSerializer, so it
            // must be one or the cast throws.
            if (Serializer.Converters.Count > 0)
            {
                return (XmlDocumentSerializer)Serializer.Converters[0];
            }
            return new XmlDocumentSerializer();
        }
        return null;
    }

    private object Deserialize(SerializerBase2 s, JsonWriterBase r, Type t, object existingValue)
    {
        object res = s.Deserialize(r, t, existingValue, Serializer);
        return res;
    }

    private void SkipAfterError(JsonWriterBase r, bool skipChildren, int depth)
    {
        ClearErrorContext();
        if (skipChildren)
        {
            r.Skip();
            while (r.Depth > depth)
            {
                if (!r.TryAdvance()) break;
            }
        }
    }
}
