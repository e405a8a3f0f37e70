/*
 * Builds the text path to a position in nested data from a list of segments. A segment is a
 * property name for the Object kind, or a numeric index for the Array and Constructor kinds.
 * Format first adds up every segment's GetLength estimate to size one StringBuilder. It then calls
 * AppendTo on the list and then the optional current segment, in that order, sharing one lazily
 * created StringWriter and char buffer across all calls. BuildMessage appends a path string and
 * optional line information to a base message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime;
using System.Text;

internal struct PathSegment
{
    /// <summary>
    /// A property name that contains any of these characters is not written in plain dotted form;
    /// it is escaped with a single-quote delimiter and placed between two looked-up strings
    /// instead.
    /// </summary>
    private static readonly char[] FullStopWhiteSpaceOrSingleQuote = new char[]
    {
        '.',
        ' ',
        '\'',
        '/',
        '"',
        '[',
        ']',
        '(',
        ')',
        '\t',
        '\n',
        '\r',
        '\f',
        '\b',
        '\\',
        '\u0085',
        '\u2028',
        '\u2029'
    };

    internal ValueKind3 kind;
    internal int index;
    internal string name;
    internal bool isIndexed;
    /// <summary>
    /// Index starts at -1 and name at null until the caller sets them; isIndexed is computed once
    /// from the kind.
    /// </summary>
    public PathSegment(ValueKind3 type)
    {
        kind = type;
        isIndexed = IsIndexed(type);
        index = -1;
        name = null;
    }

    /// <summary>
    /// Capacity estimate for Format: the digit count of the index plus 2 for the brackets (index 42
    /// gives 4, as in "[42]"), or the name length plus 5. Any other kind throws, so Format throws
    /// on such a segment even though AppendTo would skip it.
    /// </summary>
    internal int GetLength()
    {
        ValueKind3 type = this.kind;
        if (type != ValueKind3.Object) {
            if (type == ValueKind3.Array || type == ValueKind3.Constructor) {
                return DoubleComparer.GetDigitCount((ulong)this.index) + 2;
            }

            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109501882));
        } else {
            return this.name.Length + 5;
        }
    }

    /// <summary>
    /// The writer and buffer are passed by ref so that the first escaped name creates them and
    /// later segments in the same Format call reuse them.
    /// </summary>
    internal void AppendTo(StringBuilder sb, ref StringWriter writer, ref char[] writeBuffer)
    {
        ValueKind3 type = this.kind;
        if (type != ValueKind3.Object) {
            if (type != ValueKind3.Array && type != ValueKind3.Constructor) {
                return;
            }
        } else {
            string propertyName = this.name;
            if (propertyName.IndexOfAny(FullStopWhiteSpaceOrSingleQuote) != -1) {
                sb.Append(StringTable.DecodeString(2109228001));

                // The writer wraps sb itself, so the escaped text lands directly in the builder
                // between the two appended strings.
                if (writer == null) {
                    writer = new StringWriter(sb);
                }

                JsonTextWriter.WriteEscapedString(writer, propertyName, '\'', false, JsonTextWriter.DefaultEscapeFlags, EscapeHandling.Default, (IArrayBuffer<char>)null, ref writeBuffer);
                sb.Append(StringTable.DecodeString(2109228014));
                return;
            }

            // A dot is added only when text already precedes the name, so "a" then "b" gives
            // "a.b", and an index never takes a separator, as in "a[0].b".
            if (sb.Length > 0) {
                sb.Append('.');
            }

            sb.Append(propertyName);
            return;
        }

        sb.Append('[');
        sb.Append(this.index);
        sb.Append(']');
    }

    internal static bool IsIndexed(ValueKind3 type)
    {
        return type == ValueKind3.Array || type == ValueKind3.Constructor;
    }

    /// <summary>
    /// Either argument may be null; with both null the result is an empty string.
    /// </summary>
    internal static string Format(List<PathSegment> paths, PathSegment? currentPath)
    {
        int length = 0;
        if (paths != null)
        {
            for (int i = 0; i < paths.Count; i++)
            {
                length += paths[i].GetLength();
            }
        }
        if (currentPath != null)
        {
            length += currentPath.GetValueOrDefault().GetLength();
        }

        StringBuilder sb = new StringBuilder(length);
        StringWriter writer = null;
        char[] buffer = null;
        if (paths != null) {
            foreach (PathSegment path in paths) {
                path.AppendTo(sb, ref writer, ref buffer);
            }
        }

        if (currentPath != null) {
            currentPath.GetValueOrDefault().AppendTo(sb, ref writer, ref buffer);
        }

        return sb.ToString();
    }

    internal static string BuildMessage(ErrorContext lineInfo, string path, string defaultMessage)
    {
        // A message that already ends with a newline is kept as is; any other message is trimmed,
        // gets a looked-up suffix unless it ends in '.', and then gets a second looked-up string.
        // The path is always formatted in with the invariant culture.
        if (!defaultMessage.EndsWith(Environment.NewLine, StringComparison.Ordinal)) {
            defaultMessage = defaultMessage.Trim();
            if (!KeyComparisons.EndsWith(defaultMessage, '.')) {
                defaultMessage += StringTable.DecodeString(2109499737);
            }

            defaultMessage += StringTable.DecodeString(2109491798);
        }

        defaultMessage += KeyComparisons.FormatWith(StringTable.DecodeString(2109227799), CultureInfo.InvariantCulture, path);
        // Line and position are added only when a line-info source is given and reports that it
        // has line information.
        if (lineInfo != null && lineInfo.HasLineInfo()) {
            defaultMessage += KeyComparisons.FormatWith(StringTable.DecodeString(2109227780), CultureInfo.InvariantCulture, lineInfo.GetLineNumber(), lineInfo.GetLinePosition());
        }

        defaultMessage += StringTable.DecodeString(2109499737);
        return defaultMessage;
    }
}
