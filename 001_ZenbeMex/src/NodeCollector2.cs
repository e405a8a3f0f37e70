/*
 * Walks a JSON-style DataNode tree depth-first and turns pattern entries into string mappers. For
 * each object node, CreateMappers reads its patterns. When there are any, the node yields one
 * mapper per pattern and its children are not visited. Otherwise each property is followed: object
 * values recurse, arrays recurse into their object elements only, and scalars are skipped. The
 * tracker is told about each node on entry and exit, and its current value picks the mapper type.
 */
using System;
using System.Collections.Generic;

internal sealed class NodeCollector2
{
    private readonly DataNode root;
    /// <summary>
    /// One tracker per collector, created in the constructor and shared by every recursive call.
    /// </summary>
    private readonly ItemTracker tracker;

    internal NodeCollector2(DataNode d)
    {
        root = d;
        tracker = new();
    }

    internal IStringMapper[] CollectAll()
    {
        var list = Collect(root);
        return list.ToArray();
    }

    private List<IStringMapper> Collect(DataNode d)
    {
        // This entry call is matched by bqjb(d) below, so nested nodes are bracketed inside their
        // parent's pair.
        tracker.bqja(d);
        List<IStringMapper> list = CreateMappers(d);
        // Null means the node has no patterns. An empty list, from patterns that matched no mapper
        // type, still counts as handled and stops the descent.
        if (list is null)
        {
            list = new();
            using DataNode.PropertyEnumerator properties = d.dvbn().dvby();
            while (properties.MoveNext())
            {
                NodeProperty item = properties.Current;
                list.AddRange(Collect(item));
            }
        }

        tracker.bqjb(d);
        return list;
    }

    private List<IStringMapper> Collect(NodeProperty d)
    {
        List<IStringMapper> list = new();
        DataNode value = d.bipr();
        JsonValueKind kind = value.dval();
        switch (kind)
        {
            case JsonValueKind.Object:
                list.AddRange(Collect(value));
                break;
            case JsonValueKind.Array:
            {
                using DataNode.ElementEnumerator elements = value.dvbm().dvbu();
                while (elements.MoveNext())
                {
                    DataNode item = elements.Current;
                    if (item.dval() == JsonValueKind.Object)
                    {
                        list.AddRange(Collect(item));
                    }
                }

                break;
            }
        }

        return list;
    }

    private List<IStringMapper> CreateMappers(DataNode d)
    {
        string[] array = ReadPatterns(d);
        if (array.Length != 0)
        {
            List<IStringMapper> list = new();
            // The companion string comes from another property when that value is a string, and is
            // empty otherwise; every pattern of this node shares it.
            string doesNotShareCommonJs = (d.dvak(StringTable.cgza(1247607489), out var entry) && entry.dval() == JsonValueKind.String) ? entry.dvap() : string.Empty;
            foreach (string text in array)
            {
                IStringMapper result;
                // The tracker is asked once per pattern; a value that matches neither string
                // produces no mapper for that pattern.
                string text2 = tracker.bqja();
                if (!(text2 == StringTable.cgza(1247607487)))
                {
                    if (!(text2 == StringTable.cgza(1247607467)))
                    {
                        result = null;
                    }
                    else
                    {
                        result = new StringReplacer(text, doesNotShareCommonJs, tracker.bqjb());
                    }
                }
                else
                {
                    result = new RegexReplacer(text, doesNotShareCommonJs, tracker.bqjb());
                }

                IStringMapper mapper = result;
                if (mapper != null)
                {
                    list.Add(mapper);
                }
            }

            return list;
        }

        return null;
    }

    private string[] ReadPatterns(DataNode d)
    {
        if (d.dvak(StringTable.cgza(1247607549), out var entry))
        {
            JsonValueKind kind = entry.dval();
            JsonValueKind valueKind = kind;
            if (valueKind != JsonValueKind.Array)
            {
                if (valueKind == JsonValueKind.String)
                {
                    return new string[1] { entry.dvap() };
                }
            }
            else
            {
                int num = entry.dvam();
                string[] array = new string[num];
                for (int i = 0; i < num; i++)
                {
                    DataNode element = entry[i];
                    // Non-string elements become empty patterns, so ["a", 3] yields {"a", ""}; a
                    // missing property or any other value kind yields no patterns.
                    array[i] = ((element.dval() == JsonValueKind.String) ? element.dvap() : string.Empty);
                }

                return array;
            }

            return Array.Empty<string>();
        }

        return Array.Empty<string>();
    }
}
