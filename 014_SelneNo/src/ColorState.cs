/// <summary>
/// Mutable holder of an index, a mode, a vector, RGBA bytes, and shift and level bytes.
/// </summary>
internal sealed class ColorState {
    public int Index;

    public byte Mode;

    public MvClass Vector;

    public byte Red;

    public byte Green;

    public byte Blue;

    public byte Alpha;

    public byte Shift;

    public byte Level;

    public ColorState()
    {
    }
}
