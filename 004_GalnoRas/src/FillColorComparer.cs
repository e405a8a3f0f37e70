/// <summary>
/// Runs the inherited traversal, then applies the selector context's color as the pair's fill only
/// when its ARGB value is non-zero, so fully transparent black and empty colors are skipped.
/// Resolution always continues with Next.
/// </summary>
internal sealed class FillColorComparer : ChainedTerm {
    private readonly SelectorContext selectorContext;
    internal FillColorComparer(ObjectPair pair, IObjectHolder holder) : base(pair) {
        selectorContext = new SelectorContext(holder);
    }
    protected override ScopeBinder.ResolveResult Resolve(ISerializer serializer, ObjectPair pair, System.Collections.IDictionary context, TraversalState state) {
        Traverse(serializer, context, state);
        System.Drawing.Color color = selectorContext.GetColor();
        if (color.ToArgb() != 0) {
            serializer.SetFillColor((NodeRange2)pair, color);
        }
        return ScopeBinder.ResolveResult.Next;
    }
}
