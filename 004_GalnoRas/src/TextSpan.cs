/*
 * Describes a run of text by its start and length, and splits a range of a string into word spans.
 */
using System;
using System.Collections.Generic;

internal sealed partial class TextSpan
{
    private int start;
    private int length;

    internal TextSpan(int position, int length)
    {
        if (position < 0)
            throw new ArgumentOutOfRangeException(nameof(position));
        this.SetStart(position);
        this.SetLength(length);
    }

    public int Start() => this.start;

    private void SetStart(int num) => this.start = num;

    public int End() => this.Start() + this.Length();

    public int Length() => this.length;

    private void SetLength(int num) => this.length = num;

    public static IList<TextSpan> FindWordSpans(string input, int index, int count)
    {
        IList<TextSpan> spans = new List<TextSpan>();
        TextSpan current = null;
        int position;
        // Reads input[index] through input[index + count - 1]. A span opens at each non-separator
        // that starts the range or follows a separator, and it closes at the next separator.
        for (position = index; position < index + count; ++position)
        {
            bool isSeparator = AreaFilter.bmuq(input[position]);
            if (isSeparator && current != null)
            {
                current.SetLength(position - current.Start());
                spans.Add(current);
                current = null;
            }
            else if (!isSeparator && current == null)
                current = new TextSpan(position);
        }
        // A word that reaches the end of the range is closed here. If bmuq flags only the space,
        // "ab cd" with index 0 and count 5 gives spans (0, 2) and (3, 2).
        if (current != null)
        {
            current.SetLength(position - current.Start());
            spans.Add(current);
        }
        return spans;
    }
}
