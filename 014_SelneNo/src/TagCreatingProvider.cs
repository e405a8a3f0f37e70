/*
 * Looks up an entry by name. On a miss it creates one with color 7, flags 0 and a fixed line-type
 * name, increments a counter in the options and files the new entry under btyo.
 */
using System.Collections.Generic;

[Label]
internal sealed class TagCreatingProvider : NamedItemList
{
    public TagCreatingProvider()
    {
    }

    private CadEntityRecord4 CreateEntry(string key)
    {
        CadEntityRecord4 entry = new CadEntityRecord4();
        entry.SetName(key);
        entry.SetColor(7);
        entry.SetFlags(0);
        entry.SetLineTypeName(StringTable.GetString(1522678717));
        return entry;
    }

    public override CadEntityRecord4 FindFirstByName(string learnedToken)
    {
        CadEntityRecord4 resource = base.FindFirstByName(learnedToken);
        if (resource == null)
        {
            resource = CreateEntry(learnedToken);
            CadShortEntry counter = GetOptions().GetIntValueTag();
            short oldCount = counter.GetValue52();
            // The counter rises by one for each created entry, for example from 4 to 5; the short
            // cast wraps 32767 to -32768.
            counter.SetValue((short)(oldCount + 1));

            if (btyo.ContainsKey(learnedToken))
            {
                btyo[learnedToken].Add(resource);
            }
            else
            {
                btyo[learnedToken] = new List<CadEntityRecord4>() { resource };
            }
        }

        return resource;
    }
}
