/*
 * Chooses a property handler for an XMP namespace URI. It first validates the name and URI, then
 * hashes the URI. When a hash matches and the full string comparison confirms it, a dedicated
 * handler is returned. Any other URI gets a generic PropertyBag2 that holds the name and URI.
 */
using System;

#nullable disable

internal static class XmpPropertyFactory
{
    public static PropertyBag2 CreateHandler(string name, string uri, bool strict)
    {
        // A null or empty name throws ArgumentNullException, and so does a null or empty URI;
        // empty strings are not treated differently from null.
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923404556), ResourceStrings2.GetString(-923404551));
        }

        if (string.IsNullOrEmpty(uri))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923404639), ResourceStrings2.GetString(-923404618));
        }

        // The absolute-URI check runs only when strict is true; otherwise any non-empty string
        // continues to the lookup.
        if (strict)
        {
            if (!Uri.IsWellFormedUriString(uri, UriKind.Absolute))
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923404648), ResourceStrings2.GetString(-923404680));
            }
        }

        // The hash only narrows the candidates. Each case's when clause compares the full URI, so
        // a URI with a colliding hash but different text falls through to the default.
        switch (HashHelper.ComputeFnvHash(uri))
        {
            case 3753314968u when uri == ResourceStrings2.GetString(-923410334):
            {
                return new AttributeAppender();
            }

            case 239739441u when uri == ResourceStrings2.GetString(-923410024):
            {
                return new DictionaryEntryBuilder();
            }

            case 3150216812u when uri == ResourceStrings2.GetString(-923409764):
            {
                return new XmpPropertyWriter();
            }

            case 3014200333u when uri == ResourceStrings2.GetString(-923404149):
            {
                return new CommandDispatcher();
            }

            case 4044920830u when uri == ResourceStrings2.GetString(-923403271):
            {
                return new GuidPropertyWriter();
            }

            case 1068823465u when uri == ResourceStrings2.GetString(-923403520):
            {
                return new MetadataWriter4();
            }

            // Only this case and the default pass the name and URI to the handler; the other
            // handlers are created without them.
            case 4245019171u when uri == ResourceStrings2.GetString(-923409021):
            {
                return new XmpMetadata(name, uri);
            }

            default:
            {
                return new PropertyBag2(name, uri);
            }
        }
    }
}
