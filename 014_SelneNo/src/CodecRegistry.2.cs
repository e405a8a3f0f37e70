using System.Collections.Generic;

/// <summary>
/// Registry of handlers by compression method.
/// </summary>
internal static class CodecRegistry
{
    private static readonly Dictionary<int, TextRunLayout> codecs;

    /// <summary>
    /// Codes -1, 1 and 3 share one instance each across all callers.
    /// </summary>
    static CodecRegistry()
    {
        codecs = new Dictionary<int, TextRunLayout>();
        codecs.Add(-1, new LayerTraverser());
        codecs.Add(1, new ChildNodeWalker());
        codecs.Add(3, new NamedReferenceResolver());
    }

    /// <summary>
    /// Gets the handler for the specified compression method.
    /// </summary>
    /// <param name="imageDataCompression">Image data compression method.</param>
    /// <returns>Handler instance.</returns>
    public static TextRunLayout GetCodec(int imageDataCompression)
    {
        TextRunLayout codec;
        if (codecs.TryGetValue(imageDataCompression, out codec))
        {
            return codec;
        }

        // Code 0 gets a new instance on every call and is never cached.
        if (imageDataCompression == 0)
        {
            codec = new TokenStreamParser();
        }
        else
        {
            // Any other code not registered falls back to the handler stored under -1, so no code
            // ever fails the lookup.
            codec = codecs[-1];
        }

        return codec;
    }
}
