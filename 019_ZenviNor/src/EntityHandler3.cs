/*
 * Picks a concrete writer for a CAD document by the document's runtime type, and binds the
 * document and output stream to it before Process is called.
 */
using System.IO;

internal abstract class EntityHandler3
{
    protected CadDocument source;
    protected Stream stream;

    /// <summary>
    /// Type checks run in order, so a document matching several types gets the first match; any
    /// other type throws UnsupportedObjectException.
    /// </summary>
    public static EntityHandler3 CreateFor(CadDocument document, Stream stream)
    {
        EntityHandler3 obj = null;
        if (document is SessionWrapper)
        {
            obj = new DependencyCollector();
        }
        else if (document is DocumentSession)
        {
            obj = new IndexedBlobWriter();
        }
        else if (document is DocumentAdapter)
        {
            obj = new ImageDataWriter5();
        }
        else if (document is TextFont3)
        {
            obj = new ObjectStreamLoader2();
        }
        else
        {
            throw new UnsupportedObjectException("Supplied document type is incompatible with saving format");
        }

        obj.source = document;
        obj.stream = stream;
        return obj;
    }

    public abstract void Process();
}
