/*
 * A parameter marked serializable that holds an exposed, initially empty item list and an exposed
 * Enabled flag, which starts false.
 */
using System.Collections.Generic;

[Codec(MarkerKind.Serializable)]
internal sealed class ItemList3<T> : ParameterBase
{
    [Exposed]
    private List<T> items;

    private bool enabled;

    [Exposed]
    public bool Enabled
    {
        get
        {
            return enabled;
        }

        set
        {
            enabled = value;
        }
    }

    [Constructor]
    public ItemList3()
    {
        this.items = new List<T>();
    }
}
