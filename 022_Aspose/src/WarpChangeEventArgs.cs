using System;
using System.Collections.Generic;

/// <summary>
/// The data sending class through the event
/// </summary>
internal sealed class WarpChangeEventArgs : EventArgs
{
    /// <summary>
    /// Holds warp change data for event handlers. Fields default to null or zero until their
    /// setters are called.
    /// </summary>
    private string label;
    private List<double> values;
    private double amount;
    private WarpSourceInfo source;

    /// <summary>
    /// Gets the label.
    /// </summary>
    public string GetLabel()
    {
        return label;
    }

    /// <summary>
    /// Sets the label.
    /// </summary>
    public void SetLabel(string value)
    {
        label = value;
    }

    /// <summary>
    /// Gets the values.
    /// </summary>
    public List<double> GetValues()
    {
        // Returns the stored list itself, so changes made by a handler are seen by every holder of
        // the list.
        return values;
    }

    /// <summary>
    /// Sets the values.
    /// </summary>
    public void SetValues(List<double> value)
    {
        // Stores the reference given, with no copy, so later changes by the caller show through.
        values = value;
    }

    /// <summary>
    /// Gets the amount.
    /// </summary>
    public double GetAmount()
    {
        return amount;
    }

    /// <summary>
    /// Sets the amount.
    /// </summary>
    public void SetAmount(double value)
    {
        amount = value;
    }

    /// <summary>
    /// Gets the source.
    /// </summary>
    public WarpSourceInfo GetSource()
    {
        return source;
    }

    /// <summary>
    /// Sets the source.
    /// </summary>
    public void SetSource(WarpSourceInfo value)
    {
        source = value;
    }
}
