using System;
using System.Collections.Generic;

/// <summary>
/// Layer style settings.
/// </summary>
internal sealed class LayerStyleSettings : OptionsContainer
{
    private EncodedTextPayload fillSettings;

    private ViewModel strokeSettings;

    private SerializableSettings transformSettings;

    private OptionsContainer effectSettings;

    private RectangleTracker geometrySettings;

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerStyleSettings"/> class from a dictionary.
    /// </summary>
    public LayerStyleSettings(Dictionary<string, object> values) : base(values)
    {
        this.SetFillSettings(new EncodedTextPayload((Dictionary<string, object>)values[StringTable.DecodeString(2109640012)]));
        this.SetStrokeSettings(new ViewModel((Dictionary<string, object>)values[StringTable.DecodeString(2109652044)]));
        this.SetTransformSettings(new SerializableSettings((Dictionary<string, object>)values[StringTable.DecodeString(2109652067)]));
        this.SetEffectSettings(new EffectSettings(EmbeddedResourceReader.ReadAllText(StringTable.DecodeString(2109640057))));
        this.SetGeometrySettings(new RectangleTracker((Dictionary<string, object>)values[StringTable.DecodeString(2109639831)]));

        this.AttachHandlers();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerStyleSettings"/> class from a rectangle with default values.
    /// </summary>
    public LayerStyleSettings(Aspose.PSD.Rectangle bounds)
    {
        this.SetFillSettings(new EncodedTextPayload());
        this.SetStrokeSettings(new ViewModel());
        this.SetTransformSettings(new SerializableSettings());
        this.SetEffectSettings(new EffectSettings(EmbeddedResourceReader.ReadAllText(StringTable.DecodeString(2109640057))));
        this.SetGeometrySettings(new RectangleTracker(bounds));

        this.SetValue(StringTable.DecodeString(2109640012), GetFillSettings().GetValues());
        this.SetValue(StringTable.DecodeString(2109652044), GetStrokeSettings().GetValues());
        this.SetValue(StringTable.DecodeString(2109652067), GetTransformSettings().GetValues());
        this.SetValue(StringTable.DecodeString(2109639814), GetEffectSettings().GetValues());
        this.SetValue(StringTable.DecodeString(2109639831), GetGeometrySettings().GetValues());

        this.AttachHandlers();
    }

    /// <summary>
    /// Returns the dictionary
    /// </summary>
    internal override Dictionary<string, object> GetValues()
    {
        var values = new Dictionary<string, object>();
        values.Add(StringTable.DecodeString(2109640012), GetFillSettings().GetValues());
        values.Add(StringTable.DecodeString(2109652044), GetStrokeSettings().GetValues());
        values.Add(StringTable.DecodeString(2109652067), GetTransformSettings().GetValues());
        values.Add(StringTable.DecodeString(2109639814), GetEffectSettings().GetValues());
        values.Add(StringTable.DecodeString(2109639831), GetGeometrySettings().GetValues());
        values.Add(StringTable.DecodeString(2109649858), this.apoi());
        values.Add(StringTable.DecodeString(2109649874), this.apoj());

        return values;
    }

    /// <summary>
    /// Gets the fill settings.
    /// </summary>
    public EncodedTextPayload GetFillSettings() => fillSettings;

    /// <summary>
    /// Sets the fill settings.
    /// </summary>
    private void SetFillSettings(EncodedTextPayload value) => fillSettings = value;

    /// <summary>
    /// Gets the stroke settings.
    /// </summary>
    public ViewModel GetStrokeSettings() => strokeSettings;

    /// <summary>
    /// Sets the stroke settings.
    /// </summary>
    private void SetStrokeSettings(ViewModel value) => strokeSettings = value;

    /// <summary>
    /// Gets the transform settings.
    /// </summary>
    public SerializableSettings GetTransformSettings() => transformSettings;

    /// <summary>
    /// Sets the transform settings.
    /// </summary>
    private void SetTransformSettings(SerializableSettings value) => transformSettings = value;

    /// <summary>
    /// Gets the effect settings.
    /// </summary>
    public OptionsContainer GetEffectSettings() => effectSettings;

    /// <summary>
    /// Sets the effect settings.
    /// </summary>
    private void SetEffectSettings(OptionsContainer value) => this.effectSettings = value;

    /// <summary>
    /// Sets the boolean flag value.
    /// </summary>
    public void SetEnabled(bool value)
    {
        this.SetValue(StringTable.DecodeString(2109649858), value);
    }

    /// <summary>
    /// Sets the integer mode value.
    /// </summary>
    public void SetOpacity(int value)
    {
        this.SetValue(StringTable.DecodeString(2109649874), value);
    }

    /// <summary>
    /// Gets the geometry settings.
    /// </summary>
    public RectangleTracker GetGeometrySettings() => this.geometrySettings;

    /// <summary>
    /// Sets the geometry settings.
    /// </summary>
    private void SetGeometrySettings(RectangleTracker value) => geometrySettings = value;

    /// <summary>
    /// Initializes event
    /// </summary>
    private void AttachHandlers()
    {
        this.GetFillSettings().aewg(new EventHandler(this.aewi));
        this.GetStrokeSettings().aewg(new EventHandler(this.aewi));
        this.GetTransformSettings().aewg(new EventHandler(this.aewi));
        this.GetEffectSettings().aewg(new EventHandler(this.aewi));
        this.GetGeometrySettings().aewg(new EventHandler(this.aewi));
    }
}
