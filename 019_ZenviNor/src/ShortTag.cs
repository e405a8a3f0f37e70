/// <summary>
/// Shape record holding one unsigned 16-bit value behind a getter and a setter.
/// </summary>
internal sealed class ShortTag : ShapeRecord5 {
    private ushort value;

    internal ushort GetValue() {
        return value;
    }

    internal void SetValue(ushort value) {
        this.value = value;
    }
};
