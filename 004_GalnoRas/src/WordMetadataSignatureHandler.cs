/*
 * Reads, writes and removes metadata signatures kept as custom document properties of a
 * word-processing document. Writing and removal act only when the operation's content is a
 * ZenbeMex.Document and do nothing otherwise.
 */
using System.Collections.Generic;

internal sealed class WordMetadataSignatureHandler : TypeCache<WordMetadataSignatureHandler>, IMetadataSignatureStore
{
    public GalnoRas.Signature.Domain.MetadataSignature GetSignature(SignatureOperation operation, string metadataKey)
    {
        // Ignores the operation and always pairs the info key with the caller's metadata key.
        return new GalnoRas.Signature.Domain.WordProcessingMetadataSignature(
            SignKeys.GetInfoKey(), metadataKey);
    }

    public void SetSignature(SignatureOperation operation, GalnoRas.Signature.Domain.MetadataSignature signMetadata)
    {
        var doc = operation.GetDocument().GetContent() as ZenbeMex.Document;
        if (doc != null)
        {
            MetadataSignatureProcessor.SetCustomProperty(doc, signMetadata);
        }
    }
    
    public void RemoveSignature(SignatureOperation operation)
    {
        var doc = operation.GetDocument().GetContent() as ZenbeMex.Document;
        if (doc != null)
        {
            // Matching names are gathered first and removed afterwards, because removing from
            // CustomDocumentProperties while enumerating it could break the enumeration.
            List<string> removeProps = new List<string>();
            foreach (ZenbeMex.Properties.DocumentProperty prop in doc.CustomDocumentProperties)
            {
                if (SignKeys.IsSignatureEntry(prop.Name) ||
                    SignKeys.IsInfoEntry(prop.Name))
                {
                    removeProps.Add(prop.Name);
                }
            }

            foreach (string key in removeProps)
            {
                if (doc.CustomDocumentProperties.Contains(key))
                {
                    doc.CustomDocumentProperties.Remove(key);
                }
            }
        }
    }
}
