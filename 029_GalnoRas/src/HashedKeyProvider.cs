/*
 * Supplies a locator for its own type. The constructor hands the exception type to the base
 * FindInstanceConstructor, GetKeyHashes returns a four-entry array, and EncodeText delegates to
 * the base XorEncode with 30.
 */
using System.Collections.Generic;

using Aspose.Email;

internal sealed class HashedKeyProvider : InstanceLocator<HashedKeyProvider>
{
    public HashedKeyProvider()
    {
        base.FindInstanceConstructor<AsposeException>();
    }

    protected override long[] GetKeyHashes()
    {
        return new List<long>
        {
            0L,
            0L,
            0L,
            0L
        }.ToArray();
    }

    internal override byte[] EncodeText(string text)
    {
        return InstanceLocator<HashedKeyProvider>.XorEncode(30, text);
    }
}
