/*
 * Holds a name, an enabled flag, a description and a tag list that starts empty. ToString prefixes
 * Name with a pooled string.
 */
using System.Collections.Generic;

internal sealed class TaggedItem
{
    public string Name;
    public bool IsEnabled;
    public string Description;
    public List<string> Tags = new List<string>();

    public override string ToString()
    {
        return StringPool.Lookup(-187814122) + this.Name;
    }
}
