/// <summary>
/// Reads and writes the inherited byte as a LineStyle3 through plain casts.
/// </summary>
internal sealed class ModeAccessor : ByteValueBase
{
    public LineStyle3 GetMode() {
        var value = GetByte();
        return (LineStyle3)value;
    }

    public void SetMode(LineStyle3 mode) {
        this.SetByte((byte)mode);
    }
}
