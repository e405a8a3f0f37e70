/*
 * Keeps a list of text items together with a StringBuilder of their joined text and a cached
 * string of it. Each method that changes the builder clears isCached, and ToText rebuilds the
 * cache lazily, so repeated reads between edits cost one ToString. ClearBuffer, PrependText,
 * AppendText and the other text edits leave the item list and the paragraph count untouched.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

internal sealed class TextBuffer : List<TextItem>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isCached;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int paragraphCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private StringBuilder builder = new StringBuilder();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string cachedText = string.Empty;

    public TextBuffer()
    {
    }

    internal string ToText()
    {
        // While isCached is true, cachedText equals the builder's content; SetText and Reset keep
        // that by setting both together.
        if (!isCached)
        {
            isCached = true;
            cachedText = builder.ToString();
        }
        return cachedText;
    }

    internal void SetText(string text)
    {
        builder = new StringBuilder(text);
        cachedText = text;
        isCached = true;
    }

    internal string GetEmptyValue()
    {
        return null;
    }

    internal bool IsEmpty()
    {
        return string.IsNullOrEmpty(ToText());
    }

    internal bool IsBlank()
    {
        return string.IsNullOrEmpty(ToText().Trim());
    }

    internal int GetLength()
    {
        return builder.Length;
    }

    internal char GetLastChar()
    {
        // The builder must not be empty, as EndsWithNewLine and EndsWithSpace check first;
        // otherwise the StringBuilder index throws.
        return builder[builder.Length - 1];
    }

    internal bool IsValidText()
    {
        return NumericText.IsLocalizedNumber(ToText());
    }

    internal bool EndsWithNewLine()
    {
        if (builder.Length > 0)
        {
            return GetLastChar() == '\n';
        }
        return false;
    }

    internal bool EndsWithSpace()
    {
        if (builder.Length > 0)
        {
            return GetLastChar() == ' ';
        }
        return false;
    }

    internal bool StartsWithSpace()
    {
        if (builder.Length > 0)
        {
            return builder[0] == ' ';
        }
        return false;
    }

    public void Reset()
    {
        Clear();
        paragraphCount = 0;
        builder.Remove(0, builder.Length);
        cachedText = string.Empty;
    }

    public int GetParagraphCount()
    {
        return paragraphCount;
    }

    internal void ClearBuffer()
    {
        builder.Remove(0, builder.Length);
        isCached = false;
    }

    internal void PrependText(string text)
    {
        builder.Insert(0, text);
        isCached = false;
    }

    internal bool AppendNewLine()
    {
        // Text that is empty or only whitespace gets no line break and the method returns false.
        if (!string.IsNullOrEmpty(ToText().Trim()))
        {
            builder.Append('\n');
            isCached = false;
            return true;
        }
        return false;
    }

    internal void ReplaceLastLine(string text)
    {
        // There are three cases. Empty text becomes text. Text without a newline gets text
        // inserted at its start. Otherwise the part after the last newline is prefixed with text
        // and a pooled string follows the part before it, so "ab\ncd" with "X" becomes "ab" +
        // pooled string + "Xcd".
        if (string.IsNullOrEmpty(ToText()))
        {
            builder = new StringBuilder(text);
            isCached = false;
            return;
        }
        int index = ToText().LastIndexOf('\n');
        if (index == -1)
        {
            builder.Insert(0, text);
            isCached = false;
            return;
        }
        string head = ToText().Substring(0, index) + StringPool.Lookup(-187721542);
        string tail = text + ToText().Substring(index + 1);
        builder = new StringBuilder(head);
        builder.Append(tail);
        isCached = false;
    }

    internal void AppendSpaces(int count)
    {
        for (int i = 0; i < count; i++)
        {
            builder.Append(' ');
        }
        isCached = false;
    }

    public void AddItem(TextItem item)
    {
        Add(item);
        builder.Append(item.bcja);
        isCached = false;
        // Every item's bcja is appended to the text, but only items with a non-null bciz count as
        // paragraphs.
        if (item.bciz != null)
        {
            paragraphCount++;
        }
    }

    public void RemoveItem(TextItem item)
    {
    }

    public void AppendText(string text)
    {
        builder.Append(text);
        isCached = false;
    }
}
