/*
 * Writes metadata signatures into the XMP metadata of a PDF document. Sign first asks
 * RegisterPdfNamespaceURIs whether any signature's tag prefix lacks a registered namespace. If one
 * does, SavePdfDocumentMetadata registers all prefixes and saves the metadata to a stream, and the
 * signable context reloads its document from that stream. Sign then walks every
 * MetadataSignOptions and hands each plain signature to SetMetadataValue. SetMetadataValue builds
 * the value with CreateXmpValue and the key with GetMetadataKey. Progress is raised per signature,
 * and cancellation is checked after each options batch.
 */
using System.IO;
using DraneZo;
using DraneZo.Facades;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class PdfMetadataSigner : TypeCache<PdfMetadataSigner>, ISigner
{
    public void Sign(SignedDocumentProcessor context)
    {
        // Special case: PDF format
        var pdfSignContext = context as SignableDocument;
        // Only content that is an DraneZo Document is signed; any other content returns here
        // and nothing is written.
        var pdfSignDocument = context.GetDocument().GetContent() as Document;
        if (pdfSignDocument == null) return;

        var pdfMetadata = new PdfXmpMetadata(pdfSignDocument);

        // Add document namespaces
        if (RegisterPdfNamespaceURIs(context, pdfMetadata))
        {
            // Re-save PDF document and update original document content
            var stream = SavePdfDocumentMetadata(context, pdfMetadata);
            // Reset clears the context before TryLoad reads the re-saved bytes. The local
            // reference is then switched to the reloaded document so that the writes below land in
            // the document that now carries the registered namespaces.
            if (pdfSignContext != null)
            {
                pdfSignContext.Reset(null);
                pdfSignContext.TryLoad(stream);
                pdfSignDocument = pdfSignContext.PdfDocument;
            }
        }

        // Sign document
        foreach (SignOptions signOptions in context.GetSignOptions().GetOptions())
        {
            var question = signOptions as MetadataSignOptions;
            if (question != null && question.Signatures != null)
            {
                try
                {
                    foreach (MetadataSignature signature in question.Signatures)
                    {
                        // Names reserved for signature or info entries are not written as
                        // metadata. Progress is still raised for them, so each signature advances
                        // progress exactly once.
                        if (!SignKeys.IsSignatureEntry(signature.Name) &&
                            !SignKeys.IsInfoEntry(signature.Name))
                        {
                            PdfMetadataSigner.SetMetadataValue(pdfSignDocument, signature);
                            question.AddSignature(new object[]
                            {
                                signature
                            });
                            context.LogSignatureAdded(question, 0);
                        }

                        context.RaiseProcessProgress();
                    }
                }
                finally
                {
                    // Runs even if writing a value throws, so the options object is always told
                    // its batch has finished.
                    question.CompleteSignatures();
                }
                // Cancellation is checked only between options batches. A batch that has started
                // is written in full before Sign returns.
                if (context.GetIsCanceled())
                {
                    return;
                }
            }
        }
    }

    public void SignWithOptions(SignedDocumentProcessor context, SignOptions options)
    {
    }

    /// <summary>
    /// Overwrites the key when the metadata already holds it and adds it otherwise. When
    /// CreateXmpValue yields null, nothing is written and null is returned.
    /// </summary>
    internal static XmpValue SetMetadataValue(Document document, MetadataSignature signature)
    {
        XmpValue xmpValue = PdfMetadataSigner.CreateXmpValue(signature);
        if (xmpValue != null)
        {
            string xmpMetadataName = PdfMetadataSigner.GetMetadataKey(signature);
            if (document.Metadata.Contains(xmpMetadataName))
            {
                document.Metadata[xmpMetadataName] = xmpValue;
            }
            else
            {
                document.Metadata.Add(xmpMetadataName, xmpValue);
            }
        }
        return xmpValue;
    }

    /// <summary>
    /// A name that already contains a colon, such as "dc:title", is used as is. Otherwise a
    /// PdfMetadataSignature supplies its qualified name, and any other signature is put under the
    /// xmp prefix, so "CreatorTool" becomes "xmp:CreatorTool".
    /// </summary>
    internal static string GetMetadataKey(MetadataSignature signature)
    {
        string name = signature.Name;
        if (!name.Contains(":"))
        {
            var xmpMetadataSignature = signature as PdfMetadataSignature;
            if (xmpMetadataSignature != null)
            {
                name = xmpMetadataSignature.GetQualifiedName();
            }
            else
            {
                name = string.Format("xmp:{0}", signature.Name);
            }
        }
        return name;
    }

    /// <summary>
    /// A PdfMetadataSignature converts itself. Other signatures are converted by their declared
    /// Type, with Boolean going through ToInteger just as Integer does. Any type not listed falls
    /// back to the signature's string form.
    /// </summary>
    internal static XmpValue CreateXmpValue(MetadataSignature signature)
    {
        XmpValue xmpValue = null;
        var xmpMetadataSignature = signature as PdfMetadataSignature;
        if (xmpMetadataSignature != null)
        {
            xmpValue = xmpMetadataSignature.ToXmpValue();
        }
        else
        {
            switch (signature.Type)
            {
                case MetadataType.Boolean:
                    xmpValue = new XmpValue(signature.ToInteger());
                    break;
                case MetadataType.Integer:
                    xmpValue = new XmpValue(signature.ToInteger());
                    break;
                case MetadataType.Double:
                    xmpValue = new XmpValue(signature.ToDouble());
                    break;
                case MetadataType.DateTime:
                    xmpValue = new XmpValue(signature.ToDateTime());
                    break;
                default:
                    xmpValue = new XmpValue(signature.ToString());
                    break;
            }
        }
        return xmpValue;
    }

    /// <summary>
    /// Only a PdfMetadataSignature carries a tag prefix; any other signature yields an empty
    /// string, which means no namespace is needed.
    /// </summary>
    private string GetTagPrefix(MetadataSignature signature)
    {
        var xmpMetadataSignature = signature as PdfMetadataSignature;
        string result = string.Empty;
        if (xmpMetadataSignature != null)
        {
            result = xmpMetadataSignature.TagPrefix;
        }
        return result;
    }

    /// <summary>
    /// Starts from the URI stored under the empty-string key and replaces it with the prefix's own
    /// URI when the table contains that prefix.
    /// </summary>
    private string GetNamespaceUri(string key)
    {
        string result = PdfMetadataSignature.GetNamespaceUris()[string.Empty];
        if (PdfMetadataSignature.GetNamespaceUris().ContainsKey(key))
        {
            result = PdfMetadataSignature.GetNamespaceUris()[key];
        }
        return result;
    }

    /// <summary>
    /// Returns true when there is no prefix or the prefix is already mapped. With register false,
    /// an unmapped prefix returns false and nothing changes. With register true, the prefix is
    /// mapped first and true is returned.
    /// </summary>
    private bool TryToRegisterNamespace(PdfXmpMetadata pdfMetadata, MetadataSignature signature, bool register)
    {
        bool result = true;
        string tagPrefix = GetTagPrefix(signature);
        if (!string.IsNullOrEmpty(tagPrefix))
        {
            result = !string.IsNullOrEmpty(pdfMetadata.GetNamespaceURIByPrefix(tagPrefix));
            if (!result && register)
            {
                string namespaceUri = GetNamespaceUri(tagPrefix);
                pdfMetadata.RegisterNamespaceURI(tagPrefix, namespaceUri);
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Only checks and never registers, because it passes register false. The result is true as
    /// soon as one signature has an unmapped prefix, and that stops both loops. Options with no
    /// signatures leave the result unchanged.
    /// </summary>
    private bool RegisterPdfNamespaceURIs(SignedDocumentProcessor context, PdfXmpMetadata pdfMetadata)
    {
        bool result = false;
        foreach (SignOptions signOptions in context.GetSignOptions().GetOptions())
        {
            var metadataOptions = signOptions as MetadataSignOptions;
            if (metadataOptions != null && metadataOptions.Signatures != null)
            {
                foreach (MetadataSignature signature in metadataOptions.Signatures)
                {
                    result = !TryToRegisterNamespace(pdfMetadata, signature, false);
                    if (result)
                    {
                        break;
                    }
                }
            }
            if (result)
            {
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Registers the prefix of every signature in every metadata options object, not just the first
    /// missing one. It then saves the whole metadata into a new MemoryStream that the caller owns.
    /// </summary>
    private Stream SavePdfDocumentMetadata(SignedDocumentProcessor context, PdfXmpMetadata pdfMetadata)
    {
        foreach (SignOptions signOptions in context.GetSignOptions().GetOptions())
        {
            var metadataOptions = signOptions as MetadataSignOptions;
            if (metadataOptions != null)
            {
                if (metadataOptions.Signatures != null)
                {
                    using (var enumerator = metadataOptions.Signatures.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            var signature = enumerator.Current;
                            TryToRegisterNamespace(pdfMetadata, signature, true);
                        }
                    }
                }
            }
        }
        var stream = new MemoryStream();
        pdfMetadata.Save(stream);
        return stream;
    }
}
