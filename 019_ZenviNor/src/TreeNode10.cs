using System;
using System.Collections.Generic;

/// <summary>
/// Generated Hierarchy tree node.
/// </summary>
[Serializable]
public sealed class TreeNode10
{
    public readonly string Name;
    public TreeNode10 Parent;
    public List<TreeNode10> Children;
    public List<int> Values;
    public Matrix42 Transform = Matrix42.Identity();

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNode10"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="parent">The parent.</param>
    public TreeNode10(string name, TreeNode10 parent = null)
    {
        Name = name;
        Parent = parent;
        Transform = Matrix42.Identity();
        Children = new List<TreeNode10>();
        Values = new List<int>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNode10"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="transform">The transform.</param>
    /// <param name="parent">The parent.</param>
    public TreeNode10(string name, Matrix42 transform, TreeNode10 parent = null)
        : this(name, parent)
    {
        Transform = transform;
    }

    /// <summary>
    /// Determines whether this instance has children.
    /// </summary>
    /// <returns><c>true</c> if this instance has children; otherwise, <c>false</c>.</returns>
    public bool HasChildren()
    {
        if (Children != null)
        {
            return Children.Count > 0;
        }

        return false;
    }

    /// <summary>
    /// Determines whether this instance has values.
    /// </summary>
    /// <returns><c>true</c> if this instance has values; otherwise, <c>false</c>.</returns>
    public bool HasValues()
    {
        if (Values != null)
        {
            return Values.Count > 0;
        }

        return false;
    }
}
