/// <summary>
/// Creates its deriver from the context's policy at construction. Encrypt fills a buffer of the
/// deriver's output size from the input and the context's key, and BlockSize reports the deriver's
/// block size.
/// </summary>
internal sealed class TransformAdapter : IChecksumSource {
    private KeyDeriver3 deriver;
    private readonly ContextBase4 context;
    public TransformAdapter(ContextBase4 context) {
        this.context = context;
        Initialize(this.context.GetContext());
    }
    private void Initialize(PolicyContext policy) {
        deriver = policy.CreateDeriver();
    }
    public byte[] Encrypt(byte[] input) {
        byte[] output = new byte[deriver.GetOutputSize()];
        deriver.Compute(output, input, ((KeyedContext)(object)context).Key);
        return output;
    }
    public int BlockSize() {
        return deriver.GetBlockSize();
    }
}
