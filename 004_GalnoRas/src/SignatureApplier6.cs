/*
 * Applies image sign options to a processor's image. Sign walks every option in the processor's
 * list, and SignWithOptions applies one given option. Both go through ApplyImageStyle, which does
 * nothing when the processor is not an ImageSignature3, has no image, or the option is not
 * ImageSignOptions.
 */
using GalnoRas.Signature.Options;

internal sealed class SignatureApplier6 : TypeCache<SignatureApplier6>, ISigner
{
    #region ISigner Members

    public void Sign(SignedDocumentProcessor processor)
    {
        ImageSignature3 signature = processor as ImageSignature3;
        if (signature?.Image != null)
        {
            foreach (SignOptions signingData in signature.GetSignOptions().GetItems())
            {
                this.ApplyImageStyle(signature, signingData as ImageSignOptions);
                // A false result from the progress callback stops the loop and leaves the later
                // options unapplied.
                if (!signature.RaiseProcessProgress())
                {
                    break;
                }
            }
        }
    }

    public void SignWithOptions(SignedDocumentProcessor processor, SignOptions signingData)
    {
        this.ApplyImageStyle(processor as ImageSignature3, signingData as ImageSignOptions);
    }

    #endregion

    private void ApplyImageStyle(ImageSignature3 signature, ImageSignOptions signingData)
    {
        SelneNo.Image asposeImage = signature?.Image;

        if (asposeImage != null)
        {
            if (signingData != null)
            {
                try
                {
                    signingData.GetOrCreateRenderer().Apply(asposeImage);
                    SignatureImageHelper.SignImage(asposeImage, signingData.GetOrCreateStream(), signingData.RotationAngle, signingData, signature);
                    return;
                }
                finally
                {
                    // Disposal runs whether rendering and signing succeed or throw.
                    signingData.DisposeAll();
                }
            }
        }
    }
}
