/// <summary>
/// Carries a PackedColor5 payload and 16-bit X and Y origin values on top of ShapeRecord5, each
/// exposed through plain get and set methods that store values unchecked.
/// </summary>
internal sealed class BlockInfo : ShapeRecord5 {
    private PackedColor5 payload;
    private short originX;
    private short originY;
    internal PackedColor5 GetPayload() {
        return payload;
    }
    internal void SetPayload(PackedColor5 value) {
        payload = value;
    }
    internal short GetOriginX() {
        return originX;
    }
    internal void SetOriginX(short value) {
        originX = value;
    }
    internal short GetOriginY() {
        return originY;
    }
    internal void SetOriginY(short value) {
        originY = value;
    }
}
