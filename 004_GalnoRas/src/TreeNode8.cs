/*
 * Represents a named tree node with a depth, an enabled flag, attribute and annotation sets, a
 * parent link and a child list. AddChild keeps the parent links in step with the child list.
 * ToFormattedString renders the subtree as nested braces, and DeepClone rebuilds the whole subtree
 * with fresh child lists.
 */
using System.Collections;

internal sealed class TreeNode8
{
    protected IList Children;
    protected int Depth;
    protected IItemCollection2 Attributes;
    protected TreeNode8 Parent;
    protected IItemCollection2 Annotations;
    protected string Name;
    protected bool IsEnabled;

    public TreeNode8(IList children, int depth, IItemCollection2 attributes, TreeNode8 parent, IItemCollection2 annotations, string name, bool isEnabled)
    {
        // A null children argument becomes an empty list, so Children is never null here and
        // HasChildren and the loops can use it directly.
        if (children == null)
        {
            Children = EnvironmentHelpers.NewList();
        }
        else
        {
            Children = EnvironmentHelpers.ListFromCollection(children);
        }

        Depth = depth;
        Attributes = attributes;
        Parent = parent;
        Annotations = annotations;
        Name = name;
        IsEnabled = isEnabled;
    }

    public int GetDepth()
    {
        return Depth;
    }

    public IEnumerable GetChildren()
    {
        return new EnumerableWrapper(Children);
    }

    public bool IsEnabledValue()
    {
        return IsEnabled;
    }

    public void SetEnabled(bool value)
    {
        IsEnabled = value;
    }

    public IItemCollection2 GetAnnotations()
    {
        // Each call returns a new ObjectSet built from the stored annotations, in the same way as
        // GetAttributes.
        return new ObjectSet((IEnumerable)Annotations);
    }

    public string GetName()
    {
        return Name;
    }

    public bool HasChildren()
    {
        return !(Children.Count == 0);
    }

    public IItemCollection2 GetAttributes()
    {
        return new ObjectSet((IEnumerable)Attributes);
    }

    public void SetAttributes(IItemCollection2 value)
    {
        Attributes = new ObjectSet((IEnumerable)value);
    }

    public TreeNode8 GetParent()
    {
        return Parent;
    }

    public void SetParent(TreeNode8 value)
    {
        Parent = value;
    }

    public void AddChild(TreeNode8 child)
    {
        // Setting the parent before adding the child keeps the child's Parent pointing at this
        // node.
        child.SetParent(this);
        Children.Add(child);
    }

    public void RemoveChild(TreeNode8 child)
    {
        Children.Remove(child);
    }

    public override string ToString()
    {
        return ToFormattedString("");
    }

    public string ToFormattedString(string indent)
    {
        System.Text.StringBuilder b = new System.Text.StringBuilder();
        b.Append(indent);
        b.Append(Name);
        b.Append(" {");
        b.Append(EnvironmentHelpers.NewLine);
        foreach (TreeNode8 child in Children)
        {
            // Each level adds four spaces of indent. A root a with one child b renders as a {,
            // then b { indented by four spaces, then } indented by four spaces, then }, each on
            // its own line.
            b.Append(child.ToFormattedString(indent + "    "));
        }

        b.Append(indent);
        b.Append('}');
        b.Append(EnvironmentHelpers.NewLine);
        return b.ToString();
    }

    public object Clone()
    {
        return DeepClone();
    }

    public TreeNode8 DeepClone()
    {
        // The clone starts with no parent and an empty child list. Depth is copied unchanged, so
        // cloned subtrees keep their original depths.
        TreeNode8 clone = new TreeNode8(EnvironmentHelpers.NewList(), Depth, new ObjectSet((IEnumerable)Attributes), null, new ObjectSet((IEnumerable)Annotations), Name, IsEnabled);
        foreach (TreeNode8 child in Children)
        {
            TreeNode8 childClone = child.DeepClone();
            childClone.SetParent(clone);
            // AddChild sets the parent again as it appends, which links each cloned child to the
            // new parent.
            clone.AddChild(childClone);
        }

        return clone;
    }
}
