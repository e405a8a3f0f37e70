/*
 * Draws a text signature onto the image of an image-signature document. When the image exists and
 * the options are text options, it attaches the options' renderer, signs the image with the
 * options' image stream and rotation angle, then raises progress.
 */
using SelneNo;
using GalnoRas.Signature.Options;

internal sealed class TextSignatureProcessor : TypeCache<TextSignatureProcessor>, ISignatureHandler4
{
    public void Sign(SignedDocumentProcessor document, SignOptions options)
    {
        TextSignOptions textOptions = options as TextSignOptions;
        ImageSignature3 signature = document as ImageSignature3;
        Image image = signature.Image;
        if (image == null)
        {
            return;
        }
        if (textOptions != null)
        {
            options.GetOrCreateRenderer().Attach(image);
            SignatureImageHelper.SignImage(image, textOptions.GetImageStream(), textOptions.RotationAngle, options, signature);
            signature.RaiseProcessProgress();
        }
    }
}
