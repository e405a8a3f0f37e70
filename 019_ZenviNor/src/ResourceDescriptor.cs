/// <summary>
/// Immutable holder for three required strings and a flag. The constructor passes first, second and
/// third to BinaryUtil.RequireNonEmpty in that order, each with its own resource message. It stores
/// the values only after all three checks return, and the getters just hand the stored values back.
/// </summary>
internal sealed class ResourceDescriptor
{
    readonly private string firstText;
    readonly private string secondText;
    readonly private string thirdText;
    readonly private bool flagged;

    public ResourceDescriptor(string first, string second, string third, bool flagged)
    {
        BinaryUtil.RequireNonEmpty(first, ResourceStrings2.GetString(-923391418));
        BinaryUtil.RequireNonEmpty(second, ResourceStrings2.GetString(-923391442));
        BinaryUtil.RequireNonEmpty(third, ResourceStrings2.GetString(-923354145));
        firstText = first;
        thirdText = third;
        secondText = second;
        this.flagged = flagged;
    }
    public string FirstText()
    {
        return firstText;
    }
    public string SecondText()
    {
        return secondText;
    }
    public string ThirdText()
    {
        return thirdText;
    }
    public bool IsFlagged()
    {
        return flagged;
    }
}
