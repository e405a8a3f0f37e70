using System;

/// <summary>
/// Base settings of a rendering effect.
/// </summary>
[CadEntityMarker]
internal abstract partial class RenderSettings : ICloneable
{
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="RenderSettings"/> class.
    /// </summary>
    internal RenderSettings()
    {
        // A fresh effect gets a new node of its own, so changes to it never reach another effect's
        // node.
        _node = new ObjectNode(new ByteBuffer(new byte[1]),
                new ByteBuffer(StringTable.GetString(-726646012)), StringTable.GetString(-726331679), new Layer2[0]);

        // The defaults go through the setters, so they meet the same checks as later changes.
        SetOpacity(100d);
        SetEnabled(true);
        SetBlendMode(BlendKind.Normal);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RenderSettings"/> class.
    /// </summary>
    /// <param name="node">The node holding the settings.</param>
    internal RenderSettings(ObjectNode node)
    {
        // Settings are loaded from the node, so the fields hold whatever that node contains.
        _node = node;
        LoadFromNode();
    }
    #endregion
    #region MemberAccess
    /// <summary>
    /// Gets a value indicating whether the effect is enabled.
    /// </summary>
    /// <returns><c>true</c> if the effect is enabled; otherwise, <c>false</c>.</returns>
    public bool IsEnabled()
    {
        return _enabled;
    }

    /// <summary>
    /// Sets a value indicating whether the effect is enabled.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetEnabled(bool value)
    {
        _enabled = value;
    }

    /// <summary>
    /// Gets the opacity.
    /// </summary>
    /// <returns>The opacity.</returns>
    public double GetOpacity()
    {
        return _opacity;
    }
    
    /// <summary>
    /// Sets the opacity.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetOpacity(double value)
    {
        // Opacity is on a 0 to 100 scale; both ends are allowed and the old value is kept when
        // this throws.
        if (value < 0d || value > 100d)
            throw new ArgumentException(StringTable.GetString(-726645771));
        _opacity = value;
    }

    /// <summary>
    /// Gets the blend mode.
    /// </summary>
    /// <returns>The blend mode.</returns>
    public BlendKind GetBlendMode()
    {
        return _blendMode;
    }

    /// <summary>
    /// Sets the blend mode.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetBlendMode(BlendKind value)
    {
        _blendMode = value;
    }
    #endregion
    #region method
    /// <summary>
    /// Applies the effect to a raster image.
    /// </summary>
    /// <param name="image">The image.</param>
    public virtual void ApplyToRaster(SelneNo.RasterImage image)
    {
        // The effect is applied on its own, as a one-element list.
        EffectRegistry.Apply(image, new RenderSettings[] { this });
    }

    /// <summary>
    /// Applies the effect to a layer.
    /// </summary>
    /// <param name="layer">The layer.</param>
    public virtual void ApplyToLayer(Layer layer)
    {
        EffectRegistry.Apply(layer, new RenderSettings[] { this });
    }

    /// <summary>
    /// Creates a copy of the settings.
    /// </summary>
    /// <returns>The copy.</returns>
    public RenderSettings Copy()
    {
        // A shallow copy: the node and any other reference fields are shared with the original.
        return (RenderSettings)MemberwiseClone();
    }

    object ICloneable.Clone()
    {
        // Same shallow copy as Copy, returned as object.
        return MemberwiseClone();
    }
    #endregion
}
