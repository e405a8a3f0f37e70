/// <summary>
/// LegacyBase subtype with no fields and only a parameterless constructor.
/// </summary>
internal sealed class ReservedSlot : LegacyBase {
    public ReservedSlot() {
    }
}
