/*
 * Wraps a TextReader so that line reading stops after a maximum line count or character total.
 * When the limit or the end of input is reached, it emits one evaluation message line and then
 * reports no more lines. The message counts toward both totals. Wrap applies the limit only when
 * LayoutMath is not activated.
 */
using System.Diagnostics;
using System.IO;

internal sealed class LimitedLineReader : LineTextReader
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int maxLines;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int maxCharacters;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TextReader reader;

    /// <summary>
    /// Set once the message has been emitted. The next exhausted read then returns false.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool limitReached;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int lineCount;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int characterCount;

    protected LimitedLineReader(TextReader reader, int maxLines, int maxCharacters)
    {
        this.reader = reader;
        this.maxLines = maxLines;
        this.maxCharacters = maxCharacters;
        lineCount = 0;
        characterCount = 0;
        limitReached = false;
    }

    public static TextReader Wrap(TextReader reader)
    {
        if (reader != null && !LayoutMath.IsActivated())
        {
            return new LimitedLineReader(reader, LayoutMath.GetTotal(), LayoutMath.GetCapacity());
        }
        return reader;
    }

    protected override bool TryAdvance()
    {
        string line = reader.ReadLine();
        // Example with maxLines 2: lines a and b pass, and the third read gives the message
        // instead of its text.
        bool exhausted = line == null || !(lineCount < maxLines);
        if (!exhausted && characterCount + line.Length > maxCharacters)
        {
            int remaining = maxCharacters - characterCount;
            // Example: maxCharacters 10, 8 already used and a 5-character line keep only its first
            // 2 characters. With no room left, the read counts as exhausted.
            line = ((remaining <= 0) ? null : line.Substring(0, remaining));
            exhausted = line == null;
        }
        if (exhausted && limitReached)
        {
            return false;
        }
        if (exhausted)
        {
            line = EvaluationMessages2.GetEvaluationMessage();
            limitReached = true;
        }
        SetText(line);
        lineCount++;
        characterCount += line.Length;
        return true;
    }

    protected override void Dispose(bool disposing)
    {
        if (reader != null)
        {
            // Clearing the field keeps a second Dispose from disposing the inner reader again.
            reader.Dispose();
            reader = null;
        }
        base.Dispose(disposing);
    }
}
