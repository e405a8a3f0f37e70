/*
 * A string token that spans an index range. Its text lives in one table shared by every instance,
 * and the instance keeps only the id that table assigns. GetText looks the text up by that id on
 * each call.
 */
using System;

internal sealed class EncodedString : IndexRange2
{
    private static readonly ResourceTable3 table = new ResourceTable3();

    private int id = -1;

    public EncodedString(string text, int start, int end)
        : base(start, end)
    {
        SetText(text);
    }

    public string GetText()
    {
        return table.GetString(id);
    }

    public void SetText(string text)
    {
        table.GetOrAddId(text, out id);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override StepTokenKind CreateHandle()
    {
        return StepTokenKind.String;
    }

    public override string ToString()
    {
        // The text is wrapped between two copies of the same resource string.
        return ResourceStrings2.GetString(-923333390) + GetText() + ResourceStrings2.GetString(-923333390);
    }
}
