/*
 * CAD entity that keeps names and values as parallel lists, where names[i] belongs to values[i].
 * It also has short color and line-weight properties, created through CadAttributeFactory with
 * codes 280 and 281. Lookups scan the names in order, while removal matches on the values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal abstract partial class NamedEntityBase : CadEntity8
{
    private List<string> names;

    public NamedEntityBase()
    {
        names = new List<string>();
        values = new List<CadStringEntry>();
        // Both properties are created with the same StringTable default.
        colorProperty = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad280, this, StringTable.GetString(1522676276));
        lineWeightProperty = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad281, this, StringTable.GetString(1522676276));
    }

    public short GetColorIndex()
    {
        return colorProperty.GetValue52();
    }

    public void SetColorIndex(short value)
    {
        colorProperty.SetValue(value);
    }

    public short GetLineWeightIndex()
    {
        return lineWeightProperty.GetValue52();
    }

    public void SetLineWeightIndex(short value)
    {
        lineWeightProperty.SetValue(value);
    }

    public List<string> GetNames()
    {
        return names;
    }

    /// <summary>
    /// SetNames and SetValues replace a list without checking its length; the two lists must stay
    /// the same length for lookups to stay aligned.
    /// </summary>
    public void SetNames(List<string> value)
    {
        names = value;
    }

    public List<CadStringEntry> GetValues()
    {
        return values;
    }

    public void SetValues(List<CadStringEntry> value)
    {
        values = value;
    }

    [System.Runtime.CompilerServices.IndexerName("Entry")]
    public CadStringEntry this[string name]
    {
        get
        {
            CadStringEntry val;

            if (TryGetValue(name, out val))
            {
                return val;
            }

            throw new KeyNotFoundException();
        }
    }

    public bool TryGetValue(string key, out CadStringEntry value)
    {
        if (key == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522673056));
        }

        value = null;

        // This is a linear scan, so with duplicate names the first match wins.
        for (int i = 0; i < names.Count; i++)
        {
            if (names[i] == key)
            {
                value = values[i];
                return true;
            }
        }

        return false;
    }

    public void RemoveByName(string name)
    {
        List<int> list = new List<int>();

        for (int i = 0; i < values.Count; i++)
        {
            // Matches on each entry's value text, not on the names list.
            if (values[i].GetValue52() == name)
            {
                list.Add(i);
            }
        }

        // Indices are removed from highest to lowest so earlier removals do not shift later ones;
        // matches at 1 and 3 remove 3 first, then 1.
        list.Reverse();

        foreach (int j in list)
        {
            names.RemoveAt(j);
            values.RemoveAt(j);
        }
    }
}
