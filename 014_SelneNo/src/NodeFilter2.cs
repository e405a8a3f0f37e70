/// <summary>
/// Picks a font from a scanner either by family name or by zero-based position, depending on which
/// setters were called; both criteria may be active at once.
/// </summary>
internal sealed class NodeFilter2 : IConverterFactory
{
    private string name;
    private bool hasName;
    private int index;
    private bool hasIndex;

    public NodeFilter2(string name)
    {
        SetName(name);
    }

    public NodeFilter2(int index)
    {
        SetIndex(index);
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string name)
    {
        this.name = name;
        hasName = true;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int index)
    {
        this.index = index;
        hasIndex = true;
    }

    /// <summary>
    /// Returns the first font, in enumeration order, that matches either criterion, or null when
    /// none does.
    /// </summary>
    public FontFile Select(FileScannerBase scanner)
    {
        int position = 0;
        foreach (FontFile font in scanner.GetFonts())
        {
            if (hasName && font.GetFamilyNameText() == name)
            {
                return font;
            }

            if (hasIndex && position == index)
            {
                return font;
            }

            position++;
        }

        return null;
    }
}
