/*
 * Abstract serializer that holds a file header fixed at construction and turns the subclass's
 * stream output into a byte array.
 */
using System.IO;
internal abstract class ContentSerializer : IKeyHolder
{
    private FileHeader header;
    public abstract void WriteTo(Stream stream);

    public ContentSerializer(FileHeader header)
    {
        SetHeader(header);
    }

    public FileHeader GetHeader()
    {
        FileHeader value = this.header;
        return value;
    }

    private void SetHeader(FileHeader value)
    {
        this.header = value;
    }

    public byte[] GetBytes()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            // Subclasses write into an in-memory buffer, and ToArray copies its whole content.
            WriteTo(stream);
            return stream.ToArray();
        }
    }
}
