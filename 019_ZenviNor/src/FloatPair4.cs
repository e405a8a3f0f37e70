/// <summary>
/// Holds a mutable pair of floats, X and Y, each with a plain getter and setter, on top of
/// ByteBufferBase.
/// </summary>
internal sealed class FloatPair4 : ByteBufferBase {
    private float x;
    private float y;

    public float GetX() {
        return x;
    }

    public void SetX(float value) {
        x = value;
    }

    public float GetY() {
        return y;
    }

    public void SetY(float value) {
        y = value;
    }
}
