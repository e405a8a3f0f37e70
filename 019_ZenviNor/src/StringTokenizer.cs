/*
 * Splits text on any of the delimiter characters, keeps only the non-empty pieces and hands them
 * out in order.
 */
using System;

internal sealed class StringTokenizer
{
    public bool HasMoreTokens()
    {
        return this.tokens != null && this.position < this.tokens.Length;
    }
    public string NextToken()
    {
        // There is no bounds check, so calling past the end throws IndexOutOfRangeException. Check
        // HasMoreTokens first.
        return this.tokens[this.position++];
    }
    public int CountRemainingTokens()
    {
        if (this.tokens == null)
            return 0;
        return this.tokens.Length - this.position;
    }
    private string[] tokens;
    private int position;
    public StringTokenizer(string text, string delimiters)
    {
        // Example: "a,,b" split on "," gives "a", "" and "b", and only "a" and "b" are kept.
        string[] parts = text.Split(delimiters.ToCharArray());
        // The first pass counts the kept pieces, so the token array is sized exactly before the
        // second pass copies them.
        int length = 0;
        foreach (string part in parts)
        {
            if (part.Length != 0)
                length++;
        }
        this.tokens = new string[length];
        int next = 0;
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i].Length != 0)
                this.tokens[next++] = parts[i];
        }
        this.position = 0;
    }
}
