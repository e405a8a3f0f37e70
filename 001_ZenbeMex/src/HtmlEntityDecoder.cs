/*
 * Scans the text once, copying ordinary characters and buffering whatever follows an ampersand
 * until a semicolon, another ampersand, ten buffered characters or the end of input. On a
 * semicolon the buffer is decoded as a decimal or hex code point after '#', or looked up by name
 * in a static table. Anything that cannot be decoded is written back as it was read. Null returns
 * null and an empty string is returned unchanged.
 */
using System.Text;

/// <summary>
/// Decodes character references and known named entities in markup text.
/// </summary>
internal static class HtmlEntityDecoder
{
    /// <summary>
    /// Decodes character references and known named entities in the string.
    /// </summary>
    /// <param name="s">The input string.</param>
    /// <returns>The decoded string.</returns>
    internal static string DecodeEntities(string s)
    {
        if (s == null)
            return null;

        if (s.Length == 0)
            return s;

        var output = new StringBuilder(s.Length);
        var entity = false;
        // Holds the characters after '&'; its capacity of ten matches the length limit checked in
        // the default case.
        var entityIgoned = new StringBuilder(10);

        for (var index = 0; index < s.Length; index++)
        {
            // Outside a reference, '&' only switches mode and is not written yet; it is re-added
            // later if the reference cannot be decoded.
            if (!entity)
            {
                if (s[index] == '&')
                    entity = true;
                else
                    output.Append(s[index]);
                continue;
            }

            switch (s[index])
            {
                // A second '&' ends the pending reference unterminated. It is written back
                // literally, and entity mode stays on so the new '&' starts a fresh reference:
                // "&a&lt;" gives "&a<".
                case '&':
                    output.Append('&').Append(entityIgoned);

                    entityIgoned.Length = 0;
                    break;
                case ';':
                    // An empty reference "&;" is replaced by a fixed string from StringTable
                    // rather than decoded.
                    if (entityIgoned.Length == 0)
                        output.Append(StringTable.GetString(1247312238));
                    else
                    {
                        if (entityIgoned[0] == '#')
                        {
                            try
                            {
                                // Hex form: "&#x41;" parses "41" as 65. Decimal form: "&#65;"
                                // parses "65". Both append 'A'.
                                int c;
                                // For "&#;" the buffer is just "#", so reading index 1 throws and
                                // the catch writes "&#;" back literally.
                                if (entityIgoned[1] == 'x' || entityIgoned[1] == 'X')
                                {
                                    c = FormatHelper.ParseHexInt(entityIgoned.ToString(2, entityIgoned.Length - 2));
                                }
                                else
                                {
                                    c = FormatHelper.ParseIntInvariant(entityIgoned.ToString(1, entityIgoned.Length - 1));
                                }
                                // Values above 0xFFFF go through ConvertFromUtf32, which throws
                                // past 0x10FFFF, so such values also land in the catch.
                                if (c > 0xFFFF)
                                    output.Append(char.ConvertFromUtf32(c));
                                else
                                    output.Append((char) c);
                            }
                            catch
                            {
                                // Any exception from parsing or conversion restores the reference
                                // exactly as read, ampersand and semicolon included.
                                output.Append('&').Append(entityIgoned).Append(';');
                            }
                        }
                        else
                        {
                            // When the lookup yields the table's default value the name counts as
                            // unknown and is written back unchanged.
                            var c = KnownEntities[entityIgoned.ToString()];
                            if (EntityTable.IsDefault(c))
                                output.Append('&').Append(entityIgoned).Append(';');
                            else
                                output.Append(c);
                        }

                        entityIgoned.Remove(0, entityIgoned.Length);
                    }

                    // Entity mode ends after every semicolon, including the empty "&;" case.
                    entity = false;
                    break;
                default:
                    entityIgoned.Append(s[index]);

                    // At ten collected characters with no terminator the reference is abandoned:
                    // "&" plus the ten characters are copied out and a later ';' is plain text.
                    if (entityIgoned.Length > 9)
                    {
                        entity = false;
                        output.Append('&').Append(entityIgoned);
                        entityIgoned.Length = 0;
                    }

                    break;
            }
        }

        // A reference still open at end of input, as in "a&lt", is emitted literally as "&lt".
        if (entity)
            output.Append('&').Append(entityIgoned);

        return output.ToString();
    }

    private static readonly EntityTable KnownEntities;

    /// <summary>
    /// Fills the name table once, mapping five names to the double quote, ampersand, apostrophe,
    /// less-than and greater-than characters.
    /// </summary>
    static HtmlEntityDecoder()
    {
        KnownEntities = new EntityTable();
        KnownEntities.Add(StringTable.GetString(1247697054), '\"');
        KnownEntities.Add(StringTable.GetString(1247728226), '&');
        KnownEntities.Add(StringTable.GetString(1247312241), '\'');
        KnownEntities.Add(StringTable.GetString(1247134168), '<');
        KnownEntities.Add(StringTable.GetString(1247160183), '>');
    }
}
