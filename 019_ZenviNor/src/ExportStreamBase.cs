/*
 * Base for document readers whose subclasses supply the face lists, items, stream and entry
 * handling. The base itself only decides, from the face lists, whether the document counts as
 * encrypted.
 */
using System.IO;

internal abstract class ExportStreamBase : IDocumentReader
{
    public abstract IShapeList FaceLists();

    public abstract IItemList GetItems();

    public abstract void Load(Stream stream);

    public abstract Stream GetStream();

    protected abstract Stream OpenEntryStream(IElementContainer container);

    protected abstract bool WriteEntry(IVisitor3 visitor, Stream stream);

    public bool IsEncrypted()
    {
        // Scans every container of every face list and stops at the first whose name or type name
        // equals one of two fixed resource strings. No match, including empty lists, gives false.
        foreach (IFontFaceList faceList in FaceLists())
        {
            foreach (IDocumentContainer container in faceList)
            {
                if (container.GetName() == ResourceStrings2.GetString(-923392051))
                {
                    return true;
                }

                if (container.GetTypeName() == ResourceStrings2.GetString(-923392089))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
