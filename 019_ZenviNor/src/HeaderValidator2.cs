/// <summary>
/// Marks the reader as non-primary, and Initialize throws InvalidFormatException unless the source
/// tag is LutAToB.
/// </summary>
internal sealed class HeaderValidator2 : PropertyBlockReader2
{
    public HeaderValidator2()
    {
        this.isPrimary = false;
    }

    protected override void Initialize()
    {
        if (this.source != ColorSpaceTag2.LutAToB)
        {
            throw new InvalidFormatException();
        }
    }
}
