/// <summary>
/// Value node that passes 0 to its base and stores a native-sized integer handle.
/// </summary>
internal sealed class NativeHandleHolder : ValueNodeBase {
    private nint handle;
    public NativeHandleHolder() : base(0) {
    }
}
