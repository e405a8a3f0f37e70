using System.Collections.Generic;

/// <summary>
/// The event arguments.
/// </summary>
internal sealed class DataEventArgs : System.EventArgs
{
    #region Fields

    private string label;

    private List<double> values;

    private double scale;

    private CallStatus sourceItem;

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the label.
    /// </summary>
    public string GetLabel()
    {
        return this.label;
    }

    /// <summary>
    /// Sets the label.
    /// </summary>
    public void SetLabel(string value)
    {
        this.label = value;
    }

    /// <summary>
    /// Gets the values.
    /// </summary>
    public List<double> GetValues()
    {
        return this.values;
    }

    /// <summary>
    /// Sets the values.
    /// </summary>
    public void SetValues(List<double> value)
    {
        this.values = value;
    }

    /// <summary>
    /// Gets the scale.
    /// </summary>
    public double GetScale()
    {
        return this.scale;
    }

    /// <summary>
    /// Sets the scale.
    /// </summary>
    public void SetScale(double value)
    {
        this.scale = value;
    }

    /// <summary>
    /// Gets the source item.
    /// </summary>
    public CallStatus GetSourceItem()
    {
        return this.sourceItem;
    }

    /// <summary>
    /// Sets the source item.
    /// </summary>
    public void SetSourceItem(CallStatus value)
    {
        this.sourceItem = value;
    }

    #endregion
}
