using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
///   Images text signature processor
/// </summary>
internal sealed class ImageSignatureProcessor : SingletonBase<ImageSignatureProcessor>, ISignHandler
{
	/// <summary>
	///   Initializes a new instance of the <see cref="ImageSignatureProcessor" /> class.
	/// </summary>
	public ImageSignatureProcessor()
	{
	}

	/// <summary>
	///   Passes each text sign option to the signer of its implementation
	/// </summary>
	/// <param name="context">Signing context</param>
	public void Process(SigningContext context)
	{
		foreach (SignOptions options in context.GetSignOptionsCollection().GetSignTextSignOptions())
		{
			// Each option here must be ImagesSignTextOptions, or the as-cast gives null and the
			// property read throws. Implementation values other than the two cases are skipped.
			switch ((options as ImagesSignTextOptions).SignatureImplementation)
			{
				case ImagesTextSignatureImplementation.TextAsImage:
					SingletonBase<ImageTextSigner>.Instance().Apply(context, options);
					break;
				case ImagesTextSignatureImplementation.Watermark:
					SingletonBase<ImagesTextSigner>.Instance().ApplyTextSignature(context, options);
					break;
			}
		}
	}
}
