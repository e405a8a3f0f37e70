/// <summary>
/// Line that holds a single count value.
/// </summary>
internal sealed class CountLine : NumericFormatBase
{
    /// <summary>
    /// Set by IndexOf when a line is parsed or by SetCount, and written back by ToString.
    /// </summary>
    private int count;

    public override string GetName()
    {
        return ResourceStrings2.GetString(-922796673);
    }

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.count = value;
    }

    public override int IndexOf(string line)
    {
        // The number is taken from after the first space, and a line with no space is parsed
        // whole, so "Count 12" gives 12. Non-numeric text makes int.Parse throw, and the return is
        // always 0.
        string text = line.Substring(line.IndexOf(' ') + 1).Trim();
        this.count = int.Parse(text);
        return 0;
    }

    public override void Accept(IDocumentState state)
    {
    }

    public override string ToString()
    {
        string template = ResourceStrings2.GetString(-922796721);
        // The count replaces a placeholder in the template text.
        return template.Replace(ResourceStrings2.GetString(-923331296), this.count.ToString());
    }
}
