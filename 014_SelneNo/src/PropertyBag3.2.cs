/*
 * Image options held in the base dictionary plus an integer state; the parameterless constructor
 * sets that state to 0 and stores an empty list under a string-table key.
 */
using System.Collections.Generic;

[Label]
internal sealed class PropertyBag3 : ImageOptionsBase2
{
    private int state;

    public PropertyBag3(Dictionary<string, object> options) : base(options)
    {
    }

    public PropertyBag3()
    {
        this.SetState(0);
        this.SetOption(StringTable.GetString(1522739186), new List<object>());
    }

    public int GetState()
    {
        return this.state;
    }

    private void SetState(int value)
    {
        this.state = value;
    }
}
