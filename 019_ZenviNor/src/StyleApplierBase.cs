/// <summary>
/// Builds a new SceneState from the render state's preferences, cloned unit and world matrices,
/// scale and unit type, with no layer. It lets the subclass adjust that state, then pushes it keyed
/// by the entity's flags.
/// </summary>
internal abstract class StyleApplierBase : StrategyBase
{
    protected abstract void ApplyStyleTo(FlagsHolder entity, SceneState curveReader, RenderState11 handler);

    protected override void ApplyCore(PacketHeader3 a, RenderState11 b)
    {
        // The cast throws InvalidCastException if the entity is not a FlagsHolder.
        FlagsHolder val = (FlagsHolder)(object)a;
        SceneState val2 = new SceneState();
        val2.SetPreferences(b.GetImage().GetPreferences());
        val2.SetSecondaryMatrix(b.GetUnitTransform().Clone());
        val2.SetPrimaryMatrix(b.GetWorldTransform().Clone());
        val2.SetScaleFactor(b.GetScale());
        val2.SetTransform(b.GetUnitType());
        val2.SetLayer(null);
        ApplyStyleTo(val, val2, b);
        b.PushState((int)val.GetFlags(), val2);
    }
}
