using System.Collections.Generic;

/// <summary>
/// Holds a list of nodes.
/// </summary>
[Label]
internal abstract class ObjectListContainer
{
    #region Fields

    /// <summary>
    /// The list is returned and replaced by reference, so callers share it and may also set it to
    /// null.
    /// </summary>
    private List<INodeBase> items;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ObjectListContainer"/> class.
    /// </summary>
    public ObjectListContainer()
    {
        this.items = new List<INodeBase>();
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <returns></returns>
    public List<INodeBase> GetItems()
    {
        return this.items;
    }

    /// <summary>
    /// Sets the items.
    /// </summary>
    /// <param name="value"></param>
    public void SetItems(List<INodeBase> value)
    {
        this.items = value;
    }
    #endregion
}
