/*
 * Child-holding element with a fixed enabled flag, a name set at construction and a label that can
 * be changed. Accept brackets the visit of its children with start and end calls, so a visitor
 * sees where the content begins and ends.
 */
using ZenbeMex;
using ZenbeMex.Markup;
internal sealed class FlaggedLabel : ChildHolder
{
    private readonly bool enabled;
    private string label;
    public FlaggedLabel(bool enabled, string name)
    {
        this.enabled = enabled;
        SetName(name);
    }
    public override void Accept(ElementVisitor visitor)
    {
        visitor.VisitFlaggedLabelStart(this);
        base.Accept(visitor);
        visitor.VisitFlaggedLabelEnd(this);
    }
    public bool IsEnabled()
    {
        return enabled;
    }
    public string GetLabel()
    {
        return label;
    }
    public void SetLabel(string value)
    {
        label = value;
    }
}
