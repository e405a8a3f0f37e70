/// <summary>
/// Holds an AccumulationBuffer and the result of calling its Clone once in the constructor, and
/// returns both as stored; a null buffer fails there.
/// </summary>
internal sealed class CloneHolder {
    private AccumulationBuffer clone;
    private AccumulationBuffer original;
    public CloneHolder(AccumulationBuffer buffer) {
        original = buffer;
        clone = (AccumulationBuffer)original.Clone();
    }
    public AccumulationBuffer GetClone() {
        return clone;
    }
    public AccumulationBuffer GetOriginal() {
        return original;
    }
}
