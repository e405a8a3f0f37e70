/// <summary>
/// Abstract block transform whose subclasses fill a caller's buffer per block, return a new array
/// for the final block, and may override the empty Dispose.
/// </summary>
internal abstract class TableTransform : System.IDisposable {
    public abstract int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset);
    public abstract byte[] TransformFinalBlock(byte[] input, int inputOffset, int inputCount);
    protected TableTransform() {
    }
    public virtual void Dispose() {
    }
}
