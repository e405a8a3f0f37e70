/// <summary>
/// A mutable record of start and end tick counts, a decimal amount, three text fields and an active
/// flag. Each value has a getter and a setter, with no checks and no derived values.
/// </summary>
internal sealed class TimingRecord
{
    /// <summary>
    /// Nothing here relates the tick values, so an end before the start is stored as given.
    /// </summary>
    private long startTicks;
    private long endTicks;
    private decimal amount;
    private string label;
    private string title;
    private string description;
    private bool isActive;

    public long GetStartTicks()
    {
        return startTicks;
    }

    public void SetStartTicks(long value)
    {
        startTicks = value;
    }

    public long GetEndTicks()
    {
        return endTicks;
    }

    public void SetEndTicks(long value)
    {
        endTicks = value;
    }

    public decimal GetAmount()
    {
        return amount;
    }

    public void SetAmount(decimal value)
    {
        amount = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public string GetTitle()
    {
        return title;
    }

    public void SetTitle(string value)
    {
        title = value;
    }

    public string GetDescription()
    {
        return description;
    }

    public void SetDescription(string value)
    {
        description = value;
    }

    public bool GetIsActive()
    {
        return isActive;
    }

    public void SetIsActive(bool value)
    {
        isActive = value;
    }
}
