/*
 * Holds a mutable list of IStyledNode children together with four margins and four BorderLine
 * values, all exposed through plain getters and setters, plus two linear lookups over the
 * children. FindByName matches aliases without regard to case, and ContainsLinkedItem checks
 * whether the GetResult of any FilterableBase child is a given node.
 */
using System.Collections.Generic;

sealed class ContainerNode2 : IBorderLayout
{
    private float marginLeft;
    private float marginTop;
    private float marginRight;
    private float marginBottom;
    private BorderLine leftBorder;
    private BorderLine topBorder;
    private BorderLine rightBorder;
    private BorderLine bottomBorder;
    private List<IStyledNode> children = new List<IStyledNode>();

    public ContainerNode2()
    {
    }

    public List<IStyledNode> GetChildren()
    {
        return this.children;
    }

    public void SetChildren(List<IStyledNode> items)
    {
        // Stores the caller's list reference, so later edits to that list show up here; passing
        // null makes both lookups throw when they read Count.
        this.children = items;
    }

    public IStyledNode FindByName(string name)
    {
        for (int i = 0; i < GetChildren().Count; i++)
        {
            var item = GetChildren()[i];
            // Children with a null or empty alias are skipped, so an empty name never matches. The
            // first match in list order wins, and null is returned when none matches. A null name
            // throws once a child with an alias is reached.
            if (string.IsNullOrEmpty(item.GetAlias()))
            {
                continue;
            }

            // ToLower uses the current culture on both sides of the comparison.
            if (item.GetAlias().ToLower() == name.ToLower())
            {
                return item;
            }
        }

        return null;
    }

    public bool ContainsLinkedItem(IStyledNode node)
    {
        for (int i = 0; i < GetChildren().Count; i++)
        {
            var item = GetChildren()[i];
            if (!(item is FilterableBase))
            {
                continue;
            }

            // Casting both sides to object forces a reference-identity check, so no overloaded ==
            // on the node types is used.
            if ((object)((FilterableBase)item).GetResult() == (object)node)
            {
                return true;
            }
        }

        return false;
    }

    public float GetMarginLeft()
    {
        return marginLeft;
    }

    public void SetMarginLeft(float value)
    {
        this.marginLeft = value;
    }

    public float GetMarginTop()
    {
        return marginTop;
    }

    public void SetMarginTop(float value)
    {
        this.marginTop = value;
    }

    public float GetMarginRight()
    {
        return marginRight;
    }

    public void SetMarginRight(float value)
    {
        this.marginRight = value;
    }

    public float GetMarginBottom()
    {
        return marginBottom;
    }

    public void SetMarginBottom(float value)
    {
        this.marginBottom = value;
    }

    public BorderLine GetLeftBorder()
    {
        return leftBorder;
    }

    public void SetLeftBorder(BorderLine value)
    {
        this.leftBorder = value;
    }

    public BorderLine GetTopBorder()
    {
        return topBorder;
    }

    public void SetTopBorder(BorderLine value)
    {
        topBorder = value;
    }

    public BorderLine GetRightBorder()
    {
        return rightBorder;
    }

    public void SetRightBorder(BorderLine value)
    {
        rightBorder = value;
    }

    public BorderLine GetBottomBorder()
    {
        return bottomBorder;
    }

    public void SetBottomBorder(BorderLine value)
    {
        bottomBorder = value;
    }
}
