/// <summary>
/// A record that moves the target to a fixed position.
/// </summary>
internal sealed class PaddingRecord : PositionedRecord
{
    public override void ApplyToTarget(NestedStreamContext target)
    {
        SetPosition(8L);
    }
}
