/*
 * Named list of CadEntityValue items with an owner position, and a static search for the first
 * item whose code equals an attribute's integer value.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadObjectCollection
{
    private List<CadEntityValue> objects;
    private string name;
    internal IndexedPosition owner;

    public CadObjectCollection()
    {
        SetObjects(new List<CadEntityValue>());
    }

    public List<CadEntityValue> GetObjects()
    {
        return objects;
    }

    /// <summary>
    /// Stores the caller's list itself rather than a copy, so later edits through either reference
    /// are seen by both.
    /// </summary>
    public void SetObjects(List<CadEntityValue> value)
    {
        objects=value;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string value)
    {
        name=value;
    }


    /// <summary>
    /// Returns the first match in list order, or null for a null block, an empty list or no match.
    /// </summary>
    public static CadEntityValue FindObjectByType(CadObjectCollection block, CadEntityAttribute attribute)
    {
        if (block != null && block.GetObjects().Count > 0)
        {
            for (int blockItemIndex = 0; blockItemIndex < block.GetObjects().Count; blockItemIndex++)
            {
                if (block.GetObjects()[blockItemIndex].GetCode() == (int)attribute)
                {
                    return (block.GetObjects())[blockItemIndex];
                }
            }
        }
        return null;
    }
}
