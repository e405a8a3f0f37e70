/// <summary>
/// This class represents a tag in an XMP block
/// </summary>
internal sealed class TreeNode4
{
    private string name;

    private int level;

    private object value;

    /// <summary>
    /// Starts empty; SetChildren can replace it, including with null.
    /// </summary>
    private System.Collections.Generic.List<TreeNode4> children = new System.Collections.Generic.List<TreeNode4>();

    /// <summary>
    /// Gets the name of the tag.
    /// </summary>
    /// <value>The name of the tag.</value>
    public string GetName()
    {
        return this.name;
    }
    
    public void SetName(string value)
    {
        this.name = value;
    }

    /// <summary>
    /// Gets the depth of the tag relative to the root element.
    /// </summary>
    /// <value>The depth.</value>
    public int GetLevel()
    {
        return this.level;
    }

    public void SetLevel(int value)
    {
        this.level = value;
    }

    /// <summary>
    /// Gets the value of the tag.
    /// </summary>
    /// <value>The value.</value>
    public object GetValue()
    {
        return this.value;
    }

    public void SetValue(object value)
    {
        this.value = value;
    }

    /// <summary>
    /// Gets the children.
    /// </summary>
    /// <value>The children.</value>
    public System.Collections.Generic.List<TreeNode4> GetChildren()
    {
        return this.children;
    }
    
    public void SetChildren(System.Collections.Generic.List<TreeNode4> value)
    {
        this.children = value;
    }
}
