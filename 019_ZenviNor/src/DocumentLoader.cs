/*
 * Lets a visitable source accept this writer together with a stream, then hands the source to
 * three helpers created in the constructor.
 */
using System.IO;

internal sealed class DocumentLoader : IEntityWriter
{
    private IItemList items;
    private IGqrCollection collection;
    private IOutputWriter output;

    internal DocumentLoader()
    {
        this.items = (IItemList) new MtkCollection();
        this.collection = (IGqrCollection) new ItemCollection2();
        this.output = (IOutputWriter) new ItemList6();
    }

    public void Write(IVisitable source, Stream stream)
    {
        IVisitable visitable = source;
        if (visitable == null)
            return;
        if (stream == null)
            return;
        // On a false result nothing further runs; otherwise source must also be an IVisitor2, or
        // the cast below throws.
        if (!visitable.Accept((IEntityWriter) this, stream))
            return;
        this.items.AcceptVisitor((IVisitor2) source);
        this.collection.Add8(source);
        this.output.LoadFrom(source);
    }
}
