using System;
using System.Text;

/// <summary>
/// Defines <see cref="BindableSettings" />
/// </summary>
internal sealed class BindableSettings : PropertyContainer
{
    /// <summary>
    /// Defines the label
    /// </summary>
    private string labelField;
    /// <summary>
    /// Defines the source
    /// </summary>
    private DocumentProperties sourceField;
    /// <summary>
    /// Initializes a new instance of the <see cref="BindableSettings"/> class.
    /// </summary>
    public BindableSettings()
    {
        this.entries.Add(new ActionBinding(new ValueFactory<object>(this.GetLabelValue), new Action<object>(this.SetLabelValue), typeof(string), new string[] { StringTable.GetString(1523055121), StringTable.GetString(1522932355) }));
        this.entries.Add(new ActionBinding(new ValueFactory<object>(this.GetSourceValue), new Action<object>(this.SetSourceValue), typeof(DocumentProperties), new string[] { StringTable.GetString(1522873440), StringTable.GetString(1522687968) }));
    }
    /// <summary>
    /// The GetLabel
    /// </summary>
    /// <returns>The <see cref="string"/></returns>
    public string GetLabel()
    {
        return this.labelField;
    }
    /// <summary>
    /// The SetLabel
    /// </summary>
    /// <param name="value">The value<see cref="string"/></param>
    public void SetLabel(string value)
    {
        this.labelField = value;
    }
    /// <summary>
    /// The GetSource
    /// </summary>
    /// <returns>The <see cref="DocumentProperties"/></returns>
    public DocumentProperties GetSource()
    {
        return this.sourceField;
    }
    /// <summary>
    /// The SetSource
    /// </summary>
    /// <param name="value">The value<see cref="DocumentProperties"/></param>
    public void SetSource(DocumentProperties value)
    {
        this.sourceField = value;
    }
    /// <summary>
    /// The GetLabelValue
    /// </summary>
    /// <returns>The <see cref="object"/></returns>
    private object GetLabelValue()
    {
        return this.GetLabel();
    }
    /// <summary>
    /// The SetLabelValue
    /// </summary>
    /// <param name="value">The value<see cref="object"/></param>
    private void SetLabelValue(object value)
    {
        this.SetLabel((string)value);
    }
    /// <summary>
    /// The GetSourceValue
    /// </summary>
    /// <returns>The <see cref="object"/></returns>
    private object GetSourceValue()
    {
        return this.GetSource();
    }
    /// <summary>
    /// The SetSourceValue
    /// </summary>
    /// <param name="value">The value<see cref="object"/></param>
    private void SetSourceValue(object value)
    {
        this.SetSource((DocumentProperties)value);
    }
}
