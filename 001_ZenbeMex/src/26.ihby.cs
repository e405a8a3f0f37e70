/// <summary>
/// Exposes a shape with hidden, locked and anchored flags, of which only hidden can be set.
/// </summary>
internal interface IShapeFlags
{
    bool IsHidden();

    bool IsLocked();

    ZenbeMex.Drawing.ShapeBase GetShape();

    bool IsAnchored();

    void IsHidden(bool value);
}
