/*
 * Sums a cost over the text signatures of a signing operation or a preview, passing each one to a
 * handler picked from its implementation kind and native flag. Both public methods return 0 when
 * the argument is not the expected subtype, and a signature with no matching handler adds nothing
 * to the total.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;

/// <inheritdoc />
internal sealed class TextSignatureCounter : TypeCache<TextSignatureCounter>, ISizeResolver
{
    /// <inheritdoc />
    public int CalculatePoints(SignatureOperation2 operation)
    {
        int cost = 0;

        // Only a document handler can apply signatures, so any other operation returns zero.
        if (operation is SignatureDocumentHandler2 documentHandler)
        {
            foreach (TextSignature textSignature in operation.GetDocument2().GetTextSignatures())
            {
                var handler = this.GetHandlerFor(textSignature);

                if (handler != null)
                {
                    cost += handler.ApplyTextSignature(documentHandler, textSignature);
                }

                // Checked after each signature is costed, so a cancel returns the partial sum
                // counted so far rather than zero.
                if (operation.GetIsCanceled())
                {
                    break;
                }
            }
        }

        return cost;
    }

    /// <inheritdoc />
    public int CalculatePoints(PreviewProcessor processor)
    {
        var cost = 0;

        if (processor is WordsSignatureContext signatureContext)
        {
            signatureContext.Document();

            foreach (var signatureInfo in processor.GetMetaInfos())
            {
                // Metadata for other signature types is skipped, and text metadata of another
                // class is also ignored by the pattern check below.
                if (signatureInfo.SignatureType != SignatureType.Text)
                {
                    continue;
                }

                if (signatureInfo is TextSignatureMetaInfo textData)
                {
                    var handler = this.GetHandlerFor(textData);

                    if (handler != null)
                    {
                        cost += handler.ApplyTextSignatures(signatureContext, textData);
                    }
                }
            }
        }

        return cost;
    }

    private ISignatureHandler3 GetHandlerFor(TextSignatureMetaInfo textData)
    {
        return this.GetHandlerFor(textData.SignatureImplementation, textData.Native);
    }

    private ISignatureHandler3 GetHandlerFor(TextSignature textSignature)
    {
        return this.GetHandlerFor(textSignature.SignatureImplementation, textSignature.Native);
    }

    private ISignatureHandler3 GetHandlerFor(TextSignatureImplementation textSignatureImplementation, bool isNative)
    {
        ISignatureHandler3 handler = null;

        switch (textSignatureImplementation)
        {
            case TextSignatureImplementation.Native:
                handler = TypeCache<TextSignatureHandler2>.GetOrCreate();
                break;
            // A watermark with the native flag set goes to the word processor handler; otherwise
            // it falls back to the same handler as the Native case.
            case TextSignatureImplementation.Watermark:
                if (isNative)
                {
                    handler = TypeCache<WordTextSignatureProcessor>.GetOrCreate();
                }
                else
                {
                    handler = TypeCache<TextSignatureHandler2>.GetOrCreate();
                }

                break;
            case TextSignatureImplementation.FormField:
                handler = TypeCache<TextSignatureApplier>.GetOrCreate();
                break;
        }

        // Any implementation value not listed above leaves this null, which both callers treat as
        // zero cost.
        return handler;
    }
}
