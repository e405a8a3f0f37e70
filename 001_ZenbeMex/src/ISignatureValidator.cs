/*
 * Contract for validators that list their supported keys, apply the changes between an original
 * and an updated signature set while collecting messages, and copy themselves.
 */
using System.Collections.Generic;

internal abstract class ISignatureValidator
{
    public abstract ISet<ResourceKey2> GetSupportedKeys();

    public abstract void ApplyChanges(DocumentSecurity security, SignatureSet original, SignatureSet updated, ICollection<string> messages);

    public abstract ISignatureValidator CreateCopy();

    protected ISignatureValidator()
    {
    }
}
