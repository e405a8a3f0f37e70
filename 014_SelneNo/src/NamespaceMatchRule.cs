/*
 * Passes only when the token's __nb2a942f6917ed75545128f9b() result is a known MIME type and the
 * token has an entry under a fixed key whose value equals that same key, ignoring case.
 */
using System;

internal sealed class NamespaceMatchRule : MimeTypeCheckBase
{
    public override bool __n0f2baddbce88d6ea26cd440a(IDocumentStore token, string value)
    {
        if (!MimeChecks.SupportedMimeTypes.IsKnownMimeType(token.__nb2a942f6917ed75545128f9b()))
        {
            return false;
        }

        if(!token.__n443b35f64b765689c18fb543(StringDecoder.DecodeString(312698303)))
        {
            return false;
        }

        return StringDecoder.DecodeString(312698303).Equals(token.__n40c31deb3ebe8211a99a6e8a(StringDecoder.DecodeString(312698303)), StringComparison.OrdinalIgnoreCase);
    }
}
