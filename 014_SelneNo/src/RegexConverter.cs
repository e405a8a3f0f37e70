/*
 * Converts Regex to and from JSON. Writing emits a native regex token through a JsonTreeWriter,
 * and for any other writer an object holding the pattern and the options. Reading accepts an
 * object, a slash-delimited string or null.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

internal sealed partial class RegexConverter : JsonConverterBase
{
    public RegexConverter() {}

    public override void WriteJson(JsonWriter a, object b, FormatterSettingsBase c)
    {
        if (b == null)
        {
            a.WriteNull();

            return;
        }

        Regex g = (Regex)b;
        JsonTreeWriter l = a as JsonTreeWriter;

        if (l != null)
        {
            WriteRegexLiteral(l, g);
        }
        else
        {
            // g is typed as Regex, so this calls the private Regex overload rather than this
            // method again.
            WriteJson(a, g, c);
        }
    }

    private bool HasOption(RegexOptions a, RegexOptions b)
    {
        return (a & b) == b;
    }

    /// <summary>
    /// Builds the flag string from the options in a fixed order and always includes one constant
    /// segment; c starts as null, which string concatenation treats as empty.
    /// </summary>
    private void WriteRegexLiteral(JsonTreeWriter a, Regex b)
    {
        string c = null;

        if (HasOption(b.Options, RegexOptions.IgnoreCase))
        {
            c += StringTable.GetString(1523047158);
        }

        if (HasOption(b.Options, RegexOptions.Multiline))
        {
            c += StringTable.GetString(1523047150);
        }

        if (HasOption(b.Options, RegexOptions.Singleline))
        {
            c += StringTable.GetString(1522925827);
        }

        c += StringTable.GetString(1523047078);

        if (HasOption(b.Options, RegexOptions.ExplicitCapture))
        {
            c += StringTable.GetString(1523047070);
        }

        a.WriteRegex(b.ToString(), c);
    }

    /// <summary>
    /// Property names go through the resolver when it is a MemberSerializerBase, and the options
    /// are written by the settings' own serializer.
    /// </summary>
    private void WriteJson(JsonWriter a, Regex b, FormatterSettingsBase c)
    {
        MemberSerializerBase g = c.GetContractResolver() as MemberSerializerBase;

        // Opened and closed with object tokens.
        a.WriteStartObject();
        a.WritePropertyName(g != null ? g.ResolvePropertyName(StringTable.GetString(1522688155)) : StringTable.GetString(1522688155));
        a.WriteValue(b.ToString());

        a.WritePropertyName(g != null ? g.ResolvePropertyName(StringTable.GetString(1523548642)) : StringTable.GetString(1523548642));
        c.Serialize(a, b.Options);

        a.WriteEndObject();
    }

    public override object ReadJson(JsonReader a, Type b, object c, FormatterSettingsBase g)
    {
        switch (a.GetTokenType())
        {
            case JsonToken.StartObject:
                return ReadRegexObject(a, g);

            case JsonToken.String:
                return ReadRegexString(a);

            case JsonToken.Null:
                return null;

            default:
                throw JsonSerializationException.Create(a, StringTable.GetString(1523548624));
        }
    }

    private object ReadRegexString(JsonReader a)
    {
        string b = (string)a.GetValue();
        // Expects /pattern/flags, with the last slash splitting the pattern from the flags, so
        // "/a/b/i" gives the pattern "a/b" and the flags "i". A lone "/" (last slash at 0), an
        // empty string, or text not starting with a slash throws.
        if (b.Length > 0 && b[0] == '/')
        {
            int c = b.LastIndexOf('/');
            if (c > 0)
            {
                string l = b.Substring(1, c - 1);
                RegexOptions g = ObjectHelpers.ParseRegexOptions(b.Substring(c + 1));
                return new Regex(l, g);
            }
        }

        throw JsonSerializationException.Create(a, StringTable.GetString(1523548581));
    }

    public override bool CanConvert(Type a)
    {
        // Checks the type name against a stored string first, then compares the type with
        // typeof(Regex) in a separate, non-inlined method.
        return a.Name == StringTable.GetString(1523548200) && IsRegexType(a);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private bool IsRegexType(Type a)
    {
        return a == typeof(Regex);
    }
}
