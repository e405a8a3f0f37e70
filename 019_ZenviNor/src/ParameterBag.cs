/*
 * Builds a typed key/value table from a TreeNode7 and lets lookups fall back to a parent bag. The
 * node's name chooses which content column holds each value, either 3 or 4. Children with one of
 * two accepted names and more than two content items become entries, keyed by column 0 and typed
 * by column 1. Helpers read vectors, optionally scale them, and assemble a NamedSlotRecord
 * material with defaults for anything not found.
 */
using System;
using System.Collections.Generic;

internal sealed partial class ParameterBag
{
    /// <summary>
    /// May be null; TryGetEntry consults it only one level deep.
    /// </summary>
    private readonly ParameterBag parent;
    private readonly Dictionary<string, ValueHolderBase> entries;

    public ParameterBag(TreeNode7 node, ParameterBag parentBag)
    {
        entries = new Dictionary<string, ValueHolderBase>();
        int valueIndex;
        string kind = node.name;
        // Any node name other than the two recognised kinds throws NotSupportedException before
        // any entry is read, so callers must pass only those kinds.
        if (kind == ResourceStrings2.GetString(-923364702))
        {
            valueIndex = 3;
        }
        else if (kind == ResourceStrings2.GetString(-923364025))
        {
            valueIndex = 4;
        }
        else
        {
            throw new NotSupportedException();
        }

        foreach (TreeNode7 item in node.children)
        {
            TreeNode7 current;
            current = item;
            if (current.name == ResourceStrings2.GetString(-923398659) || current.name == ResourceStrings2.GetString(-923394007))
            {
                // At least three items are needed because columns 0 and 1 hold the key and type.
                // The value columns at valueIndex and beyond are not bounds-checked here.
                if (current.content.Count() > 2)
                {
                    string key;
                    key = current.content.GetText(0);
                    // When a key repeats, the first child's definition is kept and later ones are
                    // skipped.
                    if (entries.ContainsKey(key))
                    {
                        continue;
                    }
                    string typeName;
                    typeName = current.content.GetText(1);

                    // The type string picks the wrapper: string, bool, int, long, a three-float
                    // Vector33, float, or a four-float ColorRgba. Unrecognised type strings add
                    // nothing.
                    if (typeName == ResourceStrings2.GetString(-923357885))
                    {
                        entries.Add(key, new ValueWrapper2<string>(current.content.GetText(valueIndex)));
                    }
                    else if (typeName == ResourceStrings2.GetString(-923357867)
                        || typeName == ResourceStrings2.GetString(-923357862))
                    {
                        // Any nonzero integer becomes true; for example, 2 yields true and 0
                        // yields false.
                        entries.Add(key, new ValueWrapper2<bool>(current.content.GetInt(valueIndex) != 0));
                    }
                    else if (typeName == ResourceStrings2.GetString(-923357905)
                        || typeName == ResourceStrings2.GetString(-923357899)
                        || typeName == ResourceStrings2.GetString(-923357893)
                        || typeName == ResourceStrings2.GetString(-923357952)
                        || typeName == ResourceStrings2.GetString(-923357931))
                    {
                        entries.Add(key, new ValueWrapper2<int>(current.content.GetInt(valueIndex)));
                    }
                    else if (typeName == ResourceStrings2.GetString(-923357465)
                        || typeName == ResourceStrings2.GetString(-923357449))
                    {
                        entries.Add(key, new ValueWrapper2<long>(current.content.GetLong(valueIndex)));
                    }
                    else if (typeName == ResourceStrings2.GetString(-923357445)
                        || typeName == ResourceStrings2.GetString(-923364942)
                        || typeName == ResourceStrings2.GetString(-923357492)
                        || typeName == ResourceStrings2.GetString(-923357475)
                        || typeName == ResourceStrings2.GetString(-923395569)
                        || typeName == ResourceStrings2.GetString(-923364966)
                        || typeName == ResourceStrings2.GetString(-923364980))
                    {
                        // Three consecutive columns are read; with valueIndex 4 these are columns
                        // 4, 5 and 6.
                        float x;
                        x = current.content.GetFloat(valueIndex);
                        float y;
                        y = current.content.GetFloat(valueIndex + 1);
                        float z;
                        z = current.content.GetFloat(valueIndex + 2);
                        entries.Add(key, new ValueWrapper2<Vector33>(new Vector33(x, y, z)));
                    }
                    else if (typeName == ResourceStrings2.GetString(-923359086)
                        || typeName == ResourceStrings2.GetString(-923357517)
                        || typeName == ResourceStrings2.GetString(-923357536)
                        || typeName == ResourceStrings2.GetString(-923395241)
                        || typeName == ResourceStrings2.GetString(-923358144))
                    {
                        entries.Add(key, new ValueWrapper2<float>(current.content.GetFloat(valueIndex)));
                    }
                    else if (typeName == ResourceStrings2.GetString(-923357561))
                    {
                        // Four consecutive columns starting at valueIndex form the colour.
                        float a = current.content.GetFloat(valueIndex);
                        float b = current.content.GetFloat(valueIndex + 1);
                        float c = current.content.GetFloat(valueIndex + 2);
                        float d = current.content.GetFloat(valueIndex + 3);
                        entries.Add(key, new ValueWrapper2<ColorRgba>(new ColorRgba(a, b, c, d)));
                    }
                }
            }
        }
        parent = parentBag;
    }

