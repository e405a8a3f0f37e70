using System;
using System.Collections.Generic;

/// <summary>
/// Shadow effect settings.
/// </summary>
[CadEntityMarker]
internal sealed partial class ShadowEffect : RenderSettings
{
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="ShadowEffect"/> class.
    /// </summary>
    public ShadowEffect()
    {
        // 0.1 is the smallest distance SetDistance accepts, so the default is already in range.
        _distance = 0.1;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ShadowEffect"/> class.
    /// </summary>
    /// <param name="node">The node.</param>
    internal ShadowEffect(ObjectNode node)
        : base(node)
    {
        // The distance is reset after the base loads the node, so a distance loaded into this
        // field would be overwritten.
        _distance = 0.1;
    }
    #endregion
    #region MemberAccess

    /// <summary>
    /// Gets the name of the effect. ReadOnly Property.
    /// </summary>
    /// <value>The name of the effect.</value>
    public override string EffectName
    {
        get { return StringTable.GetString(-726645913); }
    }

    /// <summary>
    /// Gets the type of the effect. ReadOnly Property.
    /// </summary>
    /// <value>The type of the effect.</value>
    public override int EffectType
    {
        get { return 1198747202; }
    }

    /// <summary>
    /// Gets the distance.
    /// </summary>
    /// <returns>The distance.</returns>
    public double GetDistance()
    {
        return _distance;
    }

    /// <summary>
    /// Sets the distance, which must not be less than 0.1 nor greater than 1000.
    /// </summary>
    /// <param name="value">The new distance.</param>
    public void SetDistance(double value)
    {
        // Both ends are allowed; the old value is kept when this throws.
        if (value < 0.1 || value > 1000d)
            throw new ArgumentException(StringTable.GetString(-726645937));

        _distance = value;
    }
    #endregion

    #region methods

    /// <summary>
    /// Gets the node holding the settings.
    /// </summary>
    /// <returns>The node.</returns>
    internal override ObjectNode ToNode()
    {
        var resbase = base.ToNode();

        // The base node's children are copied into a list so the shadow's own node can be added.
        var children = new List<Layer2>(resbase.GetChildren());

        // The shadow node holds its distance as one number in pixels.
        Layer2.AddToList(new ObjectNode(new ByteBuffer(StringTable.GetString(-726646111)),
            new ByteBuffer(StringTable.GetString(-726646001)), EffectName,
            new Layer2[] { new NumberNode(new ByteBuffer(StringTable.GetString(-726645998)), GetDistance(), MeasureUnit.Pixels) }), children);

        // The children are written back as a new array; the base node is changed in place and
        // returned.
        resbase.SetChildren(children.ToArray());

        return resbase;
    }
    #endregion
}
