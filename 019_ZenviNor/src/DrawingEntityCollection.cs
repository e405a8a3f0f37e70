using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZenviNor;

/// <summary>
/// Entity 3D Collection.
/// </summary>
sealed partial class DrawingEntityCollection : ICollection<IDrawingEntity>
{
    #region Fields and Constants
    private readonly ICollection<TreeNode10> _dxfEntites;

    private readonly ICollection<IDrawingEntity> _userEntities;
    #endregion

    #region Constructors

    /// <summary>
    /// Constructor DrawingEntityCollection.
    /// </summary>
    public DrawingEntityCollection(ICollection<TreeNode10> dxfEntites)
    {
        _dxfEntites = dxfEntites;
        _userEntities = new List<IDrawingEntity>();
    }
    #endregion

    #region IEnumerable Impl

    /// <summary>
    /// Returns an enumerator that enumerates entities
    /// </summary>
    /// <returns>Returns an enumerator that enumerates entities</returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    #endregion

    #region ICollection<> impl

    /// <summary>
    /// Adds new entity to collection
    /// </summary>
    /// <param name="item">Entity to Add.</param>
    public void Add(IDrawingEntity item)
    {
        this._userEntities.Add(item);
    }

    /// <summary>
    /// Removes all entities
    /// </summary>
    public void Clear()
    {
        this._dxfEntites.Clear();
        this._userEntities.Clear();
    }

    /// <summary>
    /// Checks if the entity is a part of collection
    /// </summary>
    /// <param name="item">Entity to check</param>
    /// <returns>True if the entity is a part of collection, false otherwise.</returns>
    public bool Contains(IDrawingEntity item)
    {
        if (!(item is DrawingEntity3D entity))
            return false;
        return this._dxfEntites.Contains(entity._garmenixNode3D) || this._userEntities.Contains(entity);
    }

    /// <summary>
    /// Copies entities collection to array.
    /// </summary>
    /// <param name="array">Target array</param>
    /// <param name="arrayIndex">Index in target array to place the entity.</param>
    public void CopyTo(IDrawingEntity[] array, int arrayIndex)
    {
        foreach (var entity in this)
        {
            array[arrayIndex++] = entity;
        }
    }

    /// <summary>
    /// Removes entity from collection
    /// </summary>
    /// <param name="item">Entity to remove</param>
    /// <returns>True if the entity was removed from collection, false otherwise.</returns>
    public bool Remove(IDrawingEntity item)
    {
        if (!(item is DrawingEntity3D entity))
            return false;
        return this._dxfEntites.Remove(entity._garmenixNode3D) || this._userEntities.Remove(entity);
    }

    /// <summary>
    /// Number of entities in collection
    /// </summary>
    public int Count => this._dxfEntites.Count + this._userEntities.Count;

    /// <summary>
    /// Is collection read only property
    /// </summary>
    public bool IsReadOnly => false;
    #endregion
}
