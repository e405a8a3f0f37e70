using ZenbeMex.Fields;

namespace ZenbeMex;

/// <summary>
/// Provides methods for parsing field codes into field code tokens.
/// </summary>
internal static class RUf
{
    /// <summary>
    /// Parses field code into a stream of tokens.
    /// </summary>
    /// <param name="context">Context that will be considered when parsing field code.</param>
    /// <param name="fieldCode">Field code to parse.</param>
    /// <returns>Stream of tokens.</returns>
    internal static YUf Parse(qUf context, string fieldCode)
    {
        return ParseCore(context, fieldCode, new hUf(false));
    }

    /// <summary>
    /// Parses given field code in the context of the given field.
    /// </summary>
    /// <param name="field">The field on which this field code parsing/evaluation operation is done.</param>
    /// <param name="fieldCode">Field code to parse.</param>
    /// <returns>A sequence of tokens retrieved from parsing the given field code.</returns>
    internal static YUf ParseForField(Field field, string fieldCode)
    {
        // Field parsing builds its context from the field and passes true to hUf, where the plain
        // Parse passes false.
        return ParseCore(new qUf(field), fieldCode, new hUf(true));
    }

    private static YUf ParseCore(qUf context, string fieldCode, DUf options)
    {
        lUf parsed = PUf.m(context, fieldCode, options);
        // A field code that does not parse gives an empty token stream rather than null, so
        // callers never need a null check.
        return parsed == null ? wUf.v() : kUf.d(parsed);
    }

    /// <summary>
    /// Parses a field code starting with a type of field and returns a token of that type.
    /// This method is a wrapper around <see cref="TryParseFieldToken"/> that asserts success.
    /// </summary>
    internal static aUf ParseFieldToken(qUf context, string fieldCode)
    {
        return TryParseFieldToken(context, fieldCode, assertSuccess: true);
    }

    /// <summary>
    /// Parses a field code starting with a type of field and returns a token of that type.
    /// This method is a wrapper around <see cref="ParseFieldTokenResult"/> and allows to return <see langword="null"/> on failure.
    /// </summary>
    internal static aUf TryParseFieldToken(qUf context, string fieldCode, bool assertSuccess)
    {
        FUc result = ParseFieldTokenResult(context, fieldCode, assertSuccess);
        // Null passes straight through, so a failed parse returns null instead of throwing here.
        return result?.c();
    }

    internal static FUc ParseFieldTokenResult(qUf context, string fieldCode, bool assertSuccess)
    {
        // Equals signs, cell marks, tabs and carriage returns all become spaces before parsing, so
        // none of them can split or end a token; the string length stays the same.
        fieldCode = fieldCode.Replace('=', ' ').Replace('\u0007', ' ').Replace('\t', ' ').Replace('\r', ' ');

        XUc collector = new XUc(assertSuccess);
        lUf parsed = PUf.m(context, fieldCode, collector);
        if (parsed == null)
        {
            return null;
        }

        // Null when parsing fails or the first token is not an aUf; otherwise the token is paired
        // with what the collector gathered during the parse.
        return !(kUf.d(parsed) is aUf token) ? null : new FUc(token, collector.t());
    }
}
