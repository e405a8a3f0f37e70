/// <summary>
/// Hands out one reused array sized through EnsureCapacity; Release drops the reference.
/// </summary>
internal sealed class ResizableBuffer<T0>
    : ArrayFactory3<T0>
{
    private T0[] _buffer;

    public override T0[] ReadArray(int size) {
        EnsureCapacity(ref _buffer, size);
        return _buffer;
    }

    public override void Release() {
        _buffer = null;
    }
}
