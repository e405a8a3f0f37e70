using System;
using System.Collections.Generic;
using Aspose.PSD;

/// <summary>
/// A run of characters that can be wrapped to a maximum width.
/// </summary>
internal sealed class TextRun2
{
    /// <summary>
    /// The position of the first character.
    /// </summary>
    private int firstCharPos;

    /// <summary>
    /// The characters.
    /// </summary>
    private System.Collections.Generic.List<TextLayoutInfo> characters;

    /// <summary>
    /// Whether the run may be wrapped.
    /// </summary>
    private bool canWrap;

    /// <summary>
    /// The width.
    /// </summary>
    private float width;

    /// <summary>
    /// The baseline.
    /// </summary>
    private int baseline;

    /// <summary>
    /// The trailing width.
    /// </summary>
    private int trailingWidth;

    /// <summary>
    /// Initializes a new instance of the <see cref="TextRun2"/> class.
    /// </summary>
    /// <param name="chars">The chars.</param>
    /// <param name="firstCharPos">The firstCharPos.</param>
    /// <param name="nonContent">The nonContent.</param>
    public TextRun2(System.Collections.Generic.List<TextLayoutInfo> chars, int firstCharPos, bool nonContent)
    {
        this.characters = chars;
        this.firstCharPos = firstCharPos;
        this.canWrap = nonContent;
        // The list is held by reference and the metrics are computed once. Changes made later to
        // chars are not reflected in width, trailing width or baseline.
        this.SetWidth(CalculateWidth());
        this.SetTrailingWidth(CalculateTrailingWidth());
        this.SetBaseline(CalculateBaseline());
    }

    /// <summary>
    /// Returns the text of the run.
    /// </summary>
    /// <returns>The 'System.String'.</returns>
    public override string ToString()
    {
        string result = string.Empty;
        for (int i = 0; i < characters.Count; i++)
        {
            // String concatenation here is quadratic in the number of characters.
            result += characters[i].GetText();
        }
        return result;
    }

    /// <summary>
    /// Gets the width.
    /// </summary>
    /// <returns>The single.</returns>
    public float GetWidth()
    {
        return this.width;
    }

    /// <summary>
    /// Sets the width.
    /// </summary>
    private void SetWidth(float value)
    {
        this.width = value;
    }

    /// <summary>
    /// Gets the baseline.
    /// </summary>
    /// <returns>The int32.</returns>
    public int GetBaseline()
    {
        return this.baseline;
    }

    /// <summary>
    /// Sets the baseline.
    /// </summary>
    private void SetBaseline(int value)
    {
        this.baseline = value;
    }

    /// <summary>
    /// Gets the trailing width.
    /// </summary>
    /// <returns>The int32.</returns>
    public int GetTrailingWidth()
    {
        return this.trailingWidth;
    }

    /// <summary>
    /// Sets the trailing width.
    /// </summary>
    private void SetTrailingWidth(int value)
    {
        this.trailingWidth = value;
    }

    /// <summary>
    /// Gets the number of characters.
    /// </summary>
    /// <returns>The int32.</returns>
    public int GetItemCount()
    {
        return this.characters.Count;
    }

    /// <summary>
    /// Joins the characters of all runs into one list.
    /// </summary>
    public static System.Collections.Generic.List<TextLayoutInfo> Flatten(System.Collections.Generic.List<TextRun2> src)
    {
        System.Collections.Generic.List<TextLayoutInfo> ret = new System.Collections.Generic.List<TextLayoutInfo>();

        // Characters are appended in run order, then in order within each run.
        foreach (var value in src)
        {
            ret.AddRange(value.characters);
        }

        return ret;
    }

    /// <summary>
    /// Splits the run into lines that fit the maximum width.
    /// </summary>
    public static System.Collections.Generic.List<TextRun2> SplitToFit(TextRun2 src, Aspose.PSD.Size maxWidth)
    {
        System.Collections.Generic.List<TextLayoutInfo> characters = 
            ItemHelper.Copy(src.characters);

        System.Collections.Generic.List<TextRun2> wrappedLines = new System.Collections.Generic.List<TextRun2>();

        // A run with zero or one character, or one that may not wrap, is returned unchanged as the
        // only line.
        if (src.characters.Count <= 1 || !src.canWrap)
        {
            wrappedLines.Add(src);
            return wrappedLines;
        }

        int width = 0;
        for (int i = 0; i < characters.Count; i++)
        {
            int firstPos = src.firstCharPos + i;

            var cur = characters[i];
            // The line breaks before the character that pushes the rounded total past
            // maxWidth.Width. With widths 4, 4, 4 and a maximum of 10, the third character brings
            // the total to 12, giving the lines [4, 4] and [4].
            width += cur.GetRoundedWidth();
            // The first character always stays on its line, even if it is too wide.
            if (width > maxWidth.Width && i != 0)
            {
                TextRun2 wrapped = new TextRun2(
                    characters.GetRange(0, i),
                    0,
                    true);

                // The remainder starts at firstCharPos + i and is split recursively. Every line
                // keeps at least one character, so the recursion ends.
                characters.RemoveRange(0, i);

                TextRun2 unwrapped = new TextRun2(
                    characters,
                    firstPos,
                    true);

                var wrappedLines1 =
                    SplitToFit(unwrapped, maxWidth);

                wrappedLines.Add(wrapped);
                wrappedLines.AddRange(wrappedLines1);

                return wrappedLines;
            }
        }
        wrappedLines.Add(src);
        return wrappedLines;
    }

    /// <summary>
    /// Calculates the baseline.
    /// </summary>
    /// <returns>The int32.</returns>
    private int CalculateBaseline()
    {
        double sum = 0;
        foreach (var item in characters)
        {
            sum += item.GetRotation();
        }
        return (int)sum + 1;
    }

    /// <summary>
    /// Calculates the width.
    /// </summary>
    /// <returns>The single.</returns>
    private float CalculateWidth()
    {
        float maxWidth = 0;
        foreach (var item in characters)
        {
            // The sum uses rounded character widths, so it can differ from the sum of the exact
            // widths.
            maxWidth += item.GetRoundedWidth();
        }
        return maxWidth;
    }

    /// <summary>
    /// Calculates the width up to the last non-blank character.
    /// </summary>
    /// <returns>The int32.</returns>
    private int CalculateTrailingWidth()
    {
        int maxBottomSkip = 0;
        bool sp = false;
        // The scan runs from the end. Trailing whitespace is skipped until the first non-blank
        // character, and after that every character counts, inner spaces included. "ab  " with
        // widths of 5 each gives 10, and an all-blank run gives 0.
        for (int i = characters.Count - 1; i >= 0; i--)
        {
            var item = characters[i];
            if (!ItemHelper.IsWhiteSpace(item) || sp)
            {
                maxBottomSkip = maxBottomSkip + item.GetRoundedWidth();
                sp = true;
            }
        }
        return maxBottomSkip;
    }
}
