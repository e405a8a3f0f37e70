/// <summary>
/// A format entry whose IndexOf ignores its argument and always returns 0. Its Accept sets the
/// container's indent to 1 and opens it before notifying the container's context.
/// </summary>
internal sealed class MarkerEntry : NumericFormatBase
{      
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return ResourceStrings2.GetString(-922796960);
    }

    public override int IndexOf(string value)
    {
        return 0;
    }

    public override void Accept(IDocumentState container)
    {
        container.SetIndent(1);
        container.Open();
        container.GetContext().__n86890645cde1b5b6789cf99c();
    }

    public override string ToString()
    {
        return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922796937);
    }
}
