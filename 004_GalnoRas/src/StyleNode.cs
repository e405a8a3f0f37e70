using System;
using System.IO;

/// <summary>
/// Base of a node of the style tree.
/// </summary>
internal abstract class StyleNode : ITextExporter, IResultHolder
{
    #region Fields


    /// <summary>
    /// Tree node that holds this instance.
    /// </summary>
    internal readonly TreeNode7<StyleNode> treeNode;


    /// <summary>
    /// Document that owns this node.
    /// </summary>
    protected HtmlDom owner;


    /// <summary>
    /// Depth of this node in the tree.
    /// </summary>
    protected byte depth;

    #endregion


    #region Constructors


    /// <summary>
    /// Initializes a new instance of the <see cref="StyleNode"/> class.
    /// </summary>
    /// <param name="node">Tree node that holds this instance.</param>
    internal StyleNode(TreeNode7<StyleNode> node)
    {
        if (node == null)
        {
            throw new ArgumentNullException("node");
        }

        this.treeNode = node;
        // Depth is 1 when the holder has no parent value, otherwise one more than the depth of the
        // value its parent holds.
        TreeNode7<StyleNode> parentNode = this.treeNode.GetParent();
        if (parentNode == null || parentNode.GetValue() == null)
        {
            this.depth = 1;
        }
        else
        {
            // The byte arithmetic wraps past 255 rather than failing in an unchecked context.
            this.depth = (byte)(parentNode.GetValue().depth + 1);
        }

        // From here on, navigation through this tree node yields this instance.
        this.treeNode.SetValue(this);
    }

    #endregion


    #region Abstract Members


    /// <summary>
    /// Exports the node as text.
    /// </summary>
    public abstract string Export(RenderSettings6 settings);


    /// <summary>
    /// Exports the node as text into the writer.
    /// </summary>
    public abstract void ExportTo(RenderSettings6 settings, TextWriter writer);


    /// <summary>
    /// Gets the CSS text of the node.
    /// </summary>
    public abstract string ToCssText();

    #endregion


    #region Navigation


    /// <summary>
    /// Gets the parent element.
    /// </summary>
    public virtual ParentElement GetParent()
    {
        TreeNode7<StyleNode> parent = this.treeNode.GetParent();
        if (parent == null)
        {
            return null;
        }

        // Assumes every parent tree node holds a ParentElement; any other value type throws
        // InvalidCastException.
        return (ParentElement)parent.GetValue();
    }


    /// <summary>
    /// Gets the previous sibling.
    /// </summary>
    public virtual StyleNode GetPreviousSibling()
    {
        if (this.treeNode.GetPreviousSibling() == null)
        {
            return null;
        }

        return this.treeNode.GetPreviousSibling().GetValue();
    }


    /// <summary>
    /// Gets the next sibling.
    /// </summary>
    public virtual StyleNode GetNextSibling()
    {
        if (this.treeNode.GetNextSibling() == null)
        {
            return null;
        }

        return this.treeNode.GetNextSibling().GetValue();
    }


    /// <summary>
    /// Gets the nearest previous sibling that is a <see cref="CssNodeBase"/>.
    /// </summary>
    public virtual CssNodeBase GetPreviousValue()
    {
        // Skips siblings whose value is not a CssNodeBase, including null values.
        for (TreeNode7<StyleNode> sibling = this.treeNode.GetPreviousSibling(); sibling != null; sibling = sibling.GetPreviousSibling())
        {
            CssNodeBase value = sibling.GetValue() as CssNodeBase;
            if (value != null)
            {
                return value;
            }
        }

        return null;
    }


    /// <summary>
    /// Gets the nearest next sibling that is a <see cref="CssNodeBase"/>.
    /// </summary>
    public virtual CssNodeBase GetNextValue()
    {
        for (TreeNode7<StyleNode> sibling = this.treeNode.GetNextSibling(); sibling != null; sibling = sibling.GetNextSibling())
        {
            CssNodeBase value = sibling.GetValue() as CssNodeBase;
            if (value != null)
            {
                return value;
            }
        }

        return null;
    }

    #endregion


    #region State


    /// <summary>
    /// Gets the depth of this node.
    /// </summary>
    public byte GetDepth()
    {
        return this.depth;
    }


    /// <summary>
    /// Returns this instance as the given node type.
    /// </summary>
    public virtual T As<T>() where T : CssNodeBase
    {
        // A direct cast: it throws InvalidCastException when this node is not a T.
        return (T)(object)this;
    }


    /// <summary>
    /// Gets a value indicating whether this node has an owner.
    /// </summary>
    public virtual bool HasOwner()
    {
        return this.owner != null;
    }


    /// <summary>
    /// Gets the owner of this node.
    /// </summary>
    public virtual HtmlDom GetOwner()
    {
        return this.owner;
    }


    /// <summary>
    /// Detaches this node from the tree and clears the owner of its subtree.
    /// </summary>
    public virtual void Remove()
    {
        this.treeNode.Detach();
        // A parent depth of 0 makes the detached node depth 1 and its descendants 2, 3 and so on.
        this.SetOwnerRecursive(this, null, 0);
    }


    /// <summary>
    /// Gets a value indicating whether this node is the only node.
    /// </summary>
    public bool IsFlagged()
    {
        return this.treeNode.IsOnlyNode();
    }


    TreeNode7<StyleNode> IResultHolder.Result()
    {
        return this.treeNode;
    }


    void IResultHolder.SetResult(HtmlDom value)
    {
        this.owner = value;
    }


    /// <summary>
    /// Sets the owner and depth of the subtree.
    /// </summary>
    protected void SetOwnerRecursive(StyleNode rootOfSubtree, HtmlDom newOwner, byte parentDepth)
    {
        if (rootOfSubtree == null)
        {
            throw new ArgumentNullException("rootOfSubtree");
        }

        // Children receive newDepth as their parent depth, so every level below is one deeper.
        byte newDepth = (byte)(parentDepth + 1);
        rootOfSubtree.owner = newOwner;
        rootOfSubtree.depth = newDepth;
        ParentElement parent = rootOfSubtree as ParentElement;
        if (parent != null)
        {
            foreach (StyleNode child in parent.Children())
            {
                this.SetOwnerRecursive(child, newOwner, newDepth);
            }
        }
    }


    /// <summary>
    /// Sets the owner of the subtree.
    /// </summary>
    internal static void SetOwner(StyleNode rootOfSubtree, HtmlDom newOwner)
    {
        // Unlike SetOwnerRecursive, this leaves the depth of every node unchanged.
        rootOfSubtree.owner = newOwner;
        ParentElement parent = rootOfSubtree as ParentElement;
        if (parent != null)
        {
            foreach (StyleNode child in parent.Children())
            {
                SetOwner(child, newOwner);
            }
        }
    }

    #endregion
}
