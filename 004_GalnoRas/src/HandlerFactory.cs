/*
 * Detects a document's format by reading its stream, records the format and a matching file type
 * on the load options, and builds the signature handler for it. The public CreateHandler does the
 * detection, turns the format into an extension to find the file type, rewinds the document, and
 * then looks up a category number for the format. The internal overload maps that number to one
 * concrete handler class. All handlers get the same signature, document, saver and option objects,
 * so any file type or context set during detection reaches the handler through the load options.
 */
using System;
using System.IO;
using System.Linq;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal static class HandlerFactory
{
    internal static SignatureHandlerBase2 CreateHandler(GalnoRas.Signature.Signature signature, int category, DocumentFormat2 format, SignatureDocument document, SignatureSaver saver, LoadOptions loadOptions, SaveOptions saveOptions, Boolean hasPassword)
    { 
        SignatureHandlerBase2 result = null;
        // Each known category number builds exactly one handler class. Categories 1 and 3 are the
        // only ones that also get the password flag.
        switch (category)
        {
            case 1: result = new SignatureOptionsHandler(signature, format, document, saver, loadOptions, saveOptions, hasPassword); break;
            case 2: result = new PdfSignatureHandler(signature, format, document, saver, loadOptions, saveOptions); break;
            case 4: result = new SignatureSessionFactory(signature, format, document, saver, loadOptions, saveOptions); break;
            case 3: result = new SignatureFactory(signature, format, document, saver, loadOptions, saveOptions, hasPassword); break;
            // Category 5 is split by format: formats in SignatureDocumentHandler.DefaultFormats go
            // to that class, and all other formats go to SignatureRegistry.
            case 5:
                if (SignatureDocumentHandler.DefaultFormats.Contains(format))
                {
                    result = new SignatureDocumentHandler(signature, format, document, saver, loadOptions, saveOptions);
                }
                else
                {
                    result = new SignatureRegistry(signature, format, document, saver, loadOptions, saveOptions);
                }
                break;
            case 11: result = new SignatureHandler(signature, format, document, saver, loadOptions, saveOptions); break;
            case 99: result = new CertificateSignatureHandler(signature, format, document, saver, loadOptions, saveOptions); break;
            // A category with no case here makes the method return null, so callers have to handle
            // a null handler.
            default: result = null; break;
        }
        return result;
    }

    public static SignatureHandlerBase2 CreateHandler(GalnoRas.Signature.Signature signature, SignatureDocument document, SignatureSaver saver, LoadOptions loadOptions, SaveOptions saveOptions)
    {
        DocumentFormat2 format = DocumentFormat2.Undefined;
        try
        {
            // Detection reads the document stream and may pass the password. If it throws, the
            // finally block still rewinds the stream and the exception propagates, so the
            // Undefined default is never used for a handler.
            format = StreamHelper.ParseFromStream(document.ReadSeekableStream(), loadOptions.Password);
            // The enum name becomes the extension, so a format named X gives ".X". Compressed
            // formats are then replaced by their usual short extension.
            String ext = String.Format(".{0}", format);
            ext = AddCompressionExtension(format, ext);
            FileType fileType = FileType.FromExtension(ext);
            // If the detected format gives no known file type, the extension of the document's
            // content string is used instead, but only when that string is non-empty.
            if (fileType == null && !String.IsNullOrEmpty(document.GetContent()))
            {
                fileType = FileType.FromExtension(Path.GetExtension(document.GetContent()));
            }
            loadOptions.SetResourceContext(format);
            loadOptions.SetFileType(fileType);
        }
        finally { document.Rewind(); }

        // The rewind in the finally block has already run, so the handler built below starts
        // reading the stream from the beginning.
        Boolean hasPassword = !String.IsNullOrEmpty(loadOptions.Password);
        int category = new FileTypeCategoryMap().GetCategory(format);
        return CreateHandler(signature, category, format, document, saver, loadOptions, saveOptions, hasPassword);
    }

    private static String AddCompressionExtension(DocumentFormat2 format, String ext)
    {
        switch (format)
        {
            // Gzip gives ".gz" instead of ".Gzip". Any format not listed keeps the ".X" value it
            // was given.
            case DocumentFormat2.Gzip:
                ext = ".gz";
                break;
            case DocumentFormat2.SevenZip:
                ext = ".7z";
                break;
            case DocumentFormat2.Lz:
                ext = ".lz";
                break;
        }

        return ext;
    }
}
