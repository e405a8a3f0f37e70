using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

/// <summary>
/// Process-wide debug log. State is static and unsynchronised, and indent is shared by all callers.
/// </summary>
internal static class DebugTrace
{
    internal static string LogPath = null;

    private static int indent = 0;

    internal static bool Enabled = false;

    internal static bool Verbose = false;

    /// <summary>
    /// The replacement fallback is empty, so characters the encoding cannot represent vanish from
    /// the log instead of throwing.
    /// </summary>
    private static readonly System.Text.Encoding narrowEncoding = System.Text.Encoding.GetEncoding(StringTable2.Lookup(-2076873717), new System.Text.EncoderReplacementFallback(string.Empty), new System.Text.DecoderExceptionFallback());

    internal static void LogDiffs(string first, string second, IEnumerable<DiffHunk> hunks)
    {
        foreach (DiffHunk hunk in hunks)
        {
            string firstPart = first.Substring(hunk.ebly, hunk.ebma);
            string secondPart = second.Substring(hunk.eblz, hunk.ebmb);
            DebugTrace.WriteLog(string.Format(StringTable2.Lookup(-2076783740), hunk.ebly, hunk.ebma, DebugTrace.EscapeString(firstPart)));
            DebugTrace.WriteLog(string.Format(StringTable2.Lookup(-2076783711), hunk.eblz, hunk.ebmb, DebugTrace.EscapeString(secondPart)));
        }
    }

    internal static void WriteLog(string message)
    {
        if (!DebugTrace.Enabled)
        {
            return;
        }
        // Round-trips the text through the narrow encoding so only representable characters reach
        // the file.
        string text = DebugTrace.narrowEncoding.GetString(DebugTrace.narrowEncoding.GetBytes(message));
        if (StringHelper.IsValid(DebugTrace.LogPath))
        {
            // The file is opened and closed on every call. This is slow, but no handle stays open
            // between calls.
            TextWriter textWriter = File.AppendText(DebugTrace.LogPath);
            foreach (string line in text.Split(new char[] { '\n' }))
            {
                if (DebugTrace.indent > 0)
                {
                    // Four spaces per indent level on each line. A negative indent from extra
                    // DecreaseIndent calls just writes no padding.
                    textWriter.Write(string.Empty.PadLeft(DebugTrace.indent * 4));
                }
                textWriter.WriteLine(line);
            }
            textWriter.Flush();
            textWriter.Close();
            return;
        }
    }

    internal static string EscapeString(string text)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int i = 0; i < text.Length; i++)
        {
            stringBuilder.Append(DebugTrace.EscapeChar(text[i]));
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Escapes a buffer one char at a time, with the same rules as EscapeString.
    /// </summary>
    internal static string EscapeBuffer(osi buffer)
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        for (int i = 0; i < buffer.dfiz(); i++)
        {
            stringBuilder.Append(DebugTrace.EscapeChar(buffer[i]));
        }
        return stringBuilder.ToString();
    }

    private static string EscapeChar(char ch)
    {
        switch (ch)
        {
            case '\0':
                return StringTable2.Lookup(-2076783666);
            case '\a':
                return StringTable2.Lookup(-2076783675);
            case '\b':
                return StringTable2.Lookup(-2076722726);
            case '\t':
                return StringTable2.Lookup(-2076722810);
            case '\n':
                return StringTable2.Lookup(-2076722755);
            case '\v':
                return StringTable2.Lookup(-2076783620);
            case '\f':
                return StringTable2.Lookup(-2076722781);
            case '\r':
                return StringTable2.Lookup(-2076722764);
            case '\\':
                return StringTable2.Lookup(-2076896326);
            case '\uE00F':
                return StringTable2.Lookup(-2076783637);
            case '\uE10E':
                return StringTable2.Lookup(-2076783642);
            case '\uE10D':
                return StringTable2.Lookup(-2076784112);
            case '\uE010':
                return StringTable2.Lookup(-2076784125);
            case '\uE008':
                return StringTable2.Lookup(-2076784067);
            case '\uE018':
                return StringTable2.Lookup(-2076784084);
            case '\uE021':
                return StringTable2.Lookup(-2076784040);
            case '\uE022':
                return StringTable2.Lookup(-2076784055);
            case '\uE023':
                return StringTable2.Lookup(-2076784006);
            case '\uE024':
                return StringTable2.Lookup(-2076784021);
            case '\uE003':
                return StringTable2.Lookup(-2076784028);
            case '\uE004':
                return StringTable2.Lookup(-2076783984);
            case '\uE013':
                return StringTable2.Lookup(-2076783997);
            case '\uE025':
                return StringTable2.Lookup(-2076783937);
            case '\uE019':
                return StringTable2.Lookup(-2076783960);
            case '\uE014':
                return StringTable2.Lookup(-2076783910);
            case '\uE016':
                return StringTable2.Lookup(-2076783914);
            case '\uE017':
                return StringTable2.Lookup(-2076783934);
            case '\uEC00':
                return StringTable2.Lookup(-2076783876);
            default:
                if (CharClassifier2.IsPrivateRangeEC00(ch))
                {
                    // Offsets are taken from each range start: 0xEC00, then 0xE200, 0xE400,
                    // 0xE600, 0xE800 and 0xEA00 below.
                    return string.Format(StringTable2.Lookup(-2076783896), ch - 60416);
                }
                if (CharClassifier2.IsPrivateRangeE200(ch))
                {
                    return string.Format(StringTable2.Lookup(-2076783329), ch - 57856);
                }
                if (CharClassifier2.IsPrivateRangeE400(ch))
                {
                    return string.Format(StringTable2.Lookup(-2076783348), ch - 58368);
                }
                if (CharClassifier2.IsPrivateRangeE600(ch))
                {
                    return string.Format(StringTable2.Lookup(-2076783306), ch - 58880);
                }
                if (CharClassifier2.IsPrivateRangeE800(ch))
                {
                    return string.Format(StringTable2.Lookup(-2076783272), ch - 59392);
                }
                if (CharClassifier2.IsPrivateRangeEA00(ch))
                {
                    return string.Format(StringTable2.Lookup(-2076783294), ch - 59904);
                }
                // Control chars without a named case are shown by their numeric code.
                if (ch < ' ')
                {
                    return string.Format(StringTable2.Lookup(-2076783244), (int)ch);
                }
                // ASCII and non-ASCII letters or digits stay as written; any other char is shown
                // by its code.
                if (ch < '\u0080' || char.IsLetterOrDigit(ch))
                {
                    return ch.ToString();
                }
                return string.Format(StringTable2.Lookup(-2076783259), (int)ch);
        }
    }

    internal static void ThrowUnsupportedNode(ZenbeMex.Node node)
    {
        throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076783210), node.NodeType));
    }

    internal static void IncreaseIndent()
    {
        DebugTrace.indent++;
    }

    internal static void DecreaseIndent()
    {
        DebugTrace.indent--;
    }

    /// <summary>
    /// An empty or invalid path turns logging off. A valid one turns it on and deletes any existing
    /// file, so each session starts empty.
    /// </summary>
    internal static void EnableLog(string path)
    {
        if (StringHelper.IsValid(path))
        {
            DebugTrace.Enabled = true;
            DebugTrace.LogPath = path;
            if (File.Exists(DebugTrace.LogPath))
            {
                File.Delete(DebugTrace.LogPath);
                return;
            }
        }
        else
        {
            DebugTrace.Enabled = false;
        }
    }
}
