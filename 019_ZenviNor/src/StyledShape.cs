/*
 * Holds shape parameters and converts them to and from a PropertyDictionary whose keys are
 * resource strings. The constructor first sets empty arrays and an empty property map. Given a
 * source, Load then overwrites only the entries that are present and have a usable type, so
 * missing or mistyped entries keep their defaults. BuildPropertyMap adds every field to the base
 * class's map and stores each child as its own property map. Load rebuilds children through
 * ShapeExtensions2.CreateHandler.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Shape parameters that can be stored in and restored from a property dictionary.
/// </summary>
internal sealed class StyledShape : SerializableParameterBase
{
    /// <summary>
    /// Both brushes are written and loaded as raw TypedValue with no type check, and they stay null
    /// unless a source supplies them.
    /// </summary>
    private TypedValue primaryBrush;
    private TypedValue secondaryBrush;
    /// <summary>
    /// The class is sealed and its setters are called only from the constructor and Load with new
    /// arrays, so the array fields are never null; BuildPropertyMap relies on that when it reads
    /// their lengths.
    /// </summary>
    private int[] pointIndexes;
    private Dictionary<string, TypedValue> properties;
    /// <summary>
    /// Stays null unless loaded. BuildPropertyMap leaves it out when null or empty, so an empty
    /// label reads back as null.
    /// </summary>
    private string label;
    private int width;
    private int height;
    private int depth;
    private SerializableParameterBase[] children;
    private int[] codes;
    private int flags;

    /// <summary>
    /// The key strings are read once per instance. BuildPropertyMap and Load must use the same key
    /// field for each value, or a written value will not load back.
    /// </summary>
    private readonly string flagsKey = ResourceStrings2.GetString(-923444756);
    private readonly string codesKey = ResourceStrings2.GetString(-923356813);
    private readonly string childrenKey = ResourceStrings2.GetString(-923444739);
    private readonly string depthKey = ResourceStrings2.GetString(-923444788);
    private readonly string heightKey = ResourceStrings2.GetString(-923444770);
    private readonly string widthKey = ResourceStrings2.GetString(-923444817);
    private readonly string labelKey = ResourceStrings2.GetString(-923444815);
    private readonly string propertiesKey = ResourceStrings2.GetString(-923444864);
    private readonly string pointIndexesKey = ResourceStrings2.GetString(-923444843);
    private readonly string secondaryBrushKey = ResourceStrings2.GetString(-923444889);
    private readonly string primaryBrushKey = ResourceStrings2.GetString(-923444886);

    /// <summary>
    /// Defaults are set before Load runs, so any entry Load skips leaves an empty array or map
    /// rather than null; the base constructor receives the same source first.
    /// </summary>
    internal StyledShape(PropertyDictionary source = null) : base(source)
    {
        SetCodes(Array.Empty<int>());
        SetPointIndexes(Array.Empty<int>());
        SetChildren(Array.Empty<SerializableParameterBase>());
        SetProperties(new Dictionary<string, TypedValue>());
        if (source != null)
        {
            Load(source);
        }
    }

    /// <summary>
    /// Returns 0 as the version number of this parameter layout.
    /// </summary>
    internal override int GetVersion()
    {
        return 0;
    }

    protected internal TypedValue GetPrimaryBrush()
    {
        return this.primaryBrush;
    }

    protected void SetPrimaryBrush(TypedValue value)
    {
        this.primaryBrush = value;
    }

    protected internal TypedValue GetSecondaryBrush()
    {
        return this.secondaryBrush;
    }

    protected void SetSecondaryBrush(TypedValue value)
    {
        this.secondaryBrush = value;
    }

    protected internal int[] GetPointIndexes()
    {
        return this.pointIndexes;
    }

    protected void SetPointIndexes(int[] value)
    {
        this.pointIndexes = value;
    }

    protected internal Dictionary<string, TypedValue> GetProperties2()
    {
        return this.properties;
    }

    protected void SetProperties(Dictionary<string, TypedValue> value)
    {
        this.properties = value;
    }

    protected internal string GetLabel2()
    {
        return this.label;
    }

    protected void SetLabel2(string value)
    {
        this.label = value;
    }

    protected internal int GetWidth2()
    {
        return this.width;
    }

    protected void SetWidth2(int value)
    {
        this.width = value;
    }

    protected internal int GetHeight2()
    {
        return this.height;
    }

    protected void SetHeight2(int value)
    {
        this.height = value;
    }

    protected internal int GetDepth()
    {
        return this.depth;
    }

    protected void SetDepth(int value)
    {
        this.depth = value;
    }

    protected internal SerializableParameterBase[] GetChildren()
    {
        return this.children;
    }

    protected void SetChildren(SerializableParameterBase[] value)
    {
        this.children = value;
    }

    protected internal int[] GetCodes()
    {
        return this.codes;
    }

    protected void SetCodes(int[] value)
    {
        this.codes = value;
    }

    protected internal int GetFlags()
    {
        return this.flags;
    }

    protected void SetFlags(int value)
    {
        this.flags = value;
    }

    protected override PropertyDictionary BuildPropertyMap()
    {
        Dictionary<TypedValue, TypedValue> map;
        // The base map's entries are reused when the base returns a map that unpacks to a
        // dictionary; otherwise the map starts empty. If the base map already holds a key equal to
        // one added below, Dictionary.Add throws ArgumentException.
        PropertyDictionary baseMap = base.BuildPropertyMap();
        if (baseMap == null || !TypedValue.TryGetDictionary(baseMap, out map))
        {
            map = new Dictionary<TypedValue, TypedValue>();
        }

        // The four integer fields are always written, even when they are 0.
        map.Add(new TextValueKey(this.flagsKey), new NumericValue2(GetFlags()));
        map.Add(new TextValueKey(this.depthKey), new NumericValue2(GetDepth()));
        map.Add(new TextValueKey(this.heightKey), new NumericValue2(GetHeight2()));
        map.Add(new TextValueKey(this.widthKey), new NumericValue2(GetWidth2()));
        if (!string.IsNullOrEmpty(GetLabel2()))
        {
            map.Add(new TextValueKey(this.labelKey), new StringValue2(GetLabel2()));
        }

        // Both brushes are added even when null, so their keys are always present.
        map.Add(new TextValueKey(this.secondaryBrushKey), GetSecondaryBrush());
        map.Add(new TextValueKey(this.primaryBrushKey), GetPrimaryBrush());

        // Property names become TextValueKey keys in a new dictionary, which is stored as one
        // nested PropertyDictionary under propertiesKey.
        Dictionary<TypedValue, TypedValue> propertyMap = new Dictionary<TypedValue, TypedValue>();
        foreach (KeyValuePair<string, TypedValue> pair in GetProperties2())
        {
            propertyMap.Add(new TextValueKey(pair.Key), pair.Value);
        }

        map.Add(new TextValueKey(this.propertiesKey), new PropertyDictionary(propertyMap));

        // Codes become a typed array with one NumericValue2 per element; an empty array is still
        // written.
        TypedValue[] items = new TypedValue[GetCodes().Length];
        for (int i = 0; i < GetCodes().Length; i++)
        {
            items[i] = new NumericValue2(GetCodes()[i]);
        }

        map.Add(new TextValueKey(this.codesKey), new ArrayValue(items));

        // Each child is stored as its own property map. A null child element, which Load can leave
        // behind, is stored as a null entry.
        items = new TypedValue[GetChildren().Length];
        for (int i = 0; i < GetChildren().Length; i++)
        {
            items[i] = GetChildren()[i]?.GetProperties();
        }

        map.Add(new TextValueKey(this.childrenKey), new ArrayValue(items));

        // Point indexes are written the same way as codes.
        items = new TypedValue[GetPointIndexes().Length];
        for (int i = 0; i < GetPointIndexes().Length; i++)
        {
            items[i] = new NumericValue2(GetPointIndexes()[i]);
        }

        map.Add(new TextValueKey(this.pointIndexesKey), new ArrayValue(items));
        return new PropertyDictionary(map);
    }

    /// <summary>
    /// Fills fields from a source map. Each entry is applied only if its key is present and its
    /// value converts, so a partial source changes only what it contains.
    /// </summary>
    private void Load(PropertyDictionary source)
    {
        Dictionary<TypedValue, TypedValue> map;
        // The source fails in two ways: it does not unpack to a dictionary, or it unpacks to null.
        // Both throw the same exception message.
        if (!TypedValue.TryGetDictionary(source, out map))
        {
            throw new Exception(ResourceStrings2.GetString(-923451632));
        }

        if (map == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923451632));
        }

        TypedValue value;
        int number;
        // Each integer field is set only when the key exists and the value converts to int;
        // otherwise it keeps its current value, 0 after construction.
        if (map.TryGetValue(new TextValueKey(this.flagsKey), out value) && TypedValue.TryGetInt(value, out number))
        {
            SetFlags(number);
        }

        if (map.TryGetValue(new TextValueKey(this.depthKey), out value) && TypedValue.TryGetInt(value, out number))
        {
            SetDepth(number);
        }

        if (map.TryGetValue(new TextValueKey(this.heightKey), out value) && TypedValue.TryGetInt(value, out number))
        {
            SetHeight2(number);
        }

        if (map.TryGetValue(new TextValueKey(this.widthKey), out value) && TypedValue.TryGetInt(value, out number))
        {
            SetWidth2(number);
        }

        string text;
        if (map.TryGetValue(new TextValueKey(this.labelKey), out value) && TypedValue.TryGetString(value, out text))
        {
            SetLabel2(text);
        }

        // Brushes are taken as they are, whatever kind of TypedValue is stored.
        if (map.TryGetValue(new TextValueKey(this.secondaryBrushKey), out value))
        {
            SetSecondaryBrush(value);
        }

        if (map.TryGetValue(new TextValueKey(this.primaryBrushKey), out value))
        {
            SetPrimaryBrush(value);
        }

        TypedValue[] items;
        // A present array replaces the default with one of the same length. Elements that are not
        // ints stay 0, so [3, "x", 5] becomes {3, 0, 5}.
        if (map.TryGetValue(new TextValueKey(this.codesKey), out value) && TypedValue.TryGetArray(value, out items) && items != null)
        {
            SetCodes(new int[items.Length]);
            for (int i = 0; i < items.Length; i++)
            {
                int code;
                if (TypedValue.TryGetInt(items[i], out code))
                {
                    GetCodes()[i] = code;
                }
            }
        }

        if (map.TryGetValue(new TextValueKey(this.pointIndexesKey), out value) && TypedValue.TryGetArray(value, out items) && items != null)
        {
            SetPointIndexes(new int[items.Length]);
            for (int i = 0; i < items.Length; i++)
            {
                if (TypedValue.TryGetInt(items[i], out number))
                {
                    GetPointIndexes()[i] = number;
                }
            }
        }

        if (map.TryGetValue(new TextValueKey(this.childrenKey), out value) && TypedValue.TryGetArray(value, out items) && items != null)
        {
            // Elements that are not PropertyDictionary leave a null slot. The others are rebuilt
            // by CreateHandler with an empty name.
            SetChildren(new SerializableParameterBase[items.Length]);
            for (int i = 0; i < items.Length; i++)
            {
                PropertyDictionary child = items[i] as PropertyDictionary;
                if (child != null)
                {
                    GetChildren()[i] = ShapeExtensions2.CreateHandler(string.Empty, child);
                }
            }
        }

        Dictionary<TypedValue, TypedValue> propertyMap;
        // A present dictionary replaces the whole property map. Entries whose key is not a string
        // are dropped, and two keys that give the same string make Add throw ArgumentException.
        if (map.TryGetValue(new TextValueKey(this.propertiesKey), out value) && TypedValue.TryGetDictionary(value, out propertyMap) && propertyMap != null)
        {
            SetProperties(new Dictionary<string, TypedValue>());
            foreach (KeyValuePair<TypedValue, TypedValue> pair in propertyMap)
            {
                if (TypedValue.TryGetString(pair.Key, out text))
                {
                    GetProperties2().Add(text, pair.Value);
                }
            }
        }
    }
}
