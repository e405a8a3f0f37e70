using System;
using System.Collections.Generic;

/// <summary>
/// Options container that holds a text style.
/// </summary>
internal sealed class ObservableSettings : OptionsContainer
{
    /// <summary>
    /// The text style.
    /// </summary>
    private TextStyle settings;

    /// <summary>
    /// Initializes a new instance of the <see cref="ObservableSettings"/> class.
    /// </summary>
    /// <param name="value">The value passed to the text style.</param>
    public ObservableSettings(bool value)
    {
        // The style must be set before handlers are registered, because RegisterHandlers reads it
        // through GetSettings.
        this.SetSettings(new TextStyle(value));

        this.RegisterHandlers();
    }

    /// <summary>
    /// Gets the text style.
    /// </summary>
    /// <returns>The text style.</returns>
    public TextStyle GetSettings()
    {
        return this.settings;
    }

    /// <summary>
    /// Sets the text style.
    /// </summary>
    /// <param name="value">The text style.</param>
    private void SetSettings(TextStyle value)
    {
        this.settings = value;
        // The style's values are stored under the same key that GetValues uses.
        this.SetValue(StringTable.DecodeString(2109651544), value.GetValues());
    }

    /// <summary>
    /// Gets the values.
    /// </summary>
    /// <returns>
    /// The values.
    /// </returns>
    internal override Dictionary<string, object> GetValues()
    {
        var jsonObject = new Dictionary<string, object>();

        // A new dictionary is built on every call from the current style.
        jsonObject.Add(StringTable.DecodeString(2109651544), this.GetSettings().GetValues());

        return jsonObject;
    }

    /// <summary>
    /// Registers the event handlers.
    /// </summary>
    private void RegisterHandlers()
    {
        this.GetSettings().AddValueChangedHandler(new EventHandler(this.OnValueChanged));
    }
}
