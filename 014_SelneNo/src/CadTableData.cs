/*
 * Holds three CadPoint values and four lists: short tags, double tags, short values and double
 * values. The constructor creates all seven, so every getter on a new instance returns a non-null
 * object. Each setter stores the given reference as is, so a caller can share a list with this
 * object or replace it with null.
 */
using System.Collections.Generic;

internal sealed partial class CadTableData
{
    private CadPoint firstIndex;

    private CadPoint secondIndex;

    private CadPoint thirdIndex;

    public CadTableData()
    {
        // Each point is a new instance, so the three points are separate objects, not one shared
        // object.
        thirdIndex = new CadPoint();
        firstIndex = new CadPoint();
        secondIndex = new CadPoint();

        shortTags = new List<CadShortEntry>();
        doubleTags = new List<CadDoubleProperty>();
        shortValues = new List<CadShortEntry>();
        doubleValues = new List<CadDoubleProperty>();
    }

    /// <summary>
    /// Returns the live list; adding to or removing from it changes this object's contents.
    /// </summary>
    public List<CadDoubleProperty> GetDoubleValues()
    {
        return doubleValues;
    }

    /// <summary>
    /// Stores the caller's list itself, not a copy, so later changes the caller makes to it show
    /// through GetDoubleValues.
    /// </summary>
    public void SetDoubleValues(List<CadDoubleProperty> value)
    {
        doubleValues = value;
    }

    public List<CadShortEntry> GetShortValues()
    {
        return shortValues;
    }

    public void SetShortValues(List<CadShortEntry> value)
    {
        shortValues = value;
    }

    public List<CadDoubleProperty> GetDoubleTags()
    {
        return doubleTags;
    }

    public void SetDoubleTags(List<CadDoubleProperty> value)
    {
        doubleTags = value;
    }

    public List<CadShortEntry> GetShortTags()
    {
        return shortTags;
    }

    public void SetShortTags(List<CadShortEntry> value)
    {
        shortTags = value;
    }

    public CadPoint GetFirstIndex()
    {
        return firstIndex;
    }

    public void SetFirstIndex(CadPoint value)
    {
        firstIndex = value;
    }

    public CadPoint GetSecondIndex()
    {
        return secondIndex;
    }

    public void SetSecondIndex(CadPoint value)
    {
        secondIndex = value;
    }

    public CadPoint GetThirdIndex()
    {
        return thirdIndex;
    }

    public void SetThirdIndex(CadPoint value)
    {
        thirdIndex = value;
    }
}
