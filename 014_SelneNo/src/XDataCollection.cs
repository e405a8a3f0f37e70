using System;
using System.Collections.Generic;

/// <summary>
/// DWG Xdata
/// </summary>
[TagAttribute]
internal sealed class XDataCollection
{
    private List<NamedDataGroup> entries;

    public XDataCollection()
    {
        entries = new List<NamedDataGroup>();
    }

    public List<NamedDataGroup> Xdatas
    {
        get { return entries; }
        set { entries = value; }
    }

    /// <summary>
    /// Url
    /// </summary>
    public string Hyperlink
    {
        get
        {
            foreach (var data in Xdatas)
            {
                if (data.Name != StringDecoder.DecodeString(312964213))
                    continue;

                // The getter reads only the first group with the hyperlink name and returns the
                // Value of its Value2 attribute; any later groups with that name are ignored.
                return NamedDataGroup.FindByCode(data, CadGroupCode.Value2).Value;
            }
            return null; // Hyperlink not found
        }
        set
        {
            // Unlike the getter, the setter writes the value into every group with the hyperlink
            // name, so duplicates stay in step.
            bool found = false;
            // Update the hyperlink URL in every matching Xdata
            foreach (var data in Xdatas)
            {
                if (data.Name != StringDecoder.DecodeString(312964213))
                    continue;

                NamedDataGroup.FindByCode(data, CadGroupCode.Value2).Value = value;
                found = true;
            }
            // If the Xdata doesn't exist, create a new one with the hyperlink URL
            if (!found)
            {
                // A group is added only when no group with that name exists, so repeated sets
                // never add a second hyperlink group.
                NamedDataGroup newXdata = new NamedDataGroup();
                newXdata.Name = StringDecoder.DecodeString(312964213);
                CadAttribute newDataStruct = new CadAttribute(1000, value);
                newXdata.DataList.Add(newDataStruct);

                // Add the new Xdata to the Xdatas list
                Xdatas.Add(newXdata);
            }

        }
    }

    /// <summary>
    /// Get Xdata by name.
    /// </summary>
    /// <param name="key">Xdata name.</param>
    /// <returns>Xdata if find, either null.</returns>
    public NamedDataGroup FindEntry(string key)
    {
        foreach (var data in entries)
        {
            // Names are compared ordinally and case-sensitively; a group with a null Name also
            // matches when the key is the unnamed-entry key.
            if (string.Equals(data.Name, key) || (key == StringDecoder.DecodeString(312959498) && data.Name == null))
            {
                return data;
            }
        }
        return null; // Name not found
    }

    /// <summary>
    /// This also matches a group whose Name literally equals the unnamed-entry key, not only groups
    /// with a null Name.
    /// </summary>
    public NamedDataGroup FindUnnamedEntry()
    {
        return FindEntry(StringDecoder.DecodeString(312959498));
    }

    // Method to retrieve a data structure by key
    internal NamedDataGroup FindByIndex(string key)
    {
        // Iterate through each data object in the data list
        foreach (NamedDataGroup data in entries)
        {
            // Get the key associated with the current data object
            long intKey = data.aapr.aqol();

            // Check if the key matches the provided key (converted to string)
            if (string.Equals(intKey.ToString(StringDecoder.DecodeString(312641457)), key))
            {
                // Return the data object if the key is found
                return data;
            }
        }
        return null; // Key not found
    }

    internal CadAttribute ReadEntries(IPaintSource reader, CadAttribute data)
    {
        var xdata = new NamedDataGroup();
        bool isTitle = false;
        // Attributes are consumed while the code is in the 1000 to 1071 extended-data range; the
        // first attribute outside it is returned so the caller can carry on.
        while ((int)data.Attribute >= 1000 && (int)data.Attribute <= 1071)
        {
            switch (data.Attribute)
            {
                case CadGroupCode.Value2:
                    xdata.DataList.Add(data);
                    break;
                case CadGroupCode.Name2:
                    // Attributes read before the first Name2 form an unnamed group, which is kept
                    // only if it is not empty.
                    if (!isTitle && xdata.DataList.Count > 0)
                        entries.Add(xdata);
                    isTitle = true;
                    xdata = new NamedDataGroup();
                    xdata.Name = data.GetStringValue();
                    // A named group goes into entries at once, so the attributes that follow fill
                    // it through the shared reference.
                    entries.Add(xdata);
                    break;
                default:
                    xdata.DataList.Add(data);
                    break;
            }
            data = reader.GetFirstColor();
        }
        // Once any name has been seen, the current group is already in entries and must not be
        // added twice.
        if (!isTitle && xdata.DataList.Count > 0)
            entries.Add(xdata);
        return data;
    }
}
