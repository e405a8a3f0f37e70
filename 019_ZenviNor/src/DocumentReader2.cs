/*
 * Parses a model from a byte buffer in three ordered steps. readModel checks a four-byte signature
 * and a version from 1 to 100, reads three more header words, loads the entry table and builds
 * each listed table present in it. linkEntries then copies codes and metrics onto the model's
 * items, and clearEntries empties the entry table. The model is held in a field across the steps,
 * so Read must run them in this order.
 */
using System;
using System.Collections.Generic;

internal sealed class DocumentReader2
{
    FontModel result;
    /// <summary>
    /// Tables are built in this order; a name missing from the entry table is skipped.
    /// </summary>
    static string[] tableNames = new string[] { ResourceStrings2.GetString(-923530704), ResourceStrings2.GetString(-923530721),
        ResourceStrings2.GetString(-923530709), ResourceStrings2.GetString(-923301175), ResourceStrings2.GetString(-923530747),
        ResourceStrings2.GetString(-923530742), ResourceStrings2.GetString(-923530268), ResourceStrings2.GetString(-923525336),
        ResourceStrings2.GetString(-923526893), ResourceStrings2.GetString(-923528305), ResourceStrings2.GetString(-923530354) };

    /// <summary>
    /// Reads the model from the given data
    /// </summary>
    /// <param name="data">Raw file data</param>
    /// <returns>The parsed model</returns>
    public FontModel Read(byte[] data)
    {
        this.result = readModel(data);
        this.linkEntries();
        this.clearEntries();
        return result;
    }

    FontModel readModel(byte[] data)
    {
        FontModel model;
        var reader = new ByteBufferReader2(data);
        model = new FontModel();

        if (reader.ReadString(0u, 4u) != ResourceStrings2.GetString(-923528300))
        {
            throw new Exception(ResourceStrings2.GetString(-923528295));
        }

        model.SetVersion(reader.ReadUInt16(default(uint?)));
        // A version of 0 or above 100, such as 101, is rejected.
        if (model.GetVersion() <= 0 || model.GetVersion() > 100)
        {
            throw new Exception(ResourceStrings2.GetString(-923528331));
        }

        model.SetHeaderWord1(reader.ReadUInt16(default(uint?)));
        model.SetHeaderWord2(reader.ReadUInt16(default(uint?)));
        model.SetHeaderWord3(reader.ReadUInt16(default(uint?)));

        // The entry table is read from wherever the header reads left the reader.
        new EntryTableReader(reader.GetPosition()).BuildValues(reader, model);

        // The first, third and ninth names in tableNames must all be present in the entry table,
        // or parsing stops.
        if (!model.GetEntries().ContainsKey(ResourceStrings2.GetString(-923530704))
            || !model.GetEntries().ContainsKey(ResourceStrings2.GetString(-923530709))
            || !model.GetEntries().ContainsKey(ResourceStrings2.GetString(-923526893)))
        {
            throw new Exception(ResourceStrings2.GetString(-923528364));
        }

        foreach (string name in tableNames)
        {
            if (model.GetEntries().ContainsKey(name))
            {
                // Each built table is stored under its name; linkEntries later reads two of them
                // as string-keyed dictionaries.
                model[name] = model.GetEntries()[name].BuildValues(reader, model);
            }
        }

        return model;
    }

    /// <summary>
    /// Links the code and metric tables to the model items
    /// </summary>
    void linkEntries()
    {
        Dictionary<string, object> codes = result[ResourceStrings2.GetString(-923530709)];
        Dictionary<string, object> metrics = result[ResourceStrings2.GetString(-923530742)];

        foreach (KeyValuePair<string, object> pair in codes)
        {
            string key = pair.Key;
            // Each code-table key is a numeric code and its value a uint item index; an entry "65"
            // mapped to 3 adds 65 to item 3's codes. A non-numeric key makes int.Parse throw.
            uint index = (uint)pair.Value;
            result.GetItems()[(int)index].GetCodes().Add(int.Parse(key));
        }

        foreach (KeyValuePair<string, object> pair in metrics)
        {
            int index = int.Parse(pair.Key);
            Node2 node = (Node2)pair.Value;
            // Metric keys are item indexes. The first value is set only while it is still 0, and
            // the second value is always overwritten.
            if (result.GetItems()[index].GetFirstValue() == 0)
            {
                result.GetItems()[index].SetFirstValue(node.GetFirst());
            }
            result.GetItems()[index].SetSecondValue(node.GetSecond());
        }
    }

    /// <summary>
    /// Removes the entry tables once the model is built
    /// </summary>
    void clearEntries()
    {
        // Runs last, after linkEntries has finished reading the tables.
        this.result.GetEntries().Clear();
    }
}
