/// <summary>
/// An effect whose name and type come from its node.
/// </summary>
[CadEntityMarker]
internal sealed partial class BasicEffect : RenderSettings
{
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="BasicEffect"/> class.
    /// </summary>
    /// <param name="node">The node.</param>
    internal BasicEffect(ObjectNode node)
        : base(node)
    {
        
    }
    #endregion
    #region MemberAccess

    /// <summary>
    /// Gets the name of the effect. ReadOnly Property.
    /// </summary>
    /// <value>The name of the effect.</value>
    public override string EffectName
    {
        // Both name and type come from state set while loading from the node, not from fixed
        // values.
        get { return _effectName; }
    }

    /// <summary>
    /// Gets the type of the effect. ReadOnly Property.
    /// </summary>
    /// <value>The type of the effect.</value>
    public override int EffectType
    {
        get { return _effectType; }
    }
    #endregion
}
