/*
 * Writes metadata signatures into a ZenbeMex document as custom document properties. Sign walks
 * the sign options, handling only MetadataSignOptions that carry a signature list. It stores each
 * qualifying signature through SetCustomProperty, records and logs it, then reports progress.
 * SetCustomProperty replaces any property of the same name with one typed by the signature's
 * metadata type.
 */
using ZenbeMex;
using ZenbeMex.Properties;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System;

/// <summary>
/// Metadata signing handler
/// </summary>
internal sealed class MetadataSignatureProcessor : TypeCache<MetadataSignatureProcessor>, ISigner
{
    /// <summary>
    /// Process signing handler 
    /// </summary>
    /// <param name="context">The signing context</param>
    public void Sign(SignedDocumentProcessor context)
    {
        // Only ZenbeMex documents are handled; for any other document object the method
        // returns without signing.
        var document = context.GetDocument().GetDocumentObject() as Document;
        if (document == null)
        {
            return;
        }

        foreach (var signOptions in context.GetSignOptions().GetAll())
        {
            var options = signOptions as MetadataSignOptions;
            if (options != null && options.Signatures != null)
            {
                try
                {
                    foreach (var signature in options.Signatures)
                    {
                        // Names recognised as signature or info entries are skipped, so they are
                        // neither stored nor logged.
                        if (!SignKeys.IsSignatureEntry(signature.Name) && !SignKeys.IsInfoEntry(signature.Name))
                        {
                            SetCustomProperty(document, signature);
                            options.AddSignature(new object[] { signature });
                            context.LogSignatureAdded(options, 0);
                        }
                    }
                    // Progress is raised once per options object, not once per signature.
                    context.RaiseProcessProgress();
                }
                finally
                {
                    // ResetState runs even when a property write throws; the exception then
                    // propagates and ends the loop.
                    options.ResetState();
                }
                // Cancellation is checked only between options objects, so an options object that
                // has started is finished before Sign stops.
                if (context.GetIsCanceled())
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Process unified signing handler 
    /// </summary>
    /// <param name="context">The signing context</param>
    /// <param name="options">The sign options</param>
    public void SignWithOptions(SignedDocumentProcessor context, SignOptions options)
    {
    }

    /// <summary>
    /// Adds custom Metadata properties to doc
    /// </summary>
    internal static void SetCustomProperty(Document doc, MetadataSignature item)
    {
        var name = item.Name;

        // Removing the property first lets the add below replace an existing property of the same
        // name.
        if (doc.CustomDocumentProperties.Contains(name))
        {
            doc.CustomDocumentProperties.Remove(name);
        }

        switch (item.Type)
        {
            case MetadataType.Boolean:
                doc.CustomDocumentProperties.Add(name, item.ToBoolean());
                return;
            case MetadataType.Integer:
                doc.CustomDocumentProperties.Add(name, item.ToInteger());
                return;
            case MetadataType.Double:
                doc.CustomDocumentProperties.Add(name, item.ToDouble());
                return;
            case MetadataType.DateTime:
                doc.CustomDocumentProperties.Add(name, item.ToDateTime());
                return;
        }

        // Any type without a case above is stored as its ToString text.
        doc.CustomDocumentProperties.Add(name, item.ToString());
    }
}
