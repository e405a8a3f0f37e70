/*
 * Holds mutable state for one list level: three integers, a started flag and an ItemMap of ints,
 * each reached through plain getters and setters.
 */
using ZenbeMex.Lists;

internal sealed class ListLevelState2
{
    public ListLevelState2()
    {
    }

    public int GetPrimaryValue()
    {
        return this.primaryValue;
    }

    public void SetPrimaryValue(int value)
    {
        this.primaryValue = value;
    }

    public int GetSecondaryValue()
    {
        return this.secondaryValue;
    }

    public void SetSecondaryValue(int value)
    {
        this.secondaryValue = value;
    }

    public int GetTertiaryValue()
    {
        return this.tertiaryValue;
    }

    public void SetTertiaryValue(int value)
    {
        this.tertiaryValue = value;
    }

    /// <summary>
    /// The field is readonly, but the map itself is returned, so callers change its contents in
    /// place.
    /// </summary>
    public ItemMap<int> GetIndexStack()
    {
        return this.indexStack;
    }

    public bool IsStarted()
    {
        return this.started;
    }

    public void SetStarted(bool value)
    {
        this.started = value;
    }

    private int primaryValue;

    private int secondaryValue;

    private int tertiaryValue;

    private bool started;

    /// <summary>
    /// The map is created with false passed to ItemMap, and no setter replaces it.
    /// </summary>
    private readonly ItemMap<int> indexStack = new ItemMap<int>(false);
}
