/*
 * Builds text from plain parts and replacement parts while keeping the original text alongside.
 * Append and AppendReplacement add to parts and originalParts in step. Each replacement is
 * recorded with its start offset in the built text and the part index that holds it. Apply asks a
 * callback about each replacement in order, restores the refused ones to their original text, and
 * reports whether all were accepted.
 */
using System.Collections.Generic;
using GalnoRas.Redaction.Redactions;

internal sealed class RedactionTextBuilder
{
    private int length;
    private readonly List<string> parts = new List<string>();
    private readonly List<TextReplacement> replacements = new List<TextReplacement>();
    private readonly List<int> replacedIndexes = new List<int>();
    private readonly List<string> originalParts = new List<string>();

    public RedactionTextBuilder()
    {
    }

    public string[] GetParts()
    {
        return parts.ToArray();
    }

    public int Length()
    {
        return length;
    }

    public TextReplacement[] GetReplacements()
    {
        return replacements.ToArray();
    }

    public void Append(string text)
    {
        // Null or empty text adds no part and takes no index. A replacement always adds one part,
        // even when its text is empty.
        if (!string.IsNullOrEmpty(text))
        {
            length += text.Length;
            parts.Add(text);
            originalParts.Add(text);
        }
    }

    public void AppendReplacement(string originalText, string replacementText)
    {
        // The offset is the built length before this part: after appending "Hello " (6
        // characters), a replacement starts at 6. A null replacement text becomes an empty string.
        TextReplacement replacement = new TextReplacement(length, originalText, replacementText != null ? replacementText : "");
        replacements.Add(replacement);
        length += replacement.Replacement.Length;
        parts.Add(replacement.Replacement);
        replacedIndexes.Add(parts.Count - 1);
        originalParts.Add(originalText);
    }

    public bool IsReplaced(int index)
    {
        return replacedIndexes.Contains(index);
    }

    private TextReplacement GetReplacement(int index)
    {
        if (IsReplaced(index))
        {
            // replacedIndexes and replacements grow together in AppendReplacement, so a part
            // index's position in the first list selects the matching TextReplacement in the
            // second.
            int position = replacedIndexes.IndexOf(index);
            if (position >= 0 && position < replacements.Count)
            {
                return replacements[position];
            }
        }
        return null;
    }

    public override string ToString()
    {
        return string.Concat(parts.ToArray());
    }

    public string GetOriginalText()
    {
        return string.Concat(originalParts.ToArray());
    }

    private void Revert(int index)
    {
        TextReplacement replacement = GetReplacement(index);
        if (replacement != null)
        {
            // Only the part is restored; length and the recorded replacement offsets keep their
            // built values.
            parts[index] = replacement.OriginalText;
        }
    }

    public bool Apply(RedactionCallback callback, RedactionType redactionType)
    {
        bool result = true;
        for (int i = 0; i < parts.Count; i++)
        {
            if (IsReplaced(i))
            {
                TextReplacement replacement = GetReplacement(i);
                // Every callback receives the full original text, whatever the current parts hold.
                if (!callback(new RedactionDescription(redactionType, RedactionActionType.Replacement, GetOriginalText(), replacement)))
                {
                    result = false;
                    Revert(i);
                }
            }
        }
        return result;
    }

    internal delegate bool RedactionCallback(RedactionDescription description);
}
