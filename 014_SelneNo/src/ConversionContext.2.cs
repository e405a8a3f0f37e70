/// <summary>
/// Groups public fields for one conversion; mode starts as NameCategory.Default and the others as
/// null.
/// </summary>
[Label]
internal sealed class ConversionContext
{
    public string label;
    public TableRecord source;
    public CadEntityProperties target;
    public Layout owner;
    public NameCategory mode = NameCategory.Default;

    public ConversionContext()
    {
    }
}
