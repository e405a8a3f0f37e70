/*
 * Keeps an ordered list of name/value pairs for a SceneNode owner, looked up by name with ordinal
 * comparison that ignores case. Setting a missing name appends a pair, and setting an existing
 * name changes its value in place. Json.NET serializes only the fields marked JsonProperty, and
 * enumeration walks the pairs in insertion order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class HeaderCollection : IEnumerable<NameValuePair>
{
    /// <summary>
    /// The owner is hidden from debugger variable views but is still serialized.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [JsonProperty]
    private SceneNode owner;

    [JsonProperty]
    private List<NameValuePair> nodes;

    public HeaderCollection(SceneNode owner)
    {
        this.owner = owner;
        this.nodes = new List<NameValuePair>();
    }

    public bool ContainsKey(string name)
    {
        return IndexOf(name) != -1;
    }

    public void SetValue(string name, string value)
    {
        // An existing pair keeps its position and original spelling, so setting "ACCEPT" after
        // adding "Accept" updates the "Accept" pair.
        int index = IndexOf(name);
        if (index == -1)
        {
            nodes.Add(new NameValuePair(name, value));
            return;
        }

        nodes[index].SetValue(value);
    }

    public string this[string name]
    {
        get
        {
            int index = IndexOf(name);
            if (index == -1)
            {
                // Reading a missing name throws ArgumentException with the name as its message,
                // while Remove silently ignores missing names.
                throw new ArgumentException(name);
            }

            return nodes[index].GetValue();
        }
        set
        {
            SetValue(name, value);
        }
    }

    public void Remove(string name)
    {
        int index = IndexOf(name);
        if (index != -1)
        {
            nodes.RemoveAt(index);
        }
    }

    public int Count()
    {
        return nodes.Count;
    }

    public IEnumerator<NameValuePair> GetEnumerator()
    {
        return nodes.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// The scan is linear and returns the first index whose name matches ignoring case, or -1 when
    /// none does.
    /// </summary>
    private int IndexOf(string name)
    {
        for (int count = Count(), i = 0; i < count; i++)
        {
            if (nodes[i].GetName().Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return i;
            }
        }

        return -1;
    }
}
