using System;

/// <summary>
/// Represents effect that can be applied to vector shape. Effects affect outside or inside borders of shape.
/// </summary>
[Tag]
internal sealed class StrokeWrapper : ILayerProperties
{
    /// <summary>
    /// Every accessor forwards to this effect. The wrapper holds no state of its own, so reads
    /// always reflect the effect's current values.
    /// </summary>
    private readonly StrokeEffect _effect;

    /// <summary>
    /// Constructor for StrokeEffectSetting effect.
    /// </summary>
    /// <param name="setting">Stroke effect settings to wrap</param>
    internal StrokeWrapper(EffectDescriptor setting)
    {
        // The declared type is checked before the cast, so a descriptor of any other effect kind
        // fails with a plain Exception. The cast relies on Stroke-typed descriptors being
        // StrokeEffect instances.
        if (setting.Type != LayerEffectType.Stroke)
        {
            throw new Exception("Setting must be for stroke effect!");
        }

        this._effect = (StrokeEffect)setting;
    }

    /// <summary>
    /// Gets value indicating if pixels of shape or image in said to overprint
    /// </summary>
    public bool GetOverprint()
    {
        return this._effect.Overprint;
    }

    /// <summary>
    /// Sets value indicating if pixels of shape or image in said to overprint
    /// </summary>
    public void SetOverprint(bool value)
    {
        this._effect.Overprint = value;
    }

    /// <summary>
    /// Gets position of stroke border relative to shape.
    /// </summary>
    public StrokeAlignment GetPosition()
    {
        return this._effect.Position;
    }

    /// <summary>
    /// Sets position of stroke border relative to shape.
    /// </summary>
    public void SetPosition(StrokeAlignment value)
    {
        this._effect.Position = value;
    }

    /// <summary>
    /// Gets size of border.
    /// </summary>
    public int GetSize()
    {
        return this._effect.Size;
    }

    /// <summary>
    /// Sets size of border.
    /// </summary>
    public void SetSize(int value)
    {
        // No range check is made here; the value reaches the effect as given.
        this._effect.Size = value;
    }

    /// <summary>
    /// Gets or sets blend mode.
    /// </summary>
    public BlendModeKind BlendMode
    {
        get
        {
            return this._effect.BlendMode;
        }

        set
        {
            this._effect.BlendMode = value;
        }
    }

    /// <summary>
    /// Gets or sets value indicating if effect is visible.
    /// </summary>
    public bool IsVisible
    {
        get
        {
            // Visibility maps straight onto EffectEnabled.
            return this._effect.EffectEnabled;
        }

        set
        {
            this._effect.EffectEnabled = value;
        }
    }

    /// <summary>
    /// Gets value indicating fill settings
    /// </summary>
    public FillDescriptor GetFillSettings()
    {
        return this._effect.FillSettings;
    }

    /// <summary>
    /// Sets value indicating fill settings
    /// </summary>
    public void SetFillSettings(FillDescriptor value)
    {
        this._effect.FillSettings = value;
    }

    /// <summary>
    /// Gets or sets opacity.
    /// </summary>
    public byte Opacity
    {
        get
        {
            return this._effect.Opacity;
        }

        set
        {
            // The byte type already limits opacity to 0–255.
            this._effect.Opacity = value;
        }
    }
}
