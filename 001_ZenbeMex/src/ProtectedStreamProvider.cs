/// <summary>
/// Gives access to the keys of a protected stream.
/// </summary>
internal sealed class ProtectedStreamProvider
{
	private readonly KeyDescriptor mKeyDescriptor;
	/// <summary>
	/// Null when built with the one-argument constructor.
	/// </summary>
	private readonly IBufferTransform mTransform;

	public ProtectedStreamProvider(KeyDescriptor keyDescriptor) : this(keyDescriptor, null)
	{
	}

	public ProtectedStreamProvider(KeyDescriptor keyDescriptor, IBufferTransform transform)
	{
		mKeyDescriptor = keyDescriptor;
		mTransform = transform;
	}

	public CertificateChain GetContentStream()
	{
		return mKeyDescriptor.FirstKey();
	}

	private byte[] Transform(byte[] data)
	{
		// Falls back to the input when there is no transform or when Decrypt returns null.
		return mTransform?.Decrypt(data) ?? data;
	}
}
