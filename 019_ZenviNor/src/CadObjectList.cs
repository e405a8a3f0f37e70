using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects.Dictionary;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadObjectList : System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject>, ICloneable
{
    /// <summary>
    /// Creates a shallow copy of the collection
    /// </summary>
    /// <returns>A shallow copy of the collection</returns>
    public object Clone()
    {
        var clone = new CadObjectList();
        foreach (var item in this)
        {
            clone.Add(item);
        }
        return clone;
    }

    /// <summary>
    /// Moves dictionary variables out of the flat list and under the dictionary named by their
    /// SoftOwner handle.
    /// </summary>
    public void LinkDictionaryVariables()
    {
        // DICTIONARYVAR can't be in list and have SoftOwner with reference to other object
        var dVarList = FindAll(t => t is CadDictionaryVar);
        RemoveAll(t => t is CadDictionaryVar);
        Dictionary<string, CadDictionary> dictsListByName = new Dictionary<string, CadDictionary>();
        foreach (var item in this)
        {
            // Handles are matched without regard to case; for a duplicate handle, the first
            // dictionary wins.
            if (item is CadDictionary && !dictsListByName.ContainsKey(item.ObjectHandle.ToLower()))
            {
                dictsListByName.Add(item.ObjectHandle.ToLower(), (CadDictionary)item);
            }
        }

        foreach (CadDictionaryVar dVar in dVarList)
        {
            CadDictionary owner;
            // Variables with no owner or an unknown owner are dropped from the list and attached
            // nowhere.
            if (dVar.SoftOwner != null && dictsListByName.TryGetValue(dVar.SoftOwner.ToLower(), out owner))
            {
                owner.ChildObjects.Add(dVar);
            }
        }
    }
}
