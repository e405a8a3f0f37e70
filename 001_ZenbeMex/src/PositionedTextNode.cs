/*
 * A bookmark node that also carries a title, an alias and an integer level, all fixed at
 * construction; visitors reach it through Accept.
 */
using System.Drawing;

internal sealed class PositionedTextNode : BookmarkNode
{
    private readonly string title;
    private readonly string alias;
    private readonly int level;

    public PositionedTextNode(string name, RectangleF bounds, string title, string alias, ColorValue2 color, int level)
        : base(bounds, name, color, ColorValue2.Empty)
    {
        this.title = title;
        this.alias = alias;
        this.level = level;
    }

    public string GetTitle()
    {
        return title;
    }

    public string GetAlias()
    {
        return alias;
    }

    public int GetLevel()
    {
        return level;
    }

    public override void Accept(INodeVisitor2 visitor)
    {
        visitor.VisitPositionedTextNode(this);
    }
}
