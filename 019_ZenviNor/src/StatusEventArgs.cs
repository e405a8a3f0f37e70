using System;

/// <summary>
/// Event data for status updates, carrying a label, a numeric amount and a source kind. The fields
/// are set one at a time through setters, so a handler may see any of them still at its default.
/// </summary>
internal sealed class StatusEventArgs : EventArgs
{
    string label;
    /// <summary>
    /// Starts at 0, so a handler sees zero until SetAmount is called. The label starts as null.
    /// </summary>
    double amount = 0;
    ValueKind10 source;

    /// <summary>
    /// Gets the label.
    /// </summary>
    /// <returns>Returns the label.</returns>
    public string GetLabel()
    {
        return this.label;
    }

    /// <summary>
    /// Sets the label.
    /// </summary>
    /// <param name="value">The label.</param>
    public void SetLabel(string value)
    {
        this.label = value;
    }

    /// <summary>
    /// Gets the amount.
    /// </summary>
    /// <returns>Returns the amount.</returns>
    public double GetAmount()
    {
        return this.amount;
    }

    /// <summary>
    /// Sets the amount.
    /// </summary>
    /// <param name="value">The amount.</param>
    public void SetAmount(double value)
    {
        this.amount = value;
    }

    /// <summary>
    /// Gets the source.
    /// </summary>
    /// <returns>Returns the source.</returns>
    public ValueKind10 GetSource()
    {
        return this.source;
    }

    /// <summary>
    /// Sets the source.
    /// </summary>
    /// <param name="value">The source.</param>
    public void SetSource(ValueKind10 value)
    {
        this.source = value;
    }
}
