/*
 * Wraps a document, passes through its font factory and warning callback, and keeps one
 * BoundsCalculator that is created on first request.
 */
using ZenbeMex.XAttr;

internal sealed class DocumentContext6 {
    [NonOwned]
    private readonly ZenbeMex.DocumentBase document;
    private BoundsCalculator cache;

    internal DocumentContext6(ZenbeMex.DocumentBase document) {
        this.document = document;
    }

    internal ZenbeMex.DocumentBase Document() {
        return document;
    }

    internal FontFactory LayoutContext() {
        return document.GetFontFactory();
    }

    internal ZenbeMex.IWarningCallback WarningCallback() {
        return document.WarningCallback;
    }

    internal BoundsCalculator Cache() {
        // Created lazily on the first Cache call and reused by later calls.
        if (cache == null) {
            cache = new BoundsCalculator();
        }

        return cache;
    }
}
