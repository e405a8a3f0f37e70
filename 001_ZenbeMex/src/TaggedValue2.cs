/// <summary>
/// Holds an integer key and an object value, set once by the constructor and read back unchanged
/// through two getters.
/// </summary>
internal sealed class TaggedValue2 {
    private readonly int key;
    private readonly object value;
    internal TaggedValue2(int key, object value) {
        this.key = key;
        this.value = value;
    }
    internal int GetKey() {
        return key;
    }
    internal object GetValue() {
        return value;
    }
}
