/// <summary>
/// Uses the inherited Notes value as the item's label and returns it unchanged.
/// </summary>
internal sealed class LabelledItem : NodeBase
{
    public string GetLabel()
    {
        string comment = this.Notes;
        return comment;
    }
}
