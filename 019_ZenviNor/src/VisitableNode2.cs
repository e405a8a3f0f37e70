/*
 * A clipped drawable holding one LinkTarget value, with a visit step that wraps the base visit.
 */
using System;

[Serializable]
internal class VisitableNode2 : ClippedDrawable, IValueHolder3
{
    #region Fields

    private LinkTarget target;

    #endregion

    #region Methods

    internal override void Visit(VisualNode node)
    {
        // Runs when enabled or when the visitor node is a leaf. This node is added to the visitor
        // for the duration of the base visit, then removed.
        if (IsEnabled() || node.IsLeaf())
        {
            node.Add4(this);
            base.Visit(node);
            node.Remove4(this);
        }
    }

    public virtual LinkTarget GetValue()
    {
        return target;
    }

    public virtual void SetValue(LinkTarget value)
    {
        target = value;
    }

    /// <summary>
    /// A shallow copy, so the clone shares the same LinkTarget reference.
    /// </summary>
    public VisitableNode2 Duplicate()
    {
        return MemberwiseClone() as VisitableNode2;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922790635), GetCurrent());
    }

    #endregion
}
