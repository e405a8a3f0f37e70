/*
 * Checks the stamps on one PDF page against text verification options, matching stamp text, stamp
 * ID or both. VerifyAt returns false unless the options are TextVerifyOptions and the binding
 * yields a content editor. VerifyStamps then walks the page's stamps and stops at the first one
 * that passes.
 */
using DraneZo.Facades;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;

internal sealed class TextStampVerifier : TypeCache<TextStampVerifier>, ISignatureVerifier
{
    public bool VerifyAt(StyleSourceBinding binding, int pageNumber, object context, VerifyOptions options)
    {
        TextVerifyOptions textOptions = options as TextVerifyOptions;
        PdfContentEditor editor = binding.GetOrCreateContentEditor();
        bool result = textOptions != null && editor != null;
        if (result)
        {
            result = VerifyStamps(textOptions, editor, pageNumber);
        }
        return result;
    }

    private bool VerifyStamps(TextVerifyOptions options, PdfContentEditor editor, int pageNumber)
    {
        // With neither a text nor a positive ID to look for, no stamp is examined and the result
        // is false.
        bool result = !string.IsNullOrEmpty(options.Text) || options.SignatureID > 0;
        if (result)
        {
            SignatureSettings2 settings;
            foreach (StampInfo stamp in editor.GetStamps(pageNumber))
            {
                string text = stamp?.Text;
                if (!string.IsNullOrEmpty(options.Text))
                {
                    // Each stamp's match settings are imported into the options whether or not
                    // settings.Visible() reports a match.
                    settings = BarcodeVerifier2.MatchText(text, options.Text, options.MatchType, (IDataEncryption)null);
                    settings.SetBoundsFromStamp(stamp);
                    settings.Implementation(TextSignatureImplementation.Native);
                    options.ImportSignature(settings);
                    result = settings.Visible();
                }
                // When no text is given, the ID alone decides.
                if ((result || string.IsNullOrEmpty(options.Text)) && options.SignatureID > 0)
                {
                    // A null stamp passes the ID test.
                    result = stamp != null ? stamp.StampId == options.SignatureID : true;
                }
                if (result)
                {
                    break;
                }
            }
        }
        return result;
    }

    public bool Verify(StyleSourceBinding binding, VerifyOptions options)
    {
        // Delegates to SignatureVerifier6 with this instance and a null IVerifier.
        IVerifier verifier = null;
        return SignatureVerifier6.Verify(verifier, this, binding, options);
    }
}
