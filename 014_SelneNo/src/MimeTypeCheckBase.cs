/*
 * Static helpers for derived checks: IsImageContent lowercases a container's value and looks it up
 * in a fixed set of known MIME types, and HasAttributeValue compares one keyed entry with an
 * expected string.
 */
using System;
using System.Collections.Generic;

internal abstract class MimeTypeCheckBase : LabeledValue
{
    protected static bool IsImageContent(IDocumentStore container)
    {
        return MimeChecks.SupportedMimeTypes.IsKnownMimeType(container.Value.ToLowerInvariant());
    }

    protected static bool HasAttributeValue(IDocumentStore container, string namespaceUri, string name)
    {
        // A missing key fails; a null or empty expected name matches only a null or empty value,
        // and any other name is compared ignoring case.
        if (!container.ContainsKey(namespaceUri))
        {
            return false;
        }
        var value = container[namespaceUri];

        if (string.IsNullOrEmpty(name))
        {
            return string.IsNullOrEmpty(value);
        }

        return name.Equals(value, StringComparison.OrdinalIgnoreCase);
    }

    protected static class MimeChecks
    {
        public static class SupportedMimeTypes
        {
            public static bool IsKnownMimeType(string value)
            {
                // Lowercased again here so direct callers need not normalize; the set is rebuilt
                // on every call.
                value = value.ToLowerInvariant();
                return new HashSet<string>(){
                    "https://exampleurl/",
                    "https://exampleurl/",
                    "https://exampleurl/",
                    "https://exampleurl/",
                    "https://exampleurl/",
                    "https://exampleurl/",
                    "https://exampleurl/",
                    "https://exampleurl/",
                    "https://exampleurl/",
                    "https://exampleurl/"}.Contains(value);
            }
        }
    }
}
