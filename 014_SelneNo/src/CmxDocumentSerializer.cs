/*
 * Writes a presence flag and then the document's pages through BinaryStreamList<CmxPage>. Reading
 * reverses this, returning null when the flag is false and otherwise wrapping the pages in a
 * SerializableCmxDocument.
 */
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel;


internal sealed class CmxDocumentSerializer : IBinarySerializer
{
    public void WriteObject(object value, BinaryWriter writer)
    {
        writer.Write(value != null);
        if (value == null)
        {
            return;
        }

        BinaryStreamList<CmxPage>.CreateFrom(((CmxDocument)value).Pages, writer, null);
    }


    public object ReadObject(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        return new SerializableCmxDocument(BinaryStreamList<CmxPage>.ReadFrom(reader));
    }
}
