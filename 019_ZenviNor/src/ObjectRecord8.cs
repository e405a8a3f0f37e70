using System;
using System.Collections.Generic;

/// <summary>
/// Contains the data of a named record
/// </summary>
[Serializable]
public sealed class ObjectRecord8 
{
    #region Public members

    /// <summary>
    /// The items of the record
    /// </summary>
    public List<Vector33> Items;

    /// <summary>
    /// The metadata of the record
    /// </summary>
    public ShapeCollection Metadata;

    /// <summary>
    /// The links of the record
    /// </summary>
    public List<Vector33> Links;

    /// <summary>
    /// The notes of the record
    /// </summary>
    public List<ColorRgba> Notes;

    /// <summary>
    /// The record name
    /// </summary>
    public string Name = string.Empty;

    /// <summary>
    /// The record index
    /// </summary>
    public int Index = -1;

    #endregion

    #region Constructors

    /// <summary>
    /// All lists and the metadata start empty, so the Has* checks never see null on a newly built
    /// record.
    /// </summary>
    public ObjectRecord8(string name, int index)
    {
        this.Name = name;
        this.Index = index;
        this.Items = new List<Vector33>();
        this.Metadata = new ShapeCollection(0);
        this.Links = new List<Vector33>();
        this.Notes = new List<ColorRgba>();
    }

    /// <summary>
    /// Shallow copy: the clone shares its lists and metadata with the source, so a change made
    /// through one is visible through the other.
    /// </summary>
    private ObjectRecord8(ObjectRecord8 source)
    {
        this.Name = source.Name;
        this.Index = source.Index;
        this.Items = source.Items;
        this.Metadata = source.Metadata;
        this.Links = source.Links;
        this.Notes = source.Notes;
    }

    #endregion

    #region Public methods

    public bool HasItems()
    {
        return this.Items.Count > 0;
    }

    public bool HasMetadata()
    {
        return this.Metadata.GetShapeCount() > 0;
    }

    public bool HasLinks()
    {
        return this.Links.Count > 0;
    }

    public bool HasNotes()
    {
        return this.Notes.Count > 0;
    }

    public bool HasIndex()
    {
        // An index of -1 means the record has no index.
        return this.Index >= 0;
    }

    public ObjectRecord8 Clone()
    {
        return new ObjectRecord8(this);
    }

    #endregion
}
