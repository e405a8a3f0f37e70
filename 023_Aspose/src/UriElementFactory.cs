/*
 * Validates a name and a URI, then creates the element class that matches the URI, or a generic
 * ElementNode that carries both. Matching uses exact, case-sensitive string equality against
 * looked-up constants, tried in order.
 */
using System;

// Creates the element type registered for a URI, falling back to a generic element.
internal static class UriElementFactory
{
    public static ElementNode Create(string name, string uri, bool requireAbsoluteUri)
    {
        // Empty strings count as missing and also raise ArgumentNullException.
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596772892), ResourceCache.Lookup(596772867));
        }

        if (string.IsNullOrEmpty(uri))
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596772971), ResourceCache.Lookup(596772958));
        }

        if (requireAbsoluteUri && !Uri.IsWellFormedUriString(uri, UriKind.Absolute))
        {
            throw new ArgumentException(
                ResourceCache.Lookup(596773792),
                ResourceCache.Lookup(596773760));
        }

        if (uri == ResourceCache.Lookup(596776207))
        {
            return new DefaultElement();
        }

        // Loads color profiles embedded in the assembly and applies a profile conversion to spans
        // of ARGB pixels. Both loaders copy a manifest resource, named by a ResourceCache lookup,
        // into a MemoryStream and wrap it in a ColorProfile. ApplyProfile builds a ColorTransform
        // from the alternate profile and the caller's stream, then rewrites the pixels in place
        // and keeps each alpha byte.
        if (uri == ResourceCache.Lookup(596775941))
        {
            return new MetadataWriter();
        }

        if (uri == ResourceCache.Lookup(596776729))
        {
            return new OptionsWriter();
        }

        if (uri == ResourceCache.Lookup(596775610))
        {
            return new ListElement();
        }

        // This is the same key IntegerAttributeHelpers uses to find the integer element in a
        // container.
        if (uri == ResourceCache.Lookup(596775682))
        {
            return new IntegerElement();
        }

        if (uri == ResourceCache.Lookup(596778481))
        {
            return new GroupElement();
        }

        if (uri == ResourceCache.Lookup(596778831))
        {
            return new ConnectionSettings();
        }

        if (uri == ResourceCache.Lookup(596778612))
        {
            return new LinkElement();
        }

        if (uri == ResourceCache.Lookup(596790425))
        {
            // Only MetadataBag and the fallback ElementNode receive name and uri; the other
            // element types use parameterless constructors.
            MetadataBag bag = new MetadataBag(name, uri);

            return bag;
        }

        return new ElementNode(name, uri);
    }
}
