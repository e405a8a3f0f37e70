/*
 * Loads a tree of nodes in one call and registers it in another. The reading nom builds a
 * TreeNodeLoader, and the second nom adds it to renderer.bkjd under base.bkca. The reading
 * overload must run first, or nothing is registered.
 */
using System;

internal sealed class StateHolder : HashWriterBase
{
    private TreeNodeLoader loader;

    [Toggle(false)]
    internal override void nom(ByteReader2 reader, ReadToken token, Session session, ItemRenderer renderer)
    {
        try
        {
            this.loader = new TreeNodeLoader(renderer, session);
            this.loader.Load(reader, renderer.bkjf);
        }
        catch (Exception)
        {
            // Any failure, of whatever kind, is reported as a FormulaException with InvalidData,
            // and the original exception is not kept.
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187944956));
        }
    }

    internal override void nom(Session session, ItemRenderer renderer)
    {
        if (this.loader != null)
        {
            renderer.bkjd.Add(base.bkca, this.loader);
        }
    }
}
