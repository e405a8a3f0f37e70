/*
 * Holds one integer parsed from command text and passes it to the document state as the depth when
 * it lies in 0 to 32767. The value -1 means unset.
 */
#pragma warning disable

internal sealed class DepthCommand : NumericFormatBase
{private int index;
public DepthCommand()
    {
        index = -1;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922802941);
    }
    public int GetIndex()
    {
        return index;
    }
    public void SetIndex(int value)
    {
        index = value;
    }
    public override int IndexOf(string text)
    {
        // Drops the first two characters and the last one before parsing, so a five-character text
        // keeps characters 2 and 3. Shorter or non-numeric text throws.
        index = int.Parse(text.Substring(2, text.Length - 1 - 2));
        return 0;
    }
    public override void Accept(IDocumentState state)
    {
        if (index >= 0 && index <= 32767)
        {
            state.SetDepth(index);
        }
    }
    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922802935).Replace(ResourceStrings2.GetString(-923331296), index.ToString());
    }
}
