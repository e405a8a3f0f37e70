using System;

/// <summary>
/// Glow effect settings.
/// </summary>
/// <seealso cref="RenderSettings" />
[CadEntityMarker]
internal sealed partial class GlowEffect : RenderSettings
{
    #region constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="GlowEffect"/> class.
    /// </summary>
    public GlowEffect()
    {
        // 0.1 is the smallest radius SetRadius accepts, so the default is already in range.
        _radius = 0.1;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GlowEffect"/> class.
    /// </summary>
    /// <param name="node">The node.</param>
    internal GlowEffect(ObjectNode node)
        : base(node)
    {
        // The radius is reset after the base loads the node, so a radius loaded into this field
        // would be overwritten.
        _radius = 0.1;
    }

    #endregion

    #region MemberAccess

    /// <summary>
    /// Gets the name of the effect. ReadOnly Property.
    /// </summary>
    /// <value>The name of the effect.</value>
    public override string EffectName
    {
        get { return StringTable.GetString(-726646040); }
    }

    /// <summary>
    /// Gets the type of the effect. ReadOnly Property.
    /// </summary>
    /// <value>The type of the effect.</value>
    public override int EffectType
    {
        get { return 1097092723; }
    }

    /// <summary>
    /// Gets the source of the glow.
    /// </summary>
    /// <returns>The source.</returns>
    public EffectSource GetSource()
    {
        return _source;
    }

    /// <summary>
    /// Sets the source of the glow.
    /// </summary>
    /// <param name="value">The source.</param>
    public void SetSource(EffectSource value)
    {
        _source = value;
    }

    /// <summary>
    /// Gets the radius.
    /// </summary>
    /// <returns>The radius.</returns>
    public double GetRadius()
    {
        return _radius;
    }

    /// <summary>
    /// Sets the radius.
    /// </summary>
    /// <param name="value">The radius, which must not be less than 0.1 nor greater than 400.</param>
    public void SetRadius(double value)
    {
        // Both ends are allowed; the old value is kept when this throws.
        if (value < 0.1 || value > 400d)
            throw new ArgumentException(StringTable.GetString(-726646052));
        _radius = value;
    }

    /// <summary>
    /// Gets a value indicating whether the glow is smooth.
    /// </summary>
    /// <returns><c>true</c> if the glow is smooth; otherwise, <c>false</c>.</returns>
    public bool IsSmooth()
    {
        return _smooth;
    }

    /// <summary>
    /// Sets a value indicating whether the glow is smooth.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetSmooth(bool value)
    {
        _smooth = value;
    }
    #endregion
}
