/*
 * Json.NET converter for Regex values. On writing, null becomes a JSON null and a BsonWriter gets
 * a native BSON regular expression. Any other writer gets an object holding the pattern and the
 * options, whose property names go through the contract resolver when it is a JsonStringResolver.
 * On reading, it accepts a start object, a slash-delimited string or null, and throws on any other
 * token.
 */
using System.Text.RegularExpressions;
using Newtonsoft.Json;

internal sealed partial class RegexConverter : JsonConverterBase
{
    public RegexConverter()
    {
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value == null)
        {
            writer.WriteNull();
            return;
        }
        Regex regex = (Regex)value;
        BsonWriter bsonWriter = writer as BsonWriter;
        if (bsonWriter != null)
        {
            WriteBson(bsonWriter, regex);
            return;
        }
        WriteObject(writer, regex, serializer);
    }

    private bool HasFlag(RegexOptions options, RegexOptions flag)
    {
        return (options & flag) == flag;
    }

    private void WriteBson(BsonWriter writer, Regex regex)
    {
        // Starting from null is fine, because concatenating null with a string yields the string.
        // The option pieces are appended in a fixed order, with one piece added unconditionally
        // before the ExplicitCapture check.
        string options = null;
        if (HasFlag(regex.Options, RegexOptions.IgnoreCase))
        {
            options += StringTable.DecodeString(2109493805);
        }
        if (HasFlag(regex.Options, RegexOptions.Multiline))
        {
            options += StringTable.DecodeString(2109490118);
        }
        if (HasFlag(regex.Options, RegexOptions.Singleline))
        {
            options += StringTable.DecodeString(2109489826);
        }
        options += StringTable.DecodeString(2109490126);
        if (HasFlag(regex.Options, RegexOptions.ExplicitCapture))
        {
            options += StringTable.DecodeString(2109493877);
        }
        writer.WriteRegex(regex.ToString(), options);
    }

    private void WriteObject(JsonWriter writer, Regex regex, JsonSerializer serializer)
    {
        JsonStringResolver resolver = serializer.GetContractResolver() as JsonStringResolver;
        writer.WriteStartObject();
        writer.WritePropertyName(resolver != null ? resolver.GetResolvedPropertyName(StringTable.DecodeString(2109502397)) : StringTable.DecodeString(2109502397));
        writer.WriteValue(regex.ToString());
        writer.WritePropertyName(resolver != null ? resolver.GetResolvedPropertyName(StringTable.DecodeString(2109240987)) : StringTable.DecodeString(2109240987));
        serializer.Serialize(writer, regex.Options);
        writer.WriteEndObject();
    }

    public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
    {
        switch (reader.GetTokenType())
        {
            case JsonToken.StartObject:
                return ReadRegexObject(reader, serializer);
            case JsonToken.String:
                return ReadRegexString(reader);
            case JsonToken.Null:
                return null;
            default:
                throw JsonSerializationException.Create(reader, StringTable.DecodeString(2109240965));
        }
    }

    /// <summary>
    /// The text must start with a slash and contain a later one. The pattern lies between the first
    /// and last slash, and the rest is parsed as options. For "/ab/c/i" the last slash is at index
    /// 5, so the pattern is "ab/c" and the options text is "i". A lone "/", or text without a
    /// leading slash, throws.
    /// </summary>
    private object ReadRegexString(JsonReader reader)
    {
        string text = (string)reader.GetValue();
        if (text.Length > 0 && text[0] == '/')
        {
            int lastSlash = text.LastIndexOf('/');
            if (lastSlash > 0)
            {
                string pattern = text.Substring(1, lastSlash - 1);
                RegexOptions options = ValueHelpers.ParseRegexOptions(text.Substring(lastSlash + 1));
                return new Regex(pattern, options);
            }
        }
        throw JsonSerializationException.Create(reader, StringTable.DecodeString(2109241040));
    }

    public override bool CanConvert(System.Type objectType)
    {
        // Both tests must hold. The name comparison runs first and short-circuits, so IsRegexType
        // runs only when the name matches.
        return objectType.Name == StringTable.DecodeString(2109240925) && IsRegexType(objectType);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private bool IsRegexType(System.Type objectType)
    {
        return objectType == typeof(Regex);
    }
}
