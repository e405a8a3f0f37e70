/*
 * Models one step of a path through objects, arrays and constructor arguments, and renders a list
 * of steps into a path string. BuildPath first sums CalculateLength over the steps to size a
 * StringBuilder. It then has each step append itself with WriteTo, all sharing one lazily created
 * StringWriter and escape buffer. AppendLocation attaches a path to an error message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

#pragma warning disable 1591

internal struct PathSegment2
{
    /// <summary>
    /// A read-only segment of kind None: its setters throw, and it adds no length and no text to a
    /// path.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly PathSegment2 ReadOnlyRoot = new PathSegment2(true);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool isReadOnly;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PathKind kind;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int index;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string name;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool flag;

    /// <summary>
    /// The flag starts true only for Array and Constructor kinds, and the index starts at -1.
    /// </summary>
    public PathSegment2(PathKind type)
    {
        kind = type;
        flag = TypeHasIndex(type);
        index = -1;
        name = null;
        isReadOnly = false;
    }

    private PathSegment2(bool readOnly)
        : this(PathKind.None)
    {
        isReadOnly = readOnly;
    }

    internal PathKind GetKind()
    {
        return kind;
    }

    internal void SetKind(PathKind value)
    {
        if (isReadOnly)
            throw new InvalidOperationException("Cannot change readonly object.");
        kind = value;
    }

    internal int GetIndex()
    {
        return index;
    }

    internal void SetIndex(int value)
    {
        if (isReadOnly)
            throw new InvalidOperationException("Cannot change readonly object.");
        index = value;
    }

    internal string GetName()
    {
        return name;
    }

    internal void SetName(string value)
    {
        if (isReadOnly)
            throw new InvalidOperationException("Cannot change readonly object.");
        name = value;
    }

    internal bool GetFlag()
    {
        return flag;
    }

    internal void SetFlag(bool value)
    {
        if (isReadOnly)
            throw new InvalidOperationException("Cannot change readonly object.");
        flag = value;
    }

    /// <summary>
    /// Only sizes the builder. Name length plus 5 covers the ['...'] wrapper or a dot, and the
    /// digit count plus 2 covers the brackets. Any other writable kind, including None, throws.
    /// </summary>
    private int CalculateLength()
    {
        if (isReadOnly)
            return 0;

        switch (GetKind())
        {
            case PathKind.Object:
                return (GetName().Length + 5);
            case PathKind.Array:
            case PathKind.Constructor:
                return DigitHelper.CountDigits((long)GetIndex()) + 2;
            default:
                throw new ArgumentOutOfRangeException("Type");
        }
    }

    [MarkerAttribute2(false)]
    private void WriteTo(System.Text.StringBuilder sb, ref StringWriter stringWriter, ref char[] buffer)
    {
        if (isReadOnly)
        {
            return;
        }

        switch (GetKind())
        {
            case PathKind.Object:
                {
                    var memberName = GetName();
                    // Names containing a dot, bracket, parenthesis or quote are written in bracket
                    // notation, escaped with a single quote as the delimiter.
                    if (memberName.IndexOfAny(SpecialCharacters) != -1)
                    {
                        sb.Append("['");

                        // The writer wraps the same builder, so escaped text lands in sb. Because
                        // it is passed by ref, later segments reuse it.
                        if (stringWriter == null)
                        {
                            stringWriter = new StringWriter(sb);
                        }

                        StringEscaper.WriteEscaped(stringWriter, memberName, '\'', false, StringEscaper.ScriptEscapeMap, EscapeHandling.Default, null, ref buffer);

                        sb.Append("']");
                    }
                    else
                    {
                        // No dot is written before the first name, so segments 'a' and 'b' give
                        // 'a.b'.
                        if (sb.Length > 0)
                            sb.Append('.');

                        sb.Append(memberName);
                    }
                    break;
                }
            case PathKind.Array:
            case PathKind.Constructor:
                sb.Append('[');
                sb.Append(GetIndex());
                sb.Append(']');
                break;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly char[] SpecialCharacters = new[] { '.', '[', ']', ')', '(', '"', '\'' };

    private static bool TypeHasIndex(PathKind type)
    {
        return (type == PathKind.Array || type == PathKind.Constructor);
    }

    /// <summary>
    /// Positions may be null and are then skipped. For 'a' and 'b' the capacity is 6 + 6 = 12,
    /// while the output 'a.b' has 3 characters.
    /// </summary>
    internal static string BuildPath(List<PathSegment2> positions, PathSegment2 currentPosition)
    {
        int capacity = 0;
        if (positions != null)
        {
            for (int i = 0; i < positions.Count; i++)
            {
                capacity += positions[i].CalculateLength();
            }
        }
        capacity += currentPosition.CalculateLength();

        System.Text.StringBuilder sb = new System.Text.StringBuilder(capacity);
        StringWriter stringWriter = null;
        char[] buffer = null;
        if (positions != null)
        {
            foreach (PathSegment2 state in positions)
            {
                state.WriteTo(sb, ref stringWriter, ref buffer);
            }
        }
        currentPosition.WriteTo(sb, ref stringWriter, ref buffer);

        return sb.ToString();
    }
    /// <summary>
    /// Unless the message ends with a newline, it is trimmed and given a final period and a space.
    /// So 'Bad value' with path 'x.y' and no reader becomes "Bad value. Path 'x.y'.". Line details
    /// are added only when the reader is non-null and IsEmpty returns true.
    /// </summary>
    internal static string AppendLocation(IXmlPosition reader, string path, string message)
    {
        if (!message.EndsWith(Environment.NewLine))
        {
            message = message.Trim();

            if (!message.EndsWith("."))
                message += ".";

            message += " ";
        }

        message += string.Format("Path '{0}'", path);

        if (reader != null && reader.IsEmpty())
        {
            message += string.Format(@", line {0}, position {1}",
                reader.CurrentLine(),
                reader.LineNumber());
        }

        message += ".";

        return message;
    }
}
#pragma warning restore 1591
