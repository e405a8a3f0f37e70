/// <summary>
/// Pairs a KeyParameter built from d with the encryption parameters. GetCurrentValue wraps those
/// parameters in a CertificateChain. Each GetStreamSource call opens a stream for their MAC key's
/// certificate, attaches the key and wraps the stream in StreamSource3.
/// </summary>
internal sealed class ContentLoader2 : IValueHolder
{
	internal ContentLoader2(byte[] d, EncryptionParameters e)
	{
		keyParameter = new KeyParameter(d);
		encryptionParameters = e;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public object GetCurrentValue()
	{
		return new CertificateChain(ContentKind.bcxz, (NodeBase2)encryptionParameters);
	}
	public IStreamSource<IChunkReader> GetStreamSource()
	{
		ITextStream textHelper = PackageReader3.aaeh(encryptionParameters.GetMacKey().GetCertificate());
		textHelper.Attach(keyParameter);
		return new StreamSource3(textHelper);
	}

	readonly KeyParameter keyParameter;
	readonly EncryptionParameters encryptionParameters;
}