    #region 公共方法

    /// <summary>
    /// Own entries win over the parent's. With inherit set, the parent is asked with inherit false,
    /// so a grandparent's entries are never found.
    /// </summary>
    public bool TryGetEntry(string key, out ValueHolderBase value, bool inherit)
    {
        value = null;
        if (entries.TryGetValue(key, out value))
        {
            return true;
        }
        if (inherit && parent != null)
        {
            if (parent.TryGetEntry(key, out value, false))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a vector key and a scale key by appending two resource suffixes to the given key, and
    /// looks both up with inheritance.
    /// </summary>
    public bool TryGetVector(string key, out Vector33 value)
    {
        return TryGetScaledVector(key + ResourceStrings2.GetString(-923395569), key + ResourceStrings2.GetString(-923357549), true, out value);
    }

    /// <summary>
    /// A missing vector gives a zero vector and false. An empty scale key, or a scale key with no
    /// float entry, returns the vector unchanged with true. Otherwise the vector is multiplied by
    /// the float found under the scale key.
    /// </summary>
    public bool TryGetScaledVector(string vectorKey, string scaleKey, bool inherit, out Vector33 result)
    {
        Vector33 vector;
        if (!TryGetEntry<Vector33>(vectorKey, out vector, true))
        {
            result = new Vector33(0f, 0f, 0f);
            return false;
        }
        if (string.IsNullOrEmpty(scaleKey))
        {
            result = vector;
            return true;
        }
        float scale;
        if (TryGetEntry<float>(scaleKey, out scale, true))
        {
            vector *= scale;
        }
        result = vector;
        return true;
    }

    public NamedSlotRecord BuildMaterial(string name)
    {
        Vector33 found;
        // Defaults: ambient 0.2 grey, diffuse 0.8 grey, zero offset and line colour, and width 0.
        // Each is replaced only when its parameter is found here or in the parent.
        Vector33 ambient = new Vector33(0.2f, 0.2f, 0.2f);
        Vector33 diffuse = new Vector33(0.8f, 0.8f, 0.8f);
        Vector33 offset = new Vector33(0f, 0f, 0f);
        Vector33 lineColour = new Vector33(0f, 0f, 0f);
        float width = 0f;
        if (TryGetVector(ResourceStrings2.GetString(-923357594), out found))
        {
            ambient = found;
        }
        if (TryGetVector(ResourceStrings2.GetString(-923357592), out found))
        {
            diffuse = found;
        }
        // The line colour comes from the first key if present, otherwise from the second.
        if (TryGetVector(ResourceStrings2.GetString(-923357574), out found))
        {
            lineColour = found;
        }
        else if (TryGetVector(ResourceStrings2.GetString(-923357621), out found))
        {
            lineColour = found;
        }
        // The offset is read as a plain vector with no scale key, and the width as a float; both
        // searches include the parent.
        if (TryGetEntry<Vector33>(ResourceStrings2.GetString(-923357657), out found, true))
        {
            offset = found;
        }
        if (TryGetEntry<float>(ResourceStrings2.GetString(-923357645), out float foundWidth, true))
        {
            width = foundWidth;
        }
        return new NamedSlotRecord(name, ambient, diffuse, offset, lineColour, width);
    }

    #endregion
}
