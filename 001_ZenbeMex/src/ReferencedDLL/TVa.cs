/*
 * Reads header lines from reader until it sees a header whose name matches one of two names
 * compared by VO.aa. It returns a FileFormatInfo for LoadFormat.Mhtml with ASCII encoding, or null
 * if the headers end first or a value is invalid. ReadHeaderName and ReadHeaderValue take turns on
 * the same reader for each header. A malformed name line is skipped without reading its value.
 */
using System.Text;
using ZenbeMex;

namespace ReferencedDLL;

internal static class TVa
{
    internal static FileFormatInfo a(Qf reader)
    {
        reader.l();
        bool found = false;
        while (!found)
        {
            string name;
            cWa kind = ReadHeaderName(reader, out name);
            // A line with no name characters ends the header block, so no match was found.
            if (kind == cWa.EndOfData)
            {
                return null;
            }

            if (kind == cWa.Error)
            {
                // The loop restarts with the next name, so no value is read for this line.
                continue;
            }

            string value = ReadHeaderValue(reader);
            if (value == null)
            {
                return null;
            }

            // Either of the two names ends the loop; reader.n() is still called after the match.
            if (VO.aa(name, iEb.i(-612412020)) || VO.aa(name, iEb.i(-612418724)))
            {
                found = true;
            }

            reader.n();
        }

        FileFormatInfo fileFormatInfo = new FileFormatInfo();
        fileFormatInfo.m(LoadFormat.Mhtml);
        fileFormatInfo.q(Encoding.ASCII);
        return fileFormatInfo;
    }

    private static cWa ReadHeaderName(Qf reader, out string name)
    {
        // Returns None with the name at a colon. It returns Error if a character outside letters,
        // digits and '-' was seen, or any character after a space or tab. For example, "Bad Name:"
        // sets Error at 'N'.
        bool sawWhitespace = false;
        StringBuilder builder = new StringBuilder();
        name = string.Empty;
        cWa result = cWa.None;
        while (reader.y())
        {
            char c = reader.x();
            switch (c)
            {
                case '\t':
                case ' ':
                    sawWhitespace = true;
                    break;
                case '\r':
                    // A '\r' followed by anything other than '\n' calls reader.p() on that
                    // character.
                    if (reader.y())
                    {
                        c = reader.x();
                        if (c != '\n')
                        {
                            reader.p();
                        }
                    }

                    return FinishHeaderLine(builder, out name);
                case '\n':
                    return FinishHeaderLine(builder, out name);
                case ':':
                    name = ((builder.Length == 0) ? null : builder.ToString());
                    if (builder.Length == 0 || result != cWa.None)
                    {
                        return cWa.Error;
                    }

                    return cWa.None;
                default:
                    if (!IsHeaderNameChar(c) || sawWhitespace)
                    {
                        result = cWa.Error;
                    }

                    builder.Append(c);
                    break;
            }
        }

        // Reached only when input runs out before a colon or line end.
        return result;
    }

    private static cWa FinishHeaderLine(StringBuilder builder, out string name)
    {
        name = ((builder.Length == 0) ? null : builder.ToString());
        if (builder.Length == 0)
        {
            return cWa.EndOfData;
        }

        return cWa.Error;
    }

    /// <summary>
    /// A value continues across line breaks while the next line starts with a space or tab. It ends
    /// at the first break not followed by one, and returns null on '\0' or if input runs out first.
    /// </summary>
    private static string ReadHeaderValue(Qf reader)
    {
        bool hasPrintable = false;
        bool onlyBlank = true;
        StringBuilder builder = new StringBuilder();
        while (reader.y())
        {
            char c = reader.x();
            if (c == '\0')
            {
                return null;
            }

            builder.Append(c);
            if (onlyBlank && !VO.O(c))
            {
                onlyBlank = false;
            }

            switch (c)
            {
                case '\\':
                case '\r':
                case '\n':
                    if (!reader.y())
                    {
                        break;
                    }

                    {
                        char next = reader.x();
                        if (c == '\\')
                        {
                            break;
                        }

                        if (next == '\0')
                        {
                            return null;
                        }

                        reader.p();
                        // For "\r\n" the '\n' is read again and handled as its own line break.
                        if (c == '\r' && next == '\n')
                        {
                            break;
                        }

                        if (next == ' ' || next == '\t')
                        {
                            reader.n();
                            break;
                        }

                        // A value is rejected if it has no printable ASCII but is not blank in
                        // VO.O's sense either.
                        if (!(hasPrintable | onlyBlank))
                        {
                            return null;
                        }

                        return builder.ToString();
                    }
                default:
                    if (!hasPrintable)
                    {
                        hasPrintable = IsPrintableAscii(c);
                    }

                    break;
            }
        }

        return null;
    }

    private static bool IsHeaderNameChar(char character)
    {
        return VO.P(character) || VO.R(character) || character == '-';
    }

    private static bool IsPrintableAscii(char character)
    {
        // Printable means ' ' through '~', plus tab.
        if (character < ' ' || character > '~')
        {
            return character == '\t';
        }

        return true;
    }
}
